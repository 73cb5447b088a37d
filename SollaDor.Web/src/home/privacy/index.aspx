<%@ Page Language="C#" Inherits="SollaDor.Web.home.privacy.index" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>隐私设置</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">隐私设置</h2>
<div><a href="index.aspx?a=profile">个人资料</a> | <a href="index.aspx?a=album">相册</a></div>
<%= succSTR %>
<input type="hidden" id="txtYear" runat="server" /><input type="hidden" id="txtDay" runat="server" />
<div id="profile" runat="server">
<form method="post" action="index.aspx?a=profile">
<div>我的空间：<select name="PrivacySpace"><option value="0"<%= sected(PRI.PrivacySpace, 0) %>>所有人</option><option value="1"<%= sected(PRI.PrivacySpace, 1) %>>好友和同网络</option><option value="2"<%= sected(PRI.PrivacySpace, 2) %>>仅好友</option><option value="3"<%= sected(PRI.PrivacySpace, 3) %>>仅自己</option></select></div>
<div>兴趣爱好：<select name="PrivacyFavourite"><option value="0"<%= sected(PRI.PrivacyFavourite, 0) %>>所有人</option><option value="1"<%= sected(PRI.PrivacyFavourite, 1) %>>好友和同网络</option><option value="2"<%= sected(PRI.PrivacyFavourite, 2) %>>仅好友</option><option value="3"<%= sected(PRI.PrivacyFavourite, 3) %>>仅自己</option></select></div>
<div>教育和工作：<select name="PrivacyEducate"><option value="0"<%= sected(PRI.PrivacyEducate, 0) %>>所有人</option><option value="1"<%= sected(PRI.PrivacyEducate, 1) %>>好友和同网络</option><option value="2"<%= sected(PRI.PrivacyEducate, 2) %>>仅好友</option><option value="3"<%= sected(PRI.PrivacyEducate, 3) %>>仅自己</option></select></div>
<div>照片圈人：<select name="PrivacyLasso"><option value="0"<%= sected(PRI.PrivacyLasso, 0) %>>所有人</option><option value="1"<%= sected(PRI.PrivacyLasso, 1) %>>好友和同网络</option><option value="2"<%= sected(PRI.PrivacyLasso, 2) %>>仅好友</option><option value="3"<%= sected(PRI.PrivacyLasso, 3) %>>仅自己</option></select></div>
<div>好友列表：<select name="PrivacyFriends"><option value="0"<%= sected(PRI.PrivacyFriends, 0) %>>所有人</option><option value="1"<%= sected(PRI.PrivacyFriends, 1) %>>好友和同网络</option><option value="2"<%= sected(PRI.PrivacyFriends, 2) %>>仅好友</option><option value="3"<%= sected(PRI.PrivacyFriends, 3) %>>仅自己</option></select></div>
<div>留言板：<select name="PrivacyLeaveWord"><option value="0"<%= sected(PRI.PrivacyLeaveWord, 0) %>>所有人</option><option value="1"<%= sected(PRI.PrivacyLeaveWord, 1) %>>好友和同网络</option><option value="2"<%= sected(PRI.PrivacyLeaveWord, 2) %>>仅好友</option><option value="3"<%= sected(PRI.PrivacyLeaveWord, 3) %>>仅自己</option></select></div>
<div>心情：<select name="PrivacyMiniBlog"><option value="0"<%= sected(PRI.PrivacyMiniBlog, 0) %>>所有人</option><option value="1"<%= sected(PRI.PrivacyMiniBlog, 1) %>>好友和同网络</option><option value="2"<%= sected(PRI.PrivacyMiniBlog, 2) %>>仅好友</option><option value="3"<%= sected(PRI.PrivacyMiniBlog, 3) %>>仅自己</option></select></div>
<div>分享：<select name="PrivacyShare"><option value="0"<%= sected(PRI.PrivacyShare, 0) %>>所有人</option><option value="1"<%= sected(PRI.PrivacyShare, 1) %>>好友和同网络</option><option value="2"<%= sected(PRI.PrivacyShare, 2) %>>仅好友</option><option value="3"<%= sected(PRI.PrivacyShare, 3) %>>仅自己</option></select></div>
<div>电影：<select name="PrivacyMovies"><option value="0"<%= sected(PRI.PrivacyMovies, 0) %>>所有人</option><option value="1"<%= sected(PRI.PrivacyMovies, 1) %>>好友和同网络</option><option value="2"<%= sected(PRI.PrivacyMovies, 2) %>>仅好友</option><option value="3"<%= sected(PRI.PrivacyMovies, 3) %>>仅自己</option></select></div>
<div>群组：<select name="PrivacyGroup"><option value="0"<%= sected(PRI.PrivacyGroup, 0) %>>所有人</option><option value="1"<%= sected(PRI.PrivacyGroup, 1) %>>好友和同网络</option><option value="2"<%= sected(PRI.PrivacyGroup, 2) %>>仅好友</option><option value="3"<%= sected(PRI.PrivacyGroup, 3) %>>仅自己</option></select></div>
<div><input type="submit" value="保存" /></div>
</form>
<h3>动态设置（在我的动态中显示）</h3>
<form method="post" action="index.aspx?a=profile">
<input type="hidden" name="a" value="minifeed" />
<div>更新资料：<label><input type="radio" name="minifeedProfile_space" value="1"<%= chked(PRI.ActUpdateData, 1) %> />显示</label> <label><input type="radio" name="minifeedProfile_space" value="0"<%= chked(PRI.ActUpdateData, 0) %> />不显示</label></div>
<div>添加好友：<label><input type="radio" name="minifeedFriend" value="1"<%= chked(PRI.ActAddFriend, 1) %> />显示</label> <label><input type="radio" name="minifeedFriend" value="0"<%= chked(PRI.ActAddFriend, 0) %> />不显示</label></div>
<div>留言：<label><input type="radio" name="minifeedWall" value="1"<%= chked(PRI.ActLeaveWord, 1) %> />显示</label> <label><input type="radio" name="minifeedWall" value="0"<%= chked(PRI.ActLeaveWord, 0) %> />不显示</label></div>
<div>照片评论：<label><input type="radio" name="minifeedPhotoComment" value="1"<%= chked(PRI.ActPicComment, 1) %> />显示</label> <label><input type="radio" name="minifeedPhotoComment" value="0"<%= chked(PRI.ActPicComment, 0) %> />不显示</label></div>
<div>退出群组：<label><input type="radio" name="minifeedGroup_leave" value="1"<%= chked(PRI.ActSecede, 1) %> />显示</label> <label><input type="radio" name="minifeedGroup_leave" value="0"<%= chked(PRI.ActSecede, 0) %> />不显示</label></div>
<div>群组发帖：<label><input type="radio" name="minifeedGroupPost" value="1"<%= chked(PRI.ActDeliver, 1) %> />显示</label> <label><input type="radio" name="minifeedGroupPost" value="0"<%= chked(PRI.ActDeliver, 0) %> />不显示</label></div>
<div>日志评论：<label><input type="radio" name="minifeedBlogComment" value="1"<%= chked(PRI.ActLogComment, 1) %> />显示</label> <label><input type="radio" name="minifeedBlogComment" value="0"<%= chked(PRI.ActLogComment, 0) %> />不显示</label></div>
<div>电影评论：<label><input type="radio" name="minifeedMovie" value="1"<%= chked(PRI.ActMovieComment, 1) %> />显示</label> <label><input type="radio" name="minifeedMovie" value="0"<%= chked(PRI.ActMovieComment, 0) %> />不显示</label></div>
<div>照片圈人：<label><input type="radio" name="minifeedPhotoTag" value="1"<%= chked(PRI.ActPhotoLasso, 1) %> />显示</label> <label><input type="radio" name="minifeedPhotoTag" value="0"<%= chked(PRI.ActPhotoLasso, 0) %> />不显示</label></div>
<div>分享评论：<label><input type="radio" name="minifeedShareComment" value="1"<%= chked(PRI.ActShareComment, 1) %> />显示</label> <label><input type="radio" name="minifeedShareComment" value="0"<%= chked(PRI.ActShareComment, 0) %> />不显示</label></div>
<div><input type="submit" value="保存" /></div>
</form>
</div>
<div id="wrap" runat="server">
<form method="post" action="index.aspx?a=album">
<asp:Repeater ID="albumform" runat="server">
<ItemTemplate>
<div><img src="<%# getCover(Eval("AlbumID")) %>" alt="" /> <%# HttpUtility.HtmlEncode(Eval("Title")) %>：
<select name="attr[<%# Eval("AlbumID") %>]"><option value="0"<%# sected(Eval("Privacy"), 0) %>>所有人</option><option value="1"<%# sected(Eval("Privacy"), 1) %>>好友和同网络</option><option value="2"<%# sected(Eval("Privacy"), 2) %>>仅好友</option><option value="3"<%# sected(Eval("Privacy"), 3) %>>仅自己</option></select></div>
</ItemTemplate>
</asp:Repeater>
<div><input type="submit" value="保存" /></div>
</form>
</div>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
