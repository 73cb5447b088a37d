<%@ Page Language="C#" Inherits="SollaDor.Web.home.friend._out" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>我访问过的人</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">我访问过的人</h2>
<ul>
<asp:Repeater ID="MyNoteList" runat="server"><ItemTemplate><%# Eval("d") %></ItemTemplate></asp:Repeater>
</ul>
<div id="DivPage" runat="server"></div>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
