<%@ Page Language="C#" Inherits="SollaDor.Web.ResetPassword" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>设置新密码</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<h2 id="ptitle" runat="server">设置新密码</h2>
<div class="msg-error"><%# errmsg %></div>
<form method="post" action="ResetPassword.aspx?r=<%# HttpUtility.UrlEncode(code) %>&amp;e=<%# HttpUtility.UrlEncode(email) %>">
<input type="hidden" name="HidAction" value="Submit" />
<div><%# HttpUtility.HtmlEncode(email) %> 的新密码：<input type="password" name="TxtPassword" /></div>
<div><input type="submit" value="保存" /></div>
</form>
<%= GetHtmlFoot() %>
</body>
</html>
