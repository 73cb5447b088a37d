<%@ Page Language="C#" Inherits="SollaDor.Web.user.Album.AlbumAdd" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>创建相册</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<h2 id="ptitle" runat="server">创建相册</h2>
<div id="errmsg"><%= Session["ErrMSG"] %></div>
<form method="post">
<div>名称：<input type="text" name="title" maxlength="50" /></div>
<div>描述：<textarea name="desc"></textarea></div>
<div>隐私：<select name="attr">
<option value="0">全站用户可见</option>
<option value="1">相同网络用户及好友可见</option>
<option value="2">仅好友可见</option>
<option value="3">仅自己可见</option>
</select></div>
<input type="hidden" name="groupid" value="<%= HttpUtility.HtmlAttributeEncode(Request.QueryString["groupid"]) %>" />
<input type="submit" value="创建相册" />
</form>
<form id="Form1" method="get" runat="server">
<div>上传到已有相册：<asp:DropDownList ID="r" runat="server" /> <input type="submit" value="上传照片" /></div>
</form>
<%= GetHtmlFoot() %>
</body>
</html>
