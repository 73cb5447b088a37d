<%@ Page Language="C#" Inherits="SollaDor.Web.home.friend.myrelationperson" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>你可能认识的人</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">你可能认识的人</h2>
<ul>
<asp:Repeater ID="MyPRList" runat="server"><ItemTemplate><%# Eval("d") %></ItemTemplate></asp:Repeater>
</ul>
<div id="DivPage" runat="server"></div>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
