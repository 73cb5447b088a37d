<%@ Page Language="C#" Inherits="SollaDor.Web.system.index" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>管理</title>
</head>
<body>
<ul><%= GetSystemMenu(sort) %></ul>
<h2 id="ptitle" runat="server">管理首页</h2>
</body>
</html>
