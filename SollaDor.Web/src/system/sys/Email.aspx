<%@ Page Language="C#" Inherits="SollaDor.Web.system.sys.Email" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>邮件模板</title>
</head>
<body>
<ul><%= GetSystemMenu(sort) %></ul>
<h2 id="ptitle" runat="server">邮件模板</h2>
<form id="form1" runat="server">
<div>可用标签：<select id="selLable" runat="server"><option>{UserName}</option><option>{SiteName}</option><option>{Content}</option><option>{Url}</option><option>{Domain}</option><option>{Date}</option></select></div>
<textarea id="txtContent" runat="server" rows="12" cols="80"></textarea>
<asp:Button ID="Button1" runat="server" Text="保存" OnClick="Button1_Click" />
</form>
</body>
</html>
