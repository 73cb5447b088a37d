<%@ Page Language="C#" Inherits="SollaDor.Web.home.mail.notice" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>通知</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">通知</h2>
<ul>
<asp:Repeater ID="Rpt_Notice" runat="server">
<ItemTemplate>
<li class="<%# getCss(Eval("MsgType")) %>"><span<%# getisNew(Eval("IsRead")) %>><a href="<%# GetSpaceLink(Eval("Sender")) %>"><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("UserName"))) %></a> <%# getContent(Eval("MsgType"), Eval("Correspond")) %></span> <span class="time"><%# Eval("PostTime", "{0:yyyy-MM-dd HH:mm}") %></span></li>
</ItemTemplate>
</asp:Repeater>
</ul>
<div id="DivPage" runat="server"></div>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
