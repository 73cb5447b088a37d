<%@ Page Language="C#" Inherits="SollaDor.Web.system.sys.gbook" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>留言</title>
</head>
<body>
<ul><%= GetSystemMenu(sort) %></ul>
<h2 id="ptitle" runat="server">会员留言</h2>
<table>
<tr><th>会员</th><th>留言</th><th>时间</th><th></th></tr>
<asp:Repeater ID="RptData" runat="server"><ItemTemplate>
<tr><td><%# HttpUtility.HtmlEncode(Eval("UserName").ToString()) %></td><td><%# HttpUtility.HtmlEncode(Eval("Content").ToString()) %></td><td><%# Eval("PostTime") %></td><td><a href="gbookedit.aspx?id=<%# Eval("ID") %>">回复</a></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<div id="DivPage" runat="server"></div>
</body>
</html>
