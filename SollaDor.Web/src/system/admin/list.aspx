<%@ Page Language="C#" Inherits="SollaDor.Web.system.admin.list" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>管理员</title>
</head>
<body>
<ul><%= GetSystemMenu(sort) %></ul>
<h2 id="ptitle" runat="server">管理员</h2>
<div><a href="index.aspx">修改密码</a> | <a href="list.aspx">管理员列表</a></div>
<table>
<tr><th>ID</th><th>登录名</th><th>姓名</th><th>状态</th><th>登录次数</th><th>最后登录</th><th></th></tr>
<asp:Repeater ID="RptData" runat="server"><ItemTemplate>
<tr><td><%# Eval("AdminID") %></td><td><%# HttpUtility.HtmlEncode(Eval("LoginName").ToString()) %></td><td><%# HttpUtility.HtmlEncode(Eval("TrueName").ToString()) %></td><td><%# Eval("State").ToString() == "5" ? "正常" : "锁定" %></td>
<td><%# Eval("LoginTimes") %></td><td><%# Eval("LastLoginTime") %></td><td><a href="adminEdit.aspx?ID=<%# Eval("AdminID") %>">编辑</a></td></tr>
</ItemTemplate></asp:Repeater>
</table>
</body>
</html>
