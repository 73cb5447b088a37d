<%@ Page Language="C#" Inherits="SollaDor.Web.user.Album.sPhotoEdit" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>编辑照片</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<h2 id="ptitle" runat="server">编辑照片</h2>
<form method="post"><%= FormContent %></form>
<%= GetHtmlFoot() %>
</body>
</html>
