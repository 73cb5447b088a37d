<%@ Page Language="C#" Inherits="SollaDor.Web.user.share.PostShareComment" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>分享网址</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">分享网址</h2>
<div id="GetMessage" runat="server"></div>
<%= GetUserHeadPic() %>
<form method="get" action="PostShareComment.aspx">
<input type="hidden" name="postaction" value="add" />
<div>网址：<input type="text" name="shareurl" value="<%= HttpUtility.HtmlAttributeEncode(Gurl) %>" /></div>
<div>标题：<input type="text" name="Title" /></div>
<div>描述：<textarea name="tcontent" rows="4" cols="50"><%= HttpUtility.HtmlEncode(Gcontent) %></textarea></div>
<div><label><input type="radio" name="postType" value="1" checked="checked" />分享给所有人</label>
<label><input type="radio" name="postType" value="0" />分享给好友</label>
<span id="span_Receiver" runat="server"><input type="text" id="FriendIDGroup" name="FriendIDGroup" runat="server" /></span>
<input type="hidden" id="Hid_UserID" name="Hid_UserID" runat="server" /></div>
<div><input type="submit" value="分享" /></div>
</form>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
