<%@ Page Language="C#" Inherits="SollaDor.Web.user.Album.HeadAlbum" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>头像相册</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<h2 id="ptitle" runat="server">头像相册</h2>
<h3><%= HttpUtility.HtmlEncode(Whos) %>的头像相册</h3>
<div id="SuccessMSG" runat="server"></div>
<div id="toc" runat="server"><a href="PhotoEdit.aspx?r=0">编辑头像</a></div>
<p><%= PhotoCount %>张照片</p>
<table id="headalbum"><%= AlbumContent %></table>
<%= GetHtmlFoot() %>
</body>
</html>
