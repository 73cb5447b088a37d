<%@ Page Language="C#" Inherits="SollaDor.Web.system.help.add" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>帮助</title>
</head>
<body>
<ul><%= GetSystemMenu(sort) %></ul>
<h2>编辑帮助</h2>
<div><a href="index.aspx">帮助列表</a></div>
<form id="form1" runat="server">
<div>序号 <asp:TextBox ID="TxtSN" runat="server" /></div>
<div>标题 <asp:TextBox ID="TxtTitle" runat="server" /></div>
<div>内容<br /><textarea id="TxtContent" runat="server" rows="12" cols="80"></textarea></div>
<asp:HiddenField ID="HelpID" runat="server" Value="0" />
<asp:Button ID="Button1" runat="server" Text="保存" OnClick="Button1_Click" />
</form>
</body>
</html>
