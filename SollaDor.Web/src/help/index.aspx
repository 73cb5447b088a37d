<%@ Page Language="C#" Inherits="SollaDor.Web.help.index" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>帮助中心</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<h2 id="ptitle" runat="server">帮助中心</h2>
<form method="get" action="index.aspx"><input type="text" name="key" /> <input type="submit" value="搜索帮助" /></form>
<div id="showR" runat="server" visible="false"><h3 id="HelpTitle" runat="server"></h3><div id="HelpContent" runat="server"></div><a href="index.aspx">返回帮助中心</a></div>
<div id="showC" runat="server">
<asp:Repeater ID="Rpt_UserList" runat="server"><ItemTemplate><div><a href="index.aspx?r=<%# Eval("ID") %>"><%# HttpUtility.HtmlEncode(Eval("Title").ToString()) %></a></div></ItemTemplate></asp:Repeater>
<div id="DivPage" runat="server"></div>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
