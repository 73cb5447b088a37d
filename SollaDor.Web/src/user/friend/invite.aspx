<%@ Page Language="C#" Inherits="SollaDor.Web.user.friend.invite" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>邀请朋友</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">邀请朋友</h2>
<p>把下面的链接发给朋友，朋友通过它注册<%# HttpUtility.HtmlEncode(sitenm) %>后会自动成为你的好友：</p>
<p><input type="text" id="inviteurl" size="80" readonly="readonly" value="<%# HttpUtility.HtmlAttributeEncode(inviteurl) %>" /></p>
<form method="post" action="<%= rooDir %>/user/friend/invitefine.aspx">
<p>朋友的 Email（多个用逗号或换行分开）：<br /><textarea name="TxtEmails" rows="4" cols="60"><%# HttpUtility.HtmlEncode(eml) %></textarea></p>
<p>附言：<br /><textarea name="TxtExtraNote" rows="3" cols="60"></textarea></p>
<input type="hidden" name="ReVite" value="<%# reinvt %>" />
<input type="submit" value="发送邀请" />
</form>
<h3>从 MSN 导入联系人</h3>
<form method="post" action="<%= rooDir %>/user/friend/invitemsn.aspx">
MSN 帐号：<input type="text" name="login" /> 密码：<input type="password" name="password" /> <input type="submit" value="导入" />
</form>
<p><a href="<%= rooDir %>/user/friend/inviterec.aspx?a=pending">邀请记录</a></p>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
