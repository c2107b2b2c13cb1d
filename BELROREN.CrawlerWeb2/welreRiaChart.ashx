<%@ WebHandler Language="C#" CodeBehind="welreRiaChart.ashx.cs" Class="BELROREN.CrawlerWeb2.WelreRiaChart" %>
