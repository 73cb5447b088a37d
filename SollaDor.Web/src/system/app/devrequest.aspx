<%@ Page Language="C#" Inherits="SollaDor.Web.system.app.devrequest" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>开发者申请</title>
</head>
<body>
<ul><%= GetSystemMenu(sort) %></ul>
<h2 id="ptitle" runat="server">开发者申请</h2>
<div><a href="index.aspx">应用</a> | <a href="devrequest.aspx">开发者申请</a></div>
<div id="giftClass" runat="server"></div>
<form id="form1" runat="server">
<table>
<tr><th>ID</th><th>会员</th><th>邮箱</th><th>申请时间</th><th>状态</th><th>操作</th></tr>
<asp:Repeater ID="rpt" runat="server"><ItemTemplate>
<tr><td><%# Eval("ID") %></td><td><%# HttpUtility.HtmlEncode(Eval("UserName").ToString()) %></td><td><%# HttpUtility.HtmlEncode(Eval("Email").ToString()) %></td><td><%# Eval("CreationTime") %></td><td><%# vEnable(Eval("Enabled")) %></td>
<td><a href="devrequest.aspx?type=pass&amp;value=1&amp;id=<%# Eval("ID") %>">通过</a> <a href="devrequest.aspx?type=pass&amp;value=0&amp;id=<%# Eval("ID") %>">禁用</a> <a href="devrequest.aspx?type=del&amp;id=<%# Eval("ID") %>" onclick="return confirm('删除该申请？');">删除</a></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<div id="DivPage" runat="server"></div>
</form>
</body>
</html>
