<%@ Page Language="C#" Inherits="SollaDor.Web.user.Album.AlbumEdit" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>编辑相册</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<h2 id="ptitle" runat="server">编辑相册</h2>
<div id="MSG" runat="server"></div>
<form id="Form1" runat="server">
<div>名称：<input type="text" name="title" maxlength="50" value="<%= HttpUtility.HtmlAttributeEncode(ABI.Title) %>" /></div>
<div>描述：<textarea name="desc"><%= HttpUtility.HtmlEncode(ABI.Description) %></textarea></div>
<div>隐私：<asp:DropDownList ID="attr" runat="server" /></div>
<input type="submit" value="保存修改" />
<a href="AlbumView.aspx?r[1]=<%= R %>">返回相册</a>
<a href="javascript:void(0);" onclick="Confirm(this, '删除这个相册和其中的照片？', '删除相册', function () { ajaxPost('<%= rooDir %>/Inc/Ajax/AlbumOperator.aspx?action=del&r=<%= R %>', '', function (t) { eval(t); }); });">删除相册</a>
</form>
<%= GetHtmlFoot() %>
</body>
</html>
