<%@ Page Language="C#" Inherits="SollaDor.Web.user.pokeCommonality" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>打招呼</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<form id="form1" runat="server">
<% if (string.IsNullOrEmpty(GUserID)) { %>
<p id="pokemsg">已处理。</p>
<% } else { %>
<p><img src="<%= UserHeadPic %>" alt="" /> 跟 <%= HttpUtility.HtmlEncode(GUserName) %> 打个招呼</p>
<p id="pokemsg"><input type="button" value="打招呼" onclick="ajaxPost(RootDir + '/Inc/Ajax/friend.aspx', 'Option=Greet&amp;FriendID=<%= HttpUtility.UrlEncode(GID) %>', function (t) { $('pokemsg').innerHTML = t == '1' ? '已打招呼' : '打招呼失败'; });" /></p>
<% } %>
</form>
</body>
</html>
