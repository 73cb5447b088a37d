<%@ Page Language="C#" Inherits="SollaDor.Web.home.blog.index" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>日志</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2><%= uid == 0 ? "好友的日志" : uid == UserID ? "我的日志" : HttpUtility.HtmlEncode(GetUserName(uid)) + "的日志" %></h2>
<div><a href="index.aspx">好友的日志</a> | <a href="index.aspx?r=my">我的日志</a></div>
<asp:Repeater ID="RptBlog" runat="server">
<ItemTemplate>
<div class="blog"><h3><a href="<%# rooDir %>/blog/b<%# Eval("ID") %>.aspx"><%# SollaDor.Web.BlogUi.GetTitle(Eval("Title")) %></a></h3>
<div class="time"><a href="<%# GetSpaceLink(Eval("UserID")) %>"><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("UserName"))) %></a> <%# Eval("PostTime", "{0:yyyy-MM-dd HH:mm}") %> <%# SollaDor.Web.BlogUi.GetComments(Eval("ID"), Eval("Comments")) %> 个评论 <%# SollaDor.Web.BlogUi.GetReads(Eval("ID"), Eval("Reads")) %></div></div>
</ItemTemplate>
</asp:Repeater>
<div id="DivPage" runat="server"></div>
<% if (uid == UserID) { %>
<h3>写日志</h3>
<form method="post">
<div>标题：<input type="text" name="TxtTitle" maxlength="40" /></div>
<div><textarea name="TxtContent" rows="10" cols="60"></textarea></div>
<div>可见：<select name="Privacy"><option value="0">完全公开</option><option value="1">好友和同网络</option><option value="2">仅好友</option><option value="3">仅自己</option></select> <input type="submit" value="发表" /></div>
</form>
<% } %>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
