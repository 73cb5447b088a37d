<%@ Page Language="C#" Inherits="SollaDor.Web.system.sys.Area" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>地区</title>
</head>
<body>
<ul><%= GetSystemMenu(sort) %></ul>
<h2 id="ptitle" runat="server">地区管理</h2>
<div><a href="areaadd.aspx">添加地区</a> | <a href="vo.aspx">行业</a></div>
<form id="form1" runat="server">
<div>名称 <asp:TextBox ID="Key" runat="server" /> <asp:Button ID="Button1" runat="server" Text="搜索" OnClick="Button1_Click" /></div>
<table>
<tr><th>ID</th><th>地区</th><th>上级</th><th>状态</th><th>操作</th></tr>
<asp:Repeater ID="Rpt_UserList" runat="server"><ItemTemplate>
<tr><td><%# Eval("ID") %></td><td><%# HttpUtility.HtmlEncode(Eval("Name").ToString()) %></td><td><%# Eval("ParentName") %></td><td><%# (bool)Eval("IsLock") ? "锁定" : "正常" %></td>
<td><%# (bool)Eval("IsLock") ? "<a href=\"Area.aspx?Type=Lock&amp;value=1&amp;id=" + Eval("ID") + "\">解锁</a>" : "<a href=\"Area.aspx?Type=Lock&amp;value=0&amp;id=" + Eval("ID") + "\">锁定</a>" %>
<a href="Area.aspx?Type=del&amp;id=<%# Eval("ID") %>" onclick="return confirm('删除该地区？');">删除</a></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<div id="DivPage" runat="server"></div>
</form>
</body>
</html>
