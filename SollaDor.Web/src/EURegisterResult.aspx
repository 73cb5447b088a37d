<%@ Page Language="C#" Inherits="SollaDor.Web.EURegisterResult" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>验证你的 Email 地址</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<h2 id="ptitle" runat="server">注册</h2>
<div id="ResultDiv" runat="server"></div>
<%= GetHtmlFoot() %>
</body>
</html>
