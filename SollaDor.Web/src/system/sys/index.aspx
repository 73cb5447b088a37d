<%@ Page Language="C#" Inherits="SollaDor.Web.system.sys.index" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>系统</title>
</head>
<body>
<ul><%= GetSystemMenu(sort) %></ul>
<h2 id="ptitle" runat="server">空间模板</h2>
<div><a href="spaceedit.aspx">添加模板</a> | <a href="SysKey.aspx?type=0">过滤关键字</a> | <a href="SysKey.aspx?type=1">禁用姓名</a> | <a href="SysKey.aspx?type=2">会员注册</a> | <a href="Email.aspx">邮件模板</a> | <a href="Area.aspx">地区</a> | <a href="vo.aspx">行业</a> | <a href="gbook.aspx">留言</a> | <a href="../gift/">礼物</a></div>
<form id="form1" runat="server">
<table>
<tr><th>ID</th><th>预览</th><th>名称</th><th>目录</th><th>积分</th><th>金币</th><th>状态</th><th>操作</th></tr>
<asp:Repeater ID="RptData" runat="server"><ItemTemplate>
<tr><td><%# Eval("ID") %></td><td><img src="<%= rooDir %>/uploads/template/user/<%# Eval("TPicture") %>" alt="" style="width:80px;" /></td><td><%# HttpUtility.HtmlEncode(Eval("TName").ToString()) %></td><td><%# Eval("TPath") %></td><td><%# Eval("IPoint") %></td><td><%# Eval("GPoint") %></td>
<td><%# GetLockStatic(Eval("ID")) %></td>
<td><a href="spaceedit.aspx?r=edit&amp;id=<%# Eval("ID") %>">编辑</a> <a href="index.aspx?r=del&amp;id=<%# Eval("ID") %>" onclick="return confirm('删除该模板？');">删除</a></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<div id="DivPage" runat="server"></div>
</form>
</body>
</html>
