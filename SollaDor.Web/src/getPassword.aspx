<%@ Page Language="C#" Inherits="SollaDor.Web.GetPassword" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>找回密码</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
<script type="text/javascript">
function send(f) {
    ajaxPost('getPassword.aspx', 'HidAction=Submit&TxtEmail=' + encodeURIComponent(f.TxtEmail.value) + '&TxtVerify=' + encodeURIComponent(f.TxtVerify.value), function (t) {
        if (/^\d+$/.test(t)) { f.style.display = 'none'; $('sent').style.display = ''; }
        else { document.open(); document.write(t); document.close(); }
    });
    return false;
}
</script>
</head>
<body>
<%= GetHtmlHead() %>
<h2 id="ptitle" runat="server">找回密码</h2>
<% if (flag == 2) { %><div class="msg-error" id="pwderror"><%# errmsg %></div><% } %>
<div id="sent" style="display:none">一封找回密码的邮件已经发到你的邮箱，请点击邮件里的链接设置新密码。</div>
<form id="getpwd" method="post" action="getPassword.aspx" onsubmit="return send(this);">
<input type="hidden" name="HidAction" value="Submit" />
<div>电子邮件：<input type="text" name="TxtEmail" value="<%# HttpUtility.HtmlAttributeEncode(email) %>" /></div>
<div>验证码：<input type="text" name="TxtVerify" /> <img src="Image.aspx" alt="验证码" onclick="this.src='Image.aspx?'+Math.random()" /></div>
<div><input type="submit" value="找回密码" /></div>
</form>
<%= GetHtmlFoot() %>
</body>
</html>
