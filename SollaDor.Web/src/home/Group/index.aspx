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
<% foreach (System.Data.DataRow g in new SollaDor.Home.GroupMember().getGroupRequest(UserID).Rows) { %><div class="req" id="invite<%= g["ID"] %>"><a href="<%= rooDir %>/user/?r=<%= g["UserID"] %>"><%= HttpUtility.HtmlEncode(g["UserName"].ToString()) %></a> 邀请你加入群组 <a href="group.aspx?GroupID=<%= g["GroupID"] %>"><%= HttpUtility.HtmlEncode(g["GroupName"].ToString()) %></a>
<a href="javascript:loadDiv('invite<%= g["ID"] %>', '<%= rooDir %>/Inc/Ajax/DelGroupMemAjax.ascx?Type=AcceptGroup&groupid=<%= g["GroupID"] %>');">接受</a> <a href="javascript:loadDiv('invite<%= g["ID"] %>', '<%= rooDir %>/Inc/Ajax/DelGroupMemAjax.ascx?Type=IgnoreGroup&groupid=<%= g["GroupID"] %>');">忽略</a></div><% } %>
<asp:Repeater ID="Rpt_DyanGroup" runat="server"><ItemTemplate><div class="topic"><%# getIsTop(Eval("TopNum")) %> <a href="Topic.aspx?DisID=<%# Eval("ID") %>"><%# HttpUtility.HtmlEncode(Eval("Topic").ToString()) %></a> [<a href="group.aspx?GroupID=<%# Eval("GroupID") %>"><%# HttpUtility.HtmlEncode(Eval("GroupName").ToString()) %></a>] <%# getUserName(Eval("UserID")) %> <%# getTime(Eval("LastPostTime"), Eval("ID")) %></div></ItemTemplate></asp:Repeater>
<%= GetHtmlFoot() %>
</body>
</html>
