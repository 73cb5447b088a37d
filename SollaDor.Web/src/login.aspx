<%@ Page Language="C#" Inherits="SollaDor.Web.login" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>登录</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<h2 id="ptitle" runat="server">登录</h2>
<div>帐号(<%# HttpUtility.HtmlEncode(email) %>)未能登录。</div>
<%= GetHtmlLeft() %>
<%= GetHtmlFoot() %>
</body>
</html>
