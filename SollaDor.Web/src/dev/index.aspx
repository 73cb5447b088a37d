<%@ Page Language="C#" Inherits="SollaDor.Web.dev.index" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>开发者</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">开发者</h2>
<% if (!isDev) { %>
<form method="post" action="index.aspx"><input type="submit" name="request" value="申请成为开发者" /></form>
<% } else if (!enabled) { %>
<div>开发者申请审核中</div>
<% } else { %>
<form method="post" action="index.aspx">
<div>应用名称：<input type="text" name="AppName" /></div>
<div>简介：<input type="text" name="Description" /></div>
<div>地址：<input type="text" name="Url" /></div>
<div>分类：<select name="Type"><% foreach (var kv in SollaDor.Config.UserApiConfig.AppType) { %><option value="<%= kv.Key %>"><%= kv.Value %></option><% } %></select></div>
<div><input type="submit" name="create" value="创建应用" /></div>
</form>
<table>
<tr><th>ID</th><th>应用</th><th>地址</th><th>密钥</th><th></th></tr>
<asp:Repeater ID="rpt" runat="server"><ItemTemplate>
<tr><td><%# Eval("AppID") %></td><td><%# HttpUtility.HtmlEncode(Eval("AppName").ToString()) %></td><td><%# HttpUtility.HtmlEncode(Eval("Url").ToString()) %></td><td><%# Key(Eval("AppID")) %></td>
<td><a href="editabout.aspx?id=<%# Eval("AppID") %>">编辑</a> <a href="javascript:void(0)" onclick="if (confirm('删除该应用？')) ajaxPost('ajax/ajax.aspx', 'action=deleteApp&amp;param=<%# UserID %>|<%# Eval("AppID") %>', function () { location.reload(); })">删除</a></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<div id="DivPage" runat="server"></div>
<% } %>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
