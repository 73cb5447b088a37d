<%@ Page Language="C#" Inherits="SollaDor.Web.user.friend.invitemsn" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>MSN 联系人</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">MSN 联系人</h2>
<p>你的 MSN 有 <asp:Literal ID="Cnt" runat="server" /> 位联系人，选择要邀请的人：</p>
<form method="post" action="<%= rooDir %>/user/friend/invitefine.aspx">
<%# result %>
<p>附言：<br /><textarea name="TxtExtraNote" rows="3" cols="60"></textarea></p>
<input type="hidden" name="ReVite" value="0" />
<input type="submit" value="发送邀请" />
</form>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
