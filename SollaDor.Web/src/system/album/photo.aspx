<%@ Page Language="C#" Inherits="SollaDor.Web.system.album.photo" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>照片</title>
</head>
<body>
<ul><%= GetSystemMenu(sort) %></ul>
<h2 id="ptitle" runat="server">照片管理</h2>
<div><a href="index.aspx">相册</a> | <a href="photo.aspx">照片</a> | 排序：<a href="photo.aspx?order=PhotoID">最新</a> <a href="photo.aspx?order=Views">浏览</a> <a href="photo.aspx?order=Comments">评论</a> <a href="photo.aspx?order=FileSize">大小</a></div>
<div id="DivErr" runat="server"></div>
<form id="form1" runat="server">
<div>描述或会员 <asp:TextBox ID="Key" runat="server" /> <input type="button" value="搜索" onclick="location.href='photo.aspx?key='+encodeURIComponent(document.getElementById('Key').value)" /></div>
<table>
<tr><th></th><th>照片</th><th>描述</th><th>会员</th><th>大小</th><th>浏览</th><th>评论</th><th>封面</th><th>锁定</th></tr>
<asp:Repeater ID="RptData" runat="server"><ItemTemplate>
<tr><td><input type="checkbox" name="albumchkedid" value="<%# Eval("PhotoID") %>" /></td><td><img src="<%# Convert.ToInt32(Eval("PhotoType")) == 1 ? SollaDor.Common.Public.GetSmallPic(Eval("FilePath").ToString(), 1) : SollaDor.Common.Public.GetSmallHeadPic(Eval("FilePath"), 1) %>" alt="" /></td>
<td><%# HttpUtility.HtmlEncode(noContent(Eval("Description"), "无描述")) %></td><td><%# HttpUtility.HtmlEncode(Eval("UserName").ToString()) %></td><td><%# viewFileSize(Eval("FileSize")) %></td>
<td><%# Eval("Views") %></td><td><%# Eval("Comments") %></td><td><%# isno(Eval("IsCover")) %></td><td><%# isno(Eval("IsLock")) %></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<div id="DivPage" runat="server"></div>
<asp:Button ID="lockPhoto" runat="server" Text="锁定" OnClick="lockPhoto_Click" />
<asp:Button ID="unlockPhoto" runat="server" Text="解锁" OnClick="unlockPhoto_Click" />
<asp:Button ID="setCover" runat="server" Text="设为封面" OnClick="setCover_Click" />
<asp:Button ID="delPhoto" runat="server" Text="删除" OnClick="delPhoto_Click" />
</form>
</body>
</html>
