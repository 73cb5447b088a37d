<%@ Page Language="C#" Inherits="SollaDor.Web.home.Group.index" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>我的群组</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<h2 id="ptitle" runat="server">我的群组的最新话题</h2>
<div><a href="Creat_base.aspx">创建群组</a></div>
<asp:Repeater ID="Rpt_DyanGroup" runat="server"><ItemTemplate><div class="topic"><%# getIsTop(Eval("TopNum")) %> <a href="Topic.aspx?DisID=<%# Eval("ID") %>"><%# HttpUtility.HtmlEncode(Eval("Topic").ToString()) %></a> [<a href="group.aspx?GroupID=<%# Eval("GroupID") %>"><%# HttpUtility.HtmlEncode(Eval("GroupName").ToString()) %></a>] <%# getUserName(Eval("UserID")) %> <%# getTime(Eval("LastPostTime"), Eval("ID")) %></div></ItemTemplate></asp:Repeater>
<%= GetHtmlFoot() %>
</body>
</html>
