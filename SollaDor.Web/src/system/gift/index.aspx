<%@ Page Language="C#" Inherits="SollaDor.Web.system.gift.index" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>礼物</title>
</head>
<body>
<ul><%= GetSystemMenu(sort) %></ul>
<h2 id="ptitle" runat="server">礼物管理</h2>
<div><a href="add.aspx">添加礼物</a> | <a href="class.aspx">礼物分类</a></div>
<div id="giftClass" runat="server"></div>
<form id="form1" runat="server">
<table>
<tr><th>ID</th><th>图片</th><th>名称</th><th>分类</th><th>积分</th><th>送出</th><th>操作</th></tr>
<asp:Repeater ID="Rpt_UserList" runat="server"><ItemTemplate>
<tr><td><%# Eval("ID") %></td><td><img src="<%= rooDir %>/template/images/gift/<%# Eval("Picture") %>" alt="" /></td><td><%# HttpUtility.HtmlEncode(Eval("GName").ToString()) %></td><td><%# Eval("CName") %></td><td><%# Eval("point") %></td><td><%# Eval("UseNumber") %></td>
<td><a href="add.aspx?ID=<%# Eval("ID") %>">编辑</a>
<%# Eval("isLock").ToString() == "1" ? "<a href=\"index.aspx?Type=Lock&amp;value=0&amp;id=" + Eval("ID") + "\">解锁</a>" : "<a href=\"index.aspx?Type=Lock&amp;value=1&amp;id=" + Eval("ID") + "\">锁定</a>" %>
<a href="index.aspx?Type=del&amp;id=<%# Eval("ID") %>" onclick="return confirm('删除该礼物？');">删除</a></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<div id="DivPage" runat="server"></div>
</form>
</body>
</html>
