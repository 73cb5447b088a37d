<%@ Page Language="C#" Inherits="SollaDor.Web.home.mood.index" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>心情</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2><a href="<%= GetSpaceLink(uid) %>"><%= HttpUtility.HtmlEncode(GetUserName(uid)) %></a>的心情</h2>
<% if (uid == UserID && Request.QueryString["mid"] == null) { %><div id="moodnew"></div><script type="text/javascript">loadDiv('moodnew', '<%= rooDir %>/Inc/Ajax/moodnew.aspx');</script><% } %>
<asp:Repeater ID="RptMood" runat="server">
<ItemTemplate>
<div class="mood"><%# SollaDor.Common.Public.CheckSma(SollaDor.Common.Input.FilterHTML(Convert.ToString(Eval("Content")))) %> <span class="time"><%# SollaDor.Common.Public.getTimeSpan(Convert.ToDateTime(Eval("PostTime"))) %></span>
<div id="re_<%# Eval("ID") %>"></div>
<script type="text/javascript">loadDiv('re_<%# Eval("ID") %>', '<%# rooDir %>/Inc/Ajax/MiniComment.aspx?action=show&mid=<%# Eval("ID") %>');</script></div>
</ItemTemplate>
</asp:Repeater>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
