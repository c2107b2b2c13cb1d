<%@ Application Codebehind="Global.asax.cs" Inherits="BELROREN.CrawlerWeb2.MvcApplication" Language="C#" %>
