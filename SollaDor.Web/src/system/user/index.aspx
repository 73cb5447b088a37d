<%@ Page Language="C#" Inherits="SollaDor.Web.system.user.index" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>会员</title>
</head>
<body>
<ul><%= GetSystemMenu(sort) %></ul>
<h2 id="ptitle" runat="server">会员管理</h2>
<div id="DivErr" runat="server"></div>
<div><a href="index.aspx?f=1">全部</a> | <a href="index.aspx?s=5">正常</a> | <a href="index.aspx?s=0">未激活</a> | <a href="index.aspx?s=2">待审核</a> | <a href="index.aspx?s=1">锁定</a> |
<a href="index.aspx?Type=delAll" onclick="return confirm('删除所有未激活且未登录过的会员？');">删除未激活会员</a></div>
<form id="form1" runat="server">
<div>会员名 <asp:TextBox ID="Key" runat="server" /> <asp:Button ID="Button1" runat="server" Text="搜索" OnClick="Button1_Click" /></div>
<table>
<tr><th>ID</th><th>会员名</th><th>邮箱</th><th>状态</th><th>地区</th><th>积分</th><th>登录次数</th><th>注册时间</th><th>操作</th></tr>
<asp:Repeater ID="Rpt_UserList" runat="server"><ItemTemplate>
<tr><td><%# Eval("UserID") %></td><td><a href="<%= rooDir %>/user/?r=<%# Eval("UserID") %>" target="_blank"><%# HttpUtility.HtmlEncode(Eval("UserName").ToString()) %></a></td>
<td><%# HttpUtility.HtmlEncode(Eval("Email").ToString()) %></td><td><%# Eval("State") %></td><td><%# Eval("ProvinceName") %></td><td><%# Eval("integral") %></td><td><%# Eval("LoginTimes") %></td><td><%# Eval("RegTime") %></td>
<td><a href="UserEdit.aspx?r=<%# Eval("UserID") %>">帐号</a> <a href="userBase.aspx?r=<%# Eval("UserID") %>">资料</a>
<a href="adv.aspx?uID=<%# Eval("UserID") %>&amp;uName=<%# HttpUtility.UrlEncode(Eval("UserName").ToString()) %>">广告</a>
<%# Eval("isRec").ToString() == "1" ? "<a href=\"index.aspx?Type=Recommended&amp;flag=2&amp;id=" + Eval("UserID") + "\">取消推荐</a>" : "<a href=\"index.aspx?Type=Recommended&amp;flag=1&amp;id=" + Eval("UserID") + "\">推荐</a>" %>
<a href="index.aspx?Type=del&amp;id=<%# Eval("UserID") %>" onclick="return confirm('删除该会员及其全部数据？');">删除</a></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<div id="DivPage" runat="server"></div>
</form>
</body>
</html>
