<%@ Page Language="C#" Inherits="SollaDor.Web.user.search" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>个人空间</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="main">
<h2 id="ptitle" runat="server">个人空间</h2>
<div><img src="<%= Photo %>" alt="" /></div>
<div><%= Network %></div>
<div>访问：<%= Click %> 积分：<%= integral %></div>
<ul><%= dongz %><% if (!isAddFriend && GetUserID() > 0) { %><li><a href="javascript:;" onclick="AddFrd(<%= uID %>,'<%= HttpUtility.JavaScriptStringEncode(userName) %>','<%= Photo1 %>','addok(<%= uID %>)');" id="add_as_friend">加为好友</a></li><% } %></ul>
<div>只有对方的好友才能查看完整空间。</div>
<div><h3>个人信息</h3><%= gGetUserInfo %></div>
<div><h3>心情</h3><%= LastMini %><%= MiniList %></div>
<div><h3>好友(<%= FriendNum %>)</h3><%= FriendList %></div>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
