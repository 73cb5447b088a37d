<%@ Page Language="C#" Inherits="SollaDor.Web.system.mood.index" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>心情</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<ul><%= GetSystemMenu(sort) %></ul>
<h2 id="ptitle" runat="server">心情管理</h2>
<div id="DivErr" runat="server"></div>
<form id="form1" runat="server">
<div><asp:DropDownList ID="Condtion" runat="server"><asp:ListItem Value="1">会员名</asp:ListItem><asp:ListItem Value="2">内容</asp:ListItem></asp:DropDownList>
<asp:TextBox ID="Key" runat="server" />
<asp:DropDownList ID="Order" runat="server"><asp:ListItem Value="1">按时间</asp:ListItem><asp:ListItem Value="2">按会员</asp:ListItem><asp:ListItem Value="3">按评论数</asp:ListItem></asp:DropDownList>
<asp:Button ID="BtnSearch" runat="server" Text="搜索" OnClick="BtnSearch_Click" /></div>
<table>
<tr><th>ID</th><th>会员</th><th>内容</th><th>时间</th><th>评论</th><th>状态</th><th>推荐</th></tr>
<asp:Repeater ID="RptData" runat="server"><ItemTemplate>
<tr><td><%# Eval("ID") %></td><td><%# HttpUtility.HtmlEncode(Eval("UserName").ToString()) %></td><td><%# HttpUtility.HtmlEncode(Eval("Content").ToString()) %></td><td><%# Eval("PostTime") %></td>
<td><%# Eval("Comments") %></td><td><%# ShowLock(Eval("IsLock")) %> <%# ShowLock(Eval("IsLock"), Eval("ID")) %></td><td><%# ShowRec(Eval("isRec"), Eval("ID")) %></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<div id="DivPage" runat="server"></div>
</form>
</body>
</html>
