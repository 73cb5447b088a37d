<%@ Page Language="C#" Inherits="SollaDor.Web.system.album.index" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>相册</title>
</head>
<body>
<ul><%= GetSystemMenu(sort) %></ul>
<h2 id="ptitle" runat="server">相册管理</h2>
<div><a href="index.aspx">相册</a> | <a href="photo.aspx">照片</a> | 排序：<a href="index.aspx?order=AlbumID">最新</a> <a href="index.aspx?order=ImagesCount">照片数</a></div>
<div id="DivErr" runat="server"></div>
<form id="form1" runat="server">
<div>标题或会员 <asp:TextBox ID="Key" runat="server" /> <input type="button" value="搜索" onclick="location.href='index.aspx?key='+encodeURIComponent(document.getElementById('Key').value)" /></div>
<table>
<tr><th></th><th>相册</th><th>会员</th><th>照片数</th><th>创建时间</th></tr>
<asp:Repeater ID="RptData" runat="server"><ItemTemplate>
<tr><td><input type="checkbox" name="albumchkedid" value="<%# Eval("AlbumID") %>" /></td><td><%# HttpUtility.HtmlEncode(Eval("Title").ToString()) %></td><td><%# HttpUtility.HtmlEncode(Eval("UserName").ToString()) %></td><td><%# Eval("ImagesCount") %></td><td><%# Eval("CreateTime") %></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<div id="DivPage" runat="server"></div>
<asp:Button ID="delAlbum" runat="server" Text="删除所选相册" OnClick="delAlbum_Click" />
</form>
</body>
</html>
