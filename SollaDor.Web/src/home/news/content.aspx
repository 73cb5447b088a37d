<%@ Page Language="C#" Inherits="SollaDor.UI.Page.BasePage" %>
<%@ Import Namespace="SollaDor.Home" %>
<%@ Import Namespace="SollaDor.Model" %>
<% int id; int.TryParse(Request.QueryString["nid"], out id); NewsInfo n = new News().GetNewsId(id, 1); %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>热文</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="main">
<% if (n.ID == 0) { %><h2>找不到该热文</h2><% } else { %>
<h2><%= HttpUtility.HtmlEncode(n.Title) %></h2>
<div><%= HttpUtility.HtmlEncode(n.ClassName) %> <%= n.CreatTime %> 点击 <%= n.click %></div>
<div><%= n.Content %></div>
<% } %>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
