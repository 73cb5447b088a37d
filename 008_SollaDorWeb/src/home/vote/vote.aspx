<%@ Page Language="C#" Inherits="SollaDor.UI.Page.UserPage" %>
<%@ Import Namespace="SollaDor.Home" %>
<%@ Import Namespace="SollaDor.Model" %>
<% int id; int.TryParse(Request.QueryString["r"], out id); VoteInfo v = new Vote().Info(id); %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>投票</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">投票</h2>
<h3><%= HttpUtility.HtmlEncode(v.Title) %></h3>
<p><%= HttpUtility.HtmlEncode(v.Intro) %></p>
<form method="get" action="<%= rooDir %>/Inc/Ajax/vote/vote.aspx">
<input type="hidden" name="t" value="tovote" /><input type="hidden" name="id" value="<%= id %>" />
<% foreach (VoteOptionInfo o in new VoteOption().OptionList(id)) { %>
<div><label><input type="<%= v.Mode == 1 ? "checkbox" : "radio" %>" name="option" value="<%= o.ID %>" /><%= HttpUtility.HtmlEncode(o.OptionName) %></label> (<%= o.Cnt %>)</div>
<% } %>
<div>评论：<input type="text" name="comm" /> <input type="submit" value="投票" /></div>
</form>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
