<%@ Page Language="C#" Inherits="SollaDor.Web.system.sys.SysKey" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>系统设置</title>
</head>
<body>
<ul><%= GetSystemMenu(sort) %></ul>
<h2 id="ptitle" runat="server">系统设置</h2>
<div><a href="SysKey.aspx?type=0">过滤关键字</a> | <a href="SysKey.aspx?type=1">禁用姓名</a> | <a href="SysKey.aspx?type=2">会员注册</a> | <a href="Email.aspx">邮件模板</a></div>
<h3><%= title %></h3>
<form id="form1" runat="server">
<% if (type == "0") { %><div>多个关键字用 | 分隔</div><textarea id="txtKey" runat="server" rows="8" cols="60"></textarea><% } %>
<% if (type == "1") { %><div>多个姓名用 | 分隔</div><textarea id="txtName" runat="server" rows="8" cols="60"></textarea><% } %>
<% if (type == "2") { %><asp:RadioButtonList ID="radreg" runat="server" RepeatDirection="Horizontal">
<asp:ListItem Value="1">开放注册</asp:ListItem>
<asp:ListItem Value="2">只能邀请注册</asp:ListItem>
<asp:ListItem Value="0">关闭注册</asp:ListItem>
</asp:RadioButtonList><% } %>
<asp:Button ID="Button1" runat="server" Text="保存" OnClick="Button1_Click" />
</form>
</body>
</html>
