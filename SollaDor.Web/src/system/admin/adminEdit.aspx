<%@ Page Language="C#" Inherits="SollaDor.Web.system.admin.adminEdit" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>管理员</title>
</head>
<body>
<ul><%= GetSystemMenu(sort) %></ul>
<h2 id="ptitle" runat="server">编辑管理员</h2>
<div><a href="index.aspx">修改密码</a> | <a href="list.aspx">管理员列表</a></div>
<div id="giftClass" runat="server"></div>
<form id="form1" runat="server">
<div>登录名 <asp:TextBox ID="TxtUserName" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="TxtUserName" ErrorMessage="请输入登录名" /></div>
<div>姓名 <asp:TextBox ID="TxtTrueName" runat="server" /></div>
<div>密码 <asp:TextBox ID="TxtPassword" runat="server" TextMode="Password" /> (不改请留空)</div>
<div><asp:CheckBox ID="isLock" runat="server" Text="锁定" /></div>
<asp:HiddenField ID="AdminID" runat="server" /><asp:HiddenField ID="Password" runat="server" />
<asp:Button ID="BtnSave" runat="server" Text="保存" OnClick="BtnSave_Click" />
</form>
</body>
</html>
