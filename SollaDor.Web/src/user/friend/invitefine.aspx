<%@ Page Language="C#" Inherits="SollaDor.Web.user.friend.invitefine" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>邀请结果</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">邀请结果</h2>
<div id="result"><%# rest %></div>
<p><a href="<%= rooDir %>/user/friend/invite.aspx">继续邀请</a> | <a href="<%= rooDir %>/user/friend/inviterec.aspx?a=pending">邀请记录</a></p>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
