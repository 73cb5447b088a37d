<%@ Page Language="C#" Inherits="SollaDor.Web.home.space.dyn" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>首页</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<%= GetHtmlShort() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">首页</h2>
<div id="welcome"><%= HttpUtility.HtmlEncode(UserName) %></div>
<iframe src="<%= rooDir %>/Inc/Ajax/index/news.aspx" frameborder="0" scrolling="no" style="width:100%;height:24px"></iframe>
<div id="myNewMood"></div><script type="text/javascript">loadDiv('myNewMood', RootDir + '/Inc/Ajax/mood/edit.aspx?a=get');</script>
<div><% foreach (string[] t in new string[][] { new[] { "", "全部" }, new[] { "logs", "日志" }, new[] { "album", "相册" }, new[] { "mood", "心情" }, new[] { "share", "分享" }, new[] { "group", "群组" }, new[] { "movie", "电影" }, new[] { "info", "资料" }, new[] { "friend", "好友" }, new[] { "app", "应用" } }) { %><a href="<%= rooDir %>/home/space/dyn.aspx?r=<%= HttpUtility.UrlEncode(Request.QueryString["r"]) %>&amp;a=<%= t[0] %>"><%= t[1] %></a> <% } %></div>
<div><a href="javascript:;" onclick="loadDiv('point_idwindow', RootDir + '/Inc/Ajax/showPoint.aspx')">我的积分</a> | <a href="<%= rooDir %>/home/space/template.aspx">空间模板</a></div>
<div id="point_idwindow" style="display:none"></div>
<div id="dnynews" runat="server"></div>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
