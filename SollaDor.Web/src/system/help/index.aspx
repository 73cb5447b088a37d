<%@ Page Language="C#" Inherits="SollaDor.Web.system.help.index" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>帮助</title>
</head>
<body>
<ul><%= GetSystemMenu(sort) %></ul>
<h2 id="ptitle" runat="server">帮助管理</h2>
<div id="DivErr" runat="server"></div>
<div><a href="add.aspx">添加帮助</a></div>
<form id="form1" runat="server">
<div>标题 <asp:TextBox ID="Key" runat="server" /> <asp:Button ID="Button1" runat="server" Text="搜索" OnClick="Button1_Click" /></div>
<table>
<tr><th>ID</th><th>序号</th><th>标题</th><th>时间</th><th>操作</th></tr>
<asp:Repeater ID="Rpt_UserList" runat="server"><ItemTemplate>
<tr><td><%# Eval("ID") %></td><td><%# Eval("SN") %></td><td><%# HttpUtility.HtmlEncode(Eval("Title").ToString()) %></td><td><%# Eval("CreatTime") %></td>
<td><a href="add.aspx?id=<%# Eval("ID") %>">编辑</a> <a href="index.aspx?Type=del&amp;id=<%# Eval("ID") %>" onclick="return confirm('删除该帮助？');">删除</a></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<div id="DivPage" runat="server"></div>
</form>
</body>
</html>
