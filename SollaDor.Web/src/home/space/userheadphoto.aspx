<%@ Page Language="C#" Inherits="SollaDor.Web.home.space.userheadphoto" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>头像</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">上传头像</h2>
<div id="sucmsg" runat="server">&nbsp;</div>
<% if (!string.IsNullOrEmpty(Err)) { %><div class="msg-warn"><%= HttpUtility.HtmlEncode(Err) %></div><% } %>
<div>当前头像：</div>
<div id="yulan" runat="server"></div>
<form id="form1" runat="server" enctype="multipart/form-data">
<div>选择图片(jpg、gif、png)：<input type="file" id="headFile" runat="server" /></div>
<div><input type="submit" name="upload" value="上传" /></div>
</form>
<div><a href="UserHeadPhoto1.aspx">裁剪当前头像</a> | <a href="edit.aspx">基本资料</a></div>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
