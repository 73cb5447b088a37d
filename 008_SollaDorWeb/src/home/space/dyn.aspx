<%@ Page Language="C#" Inherits="SollaDor.Web.home.space.dyn" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>首页</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<%= GetHtmlShort() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">首页</h2>
<div id="welcome"><%= HttpUtility.HtmlEncode(UserName) %></div>
<div id="dnynews" runat="server"></div>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
