<%@ Page Language="C#" Inherits="SollaDor.Web.home.Album.PhotoView" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>照片</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
<script type="text/javascript">
document.onclick = function (e) { var a = e.target; if (a.getAttribute && a.getAttribute('rev') == 'plsodelete') location.href = a.getAttribute('rel'); };
</script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="imghead" runat="server"></div>
<h2 id="h2title" runat="server"></h2>
<div id="returnaction" runat="server"></div>
<div id="toc" runat="server">
第<%= photoTheNumber %>张，共<%= AbInf.ImagesCount %>张
| <a href="PhotoView.aspx?r[0]=<%= prePhotoID %>&r[1]=<%= r[1] %>&r=<%= HttpUtility.UrlEncode(R) %>">上一张</a>
| <a href="PhotoView.aspx?r[0]=<%= nextPhotoID %>&r[1]=<%= r[1] %>&r=<%= HttpUtility.UrlEncode(R) %>">下一张</a>
| <a href="<%= LinkUrl %>?r[0]=<%= AbInf.UserID %>&r[1]=<%= AbInf.AlbumID %>">返回相册</a>
<% if (Phi.UploadUser == UserID) { %>| <a href="sPhotoEdit.aspx?r=<%= Phi.PhotoID %>">编辑</a>
<% if (Phi.PhotoType == 0) { %>| <a href="sPhotoEdit.aspx?r=<%= Phi.PhotoID %>&action=sethead">设为头像</a><% } } %>
</div>
<div id="sucmsg"><%= sucMSG %></div>
<div id="awrap" runat="server"></div>
<div id="wrap" runat="server">
<div id="photo"><a href="PhotoView.aspx?r[0]=<%= nextPhotoID %>&r[1]=<%= r[1] %>&r=<%= HttpUtility.UrlEncode(R) %>" title="<%= PhotoTitle %>"><img src="<%= photoPath %>" alt="<%= PhotoTitle %>" /></a></div>
<div><a href="<%= orgPhotoPath %>">查看原始图像</a></div>
<div id="photodesc"><%= HttpUtility.HtmlEncode(Phi.Description) %></div>
<div id="quanview" runat="server"></div>
<input type="hidden" id="photoquan" value="<%= HttpUtility.HtmlAttributeEncode(photoQuanvalue) %>" />
<form method="post" action="<%= rooDir %>/Inc/Ajax/album/PhotoOperator.aspx?action=plsoAdd&r=<%= Phi.PhotoID %>">
圈出好友：<select name="FriendID"><% foreach (var f in new SollaDor.Home.Friend().GetFriends(UserID, "")) { %><option value="<%= f.Key %>"><%= HttpUtility.HtmlEncode(f.Value) %></option><% } %></select>
<input type="submit" value="圈人" />
</form>
</div>
<div id="photoabout" runat="server">
<div>浏览<%= Phi.Views %>次，评论<%= Phi.Comments %>条，上传于<%= Phi.PostTime %></div>
<ul id="comments">
<asp:Repeater ID="RptData" runat="server"><ItemTemplate>
<li id="comment<%# Eval("ID") %>"><a href="<%= rooDir %>/user/?r=<%# Eval("UserID") %>"><%# HttpUtility.HtmlEncode(Eval("UserName")) %></a>（<%# getAreaByUserID(Eval("UserID")) %>）<%# Eval("PostTime") %>
<div><%# Eval("Content") %></div>
<a href="javascript:void(0);" <%# Eval("availDel") %>>删除</a></li>
</ItemTemplate></asp:Repeater>
</ul>
<div id="DivPage" runat="server"></div>
<form method="post" action="PhotoCommentAdd.aspx?r=<%= Phi.PhotoID %>">
<textarea name="body"></textarea>
<input type="submit" value="发表评论" />
</form>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
