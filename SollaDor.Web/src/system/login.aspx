<%@ Page Language="C#" Inherits="SollaDor.Web.system.login" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>管理登录</title>
</head>
<body>
<form id="form1" runat="server">
<div>用户名 <asp:TextBox ID="TxtName" runat="server" /></div>
<div>密码 <asp:TextBox ID="TxtPass" runat="server" TextMode="Password" /></div>
<div>验证码 <asp:TextBox ID="TxtVerify" runat="server" /> <img src="<%= rooDir %>/Image.aspx" alt="验证码" /></div>
<asp:ImageButton ID="IBtnLogin" runat="server" AlternateText="登录" OnClick="IBtnLogin_Click" />
<asp:Label ID="LblError" runat="server" />
</form>
</body>
</html>
