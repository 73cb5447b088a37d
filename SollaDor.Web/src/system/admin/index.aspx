<%@ Page Language="C#" Inherits="SollaDor.Web.system.admin.index" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>账户</title>
</head>
<body>
<ul><%= GetSystemMenu(sort) %></ul>
<h2 id="ptitle" runat="server">修改密码</h2>
<div><a href="index.aspx">修改密码</a> | <a href="list.aspx">管理员列表</a></div>
<div id="giftClass" runat="server"></div>
<form id="form1" runat="server">
<div>旧密码 <asp:TextBox ID="TxtOldPass" runat="server" TextMode="Password" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="TxtOldPass" ErrorMessage="请输入旧密码" /></div>
<div>新密码 <asp:TextBox ID="TxtPassword" runat="server" TextMode="Password" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="TxtPassword" ErrorMessage="请输入新密码" />
<asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="TxtPassword" ValidationExpression=".{6,}" ErrorMessage="密码至少6位" /></div>
<div>确认密码 <asp:TextBox ID="TxtConfirm" runat="server" TextMode="Password" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="TxtConfirm" ErrorMessage="请确认新密码" />
<asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="TxtConfirm" ControlToCompare="TxtPassword" ErrorMessage="两次密码不一致" /></div>
<asp:Button ID="BtnSave" runat="server" Text="保存" OnClick="BtnSave_Click" />
</form>
</body>
</html>
