<%@ Page Language="C#" Inherits="SollaDor.Web.home.space.edit_like" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>兴趣爱好</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
<script type="text/javascript">
function save() {
    var names = ['Favourite', 'FavMusics', 'FavMovies', 'FavCartoons', 'FavGames', 'FavSports', 'FavBooks', 'FavAdages', 'AppreciateMen', 'Presetation'], q = 'Type=Edit';
    for (var i = 0; i < names.length; i++) q += '&' + names[i] + '=' + encodeURIComponent($(names[i]).value);
    ajaxPost('edit_like.aspx?' + q, '', function (t) { $('result').innerHTML = t.substring(0, 20); });
    return false;
}
</script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2>兴趣爱好</h2>
<%= GetTiShiDivStr %>
<div><a href="edit.aspx">基本资料</a> | <a href="edit_edu.aspx">教育背景</a> | <a href="edit_work.aspx">工作经历</a> | <a href="edit_like.aspx">兴趣爱好</a> | <a href="userheadphoto.aspx">头像</a></div>
<form id="form1" runat="server" onsubmit="return save();">
<input type="hidden" id="txtYear" runat="server" /><input type="hidden" id="txtDay" runat="server" />
<div>兴趣爱好：<br /><textarea id="Favourite" runat="server" rows="2" cols="50"></textarea></div>
<div>喜欢的音乐：<br /><textarea id="FavMusics" runat="server" rows="2" cols="50"></textarea></div>
<div>喜欢的电影：<br /><textarea id="FavMovies" runat="server" rows="2" cols="50"></textarea></div>
<div>喜欢的动漫：<br /><textarea id="FavCartoons" runat="server" rows="2" cols="50"></textarea></div>
<div>喜欢的游戏：<br /><textarea id="FavGames" runat="server" rows="2" cols="50"></textarea></div>
<div>喜欢的运动：<br /><textarea id="FavSports" runat="server" rows="2" cols="50"></textarea></div>
<div>喜欢的书：<br /><textarea id="FavBooks" runat="server" rows="2" cols="50"></textarea></div>
<div>喜欢的格言：<br /><textarea id="FavAdages" runat="server" rows="2" cols="50"></textarea></div>
<div>欣赏的人：<br /><textarea id="AppreciateMen" runat="server" rows="2" cols="50"></textarea></div>
<div>自我介绍：<br /><textarea id="Presetation" runat="server" rows="2" cols="50"></textarea></div>
<div><input type="submit" value="保存" /> <span id="result"></span></div>
</form>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
