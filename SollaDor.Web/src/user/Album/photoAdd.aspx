<%@ Page Language="C#" Inherits="SollaDor.Web.user.Album.photoAdd" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>上传照片</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<h2 id="ptitle" runat="server">上传照片</h2>
<h3><%= HttpUtility.HtmlEncode(ABI.Title) %></h3>
<div id="errmsg"><%= Session["ErrMSG"] %></div>
<form id="puform" enctype="multipart/form-data" runat="server">
<div><input type="file" name="file1" /></div>
<div><input type="file" name="file2" /></div>
<div><input type="file" name="file3" /></div>
<p>可上传<%= availExtension %>格式的图片，每张不超过<%= availFileLength / 1024 %>K。</p>
<input type="submit" value="上传" />
<a href="AlbumView.aspx?r[1]=<%= HttpUtility.HtmlAttributeEncode(R) %>">返回相册</a>
</form>
<%= GetHtmlFoot() %>
</body>
</html>
