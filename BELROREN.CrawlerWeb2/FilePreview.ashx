<%@ WebHandler Language="C#" CodeBehind="FilePreview.ashx.cs" Class="BELROREN.CrawlerWeb2.FilePreview" %>
