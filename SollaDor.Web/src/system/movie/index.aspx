<%@ Page Language="C#" Inherits="SollaDor.Web.system.movie.index" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>电影</title>
</head>
<body>
<ul><%= GetSystemMenu(sort) %></ul>
<h2 id="ptitle" runat="server">电影管理</h2>
<div><a href="add.aspx">添加电影</a> | <a href="class.aspx">电影分类</a></div>
<ul id="SortList" runat="server"></ul>
<div id="DivErr" runat="server"></div>
<form id="form1" runat="server">
<div>片名 <asp:TextBox ID="Key" runat="server" /> <asp:Button ID="Button1" runat="server" Text="搜索" OnClick="Button1_Click" /></div>
<table>
<tr><th>ID</th><th>片名</th><th>导演</th><th>主演</th><th>年份</th><th>评论</th><th>操作</th></tr>
<asp:Repeater ID="Rpt_MovieList" runat="server"><ItemTemplate>
<tr><td><%# Eval("MovieID") %></td><td><a href="<%= rooDir %>/home/Movie/movie.aspx?id=<%# Eval("MovieID") %>" target="_blank"><%# HttpUtility.HtmlEncode(Eval("Title").ToString()) %></a></td>
<td><%# HttpUtility.HtmlEncode(Eval("Director").ToString()) %></td><td><%# HttpUtility.HtmlEncode(Eval("Billing").ToString()) %></td><td><%# Eval("YearOnShow") %></td><td><%# Eval("Comments") %></td>
<td><a href="pic.aspx?movieid=<%# Eval("MovieID") %>">海报</a> <a href="index.aspx?action=del&amp;id=<%# Eval("MovieID") %>" onclick="return confirm('删除该电影？');">删除</a></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<div id="DivPage" runat="server"></div>
</form>
</body>
</html>
