<%@ Page Language="C#" Inherits="SollaDor.Web.user.share.ShareCommonality" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>分享</title>
</head>
<body>
<form method="get" action="<%= rooDir %>/Inc/Ajax/ShareOperator.aspx">
<input type="hidden" name="action" value="add" />
<input type="hidden" name="ShareType" value="<%= HttpUtility.HtmlAttributeEncode(ShareType) %>" />
<input type="hidden" name="shareID" value="<%= HttpUtility.HtmlAttributeEncode(shareID) %>" />
<input type="hidden" name="ShareUrl" value="<%= HttpUtility.HtmlAttributeEncode(Url) %>" />
<input type="hidden" name="stitle" value="<%= HttpUtility.HtmlAttributeEncode(sTitle) %>" />
<div><a href="<%= linkto %>"><%= HttpUtility.HtmlEncode(sTitle) %></a> <%= SourceURL %></div>
<span id="span1" runat="server"></span>
<div>说明：<textarea name="scontent" rows="4" cols="50"><%= HttpUtility.HtmlEncode(ShareContent) %></textarea></div>
<span id="span_Receiver" runat="server"><input type="text" id="sFriendIDGroup" name="sFriendIDGroup" runat="server" /></span>
<input type="hidden" id="Hid_UserID" runat="server" />
<div><input type="submit" value="分享" /></div>
</form>
</body>
</html>
