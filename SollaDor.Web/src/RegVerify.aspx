<%@ Page Language="C#" Inherits="SollaDor.Web.RegVerify" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>注册验证</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<h2 id="ptitle" runat="server">注册验证</h2>
<asp:Literal ID="LtrTitle" runat="server" />
<div><a href="EmailActive.aspx">重新发送验证邮件</a></div>
<%= GetHtmlFoot() %>
</body>
</html>
