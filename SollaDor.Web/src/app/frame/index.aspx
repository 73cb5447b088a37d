<%@ Page Language="C#" Inherits="SollaDor.Web.app.frame.index" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>应用</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">应用</h2>
<iframe id="appframe" src="<%= url %>" width="100%" height="800" frameborder="0"></iframe>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
