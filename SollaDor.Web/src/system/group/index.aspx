<%@ Page Language="C#" Inherits="SollaDor.Web.system.group.index" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>群组</title>
<script type="text/javascript">
function IsRec(id, st) { location.href = 'index.aspx?action=isRec&id=' + id + '&st=' + st; }
</script>
</head>
<body>
<ul><%= GetSystemMenu(sort) %></ul>
<h2 id="ptitle" runat="server">群组管理</h2>
<div id="DivErr" runat="server"></div>
<form id="form1" runat="server">
<div>群组名称 <asp:TextBox ID="Key" runat="server" /> <asp:Button ID="Button1" runat="server" Text="搜索" OnClick="Button1_Click" /></div>
<table>
<tr><th>ID</th><th>群组</th><th>创建人</th><th>成员</th><th>创建时间</th><th>操作</th></tr>
<asp:Repeater ID="Rpt_GroupList" runat="server"><ItemTemplate>
<tr><td><%# Eval("GroupID") %></td><td><%# HttpUtility.HtmlEncode(Eval("GroupName").ToString()) %></td><td><%# HttpUtility.HtmlEncode(Eval("UserName").ToString()) %></td><td><%# Eval("Members") %></td><td><%# Eval("PostTime") %></td>
<td><%# GetRec(Eval("isRec"), Eval("GroupID")) %> <a href="index.aspx?action=del&amp;id=<%# Eval("GroupID") %>" onclick="return confirm('删除该群组？');">删除</a></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<div id="DivPage" runat="server"></div>
</form>
</body>
</html>
