<%@ Page Language="C#" Inherits="SollaDor.Web.user.share.index" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>分享</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">分享</h2>
<ul class="tabs">
<li<%= CurrentCSS1 %>><a href="index.aspx">我的分享</a></li>
<li<%= CurrentCSS %>><a href="index.aspx?r=0">朋友的分享</a></li>
<li<%= CurrentCSS2 %>><a href="index.aspx?r=all">所有人的分享</a></li>
</ul>
<p><a href="PostShareComment.aspx"<%= checkstr %>>分享网址</a></p>
<p><%= HttpUtility.HtmlEncode(sUserName) %>共<asp:Literal ID="LtrCount" runat="server" />个分享</p>
<form id="Form1" runat="server">
<asp:Repeater ID="RptData" runat="server">
<ItemTemplate>
<div class="share" id="share_<%# Eval("ID") %>">
<a href="<%= rooDir %>/user/?r=<%# Eval("UserID") %>"><%# GetUserHeadPic(Eval("UserID")) %>
<a href="<%= rooDir %>/user/?r=<%# Eval("UserID") %>"><%# HttpUtility.HtmlEncode(GetUserName(Eval("UserID"))) %></a>
[<%# GetUserShareSingleType(Eval("ShareType")) %>] <a href="links.aspx?Id=<%# GetLinkCaseID(Eval("ID"), Eval("CaseID"), Eval("ShareType")) %>&amp;type=<%# Eval("ShareType") %>&amp;userid=<%# Eval("UserID") %>"><%# HttpUtility.HtmlEncode(Eval("Title")) %></a> <%# GetURL(Eval("ID"), Eval("CaseID"), Eval("UserID"), Eval("ShareType")) %>
<%# GetSharePicStyle(Eval("ID"), Eval("ShareType"), Eval("UserID"), Eval("CaseID")) %>
<div><%# GetShareDesc(Eval("ID"), Eval("ShareType"), Eval("Description"), Eval("URL"), Eval("CaseID")) %></div>
<div><%# GetSharePostTime(Eval("PostTime")) %> <%# GetShareCommentCount(Eval("UserID"), Eval("ID")) %> <a href="javascript:showCommentContent('<%# Eval("ID") %>');"<%= checkstr %>>评论</a> <%# GetOperType(Eval("ID"), Eval("UserID")) %></div>
<div id="sharecomment_<%# Eval("ID") %>" style="display:none"></div><div id="shareform_<%# Eval("ID") %>" style="display:none"></div>
</div>
</ItemTemplate>
</asp:Repeater>
<div id="DivPage" runat="server"></div>
</form>
<div id="sharediv" style="display:none"></div>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
