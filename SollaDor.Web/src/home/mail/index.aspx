<%@ Page Language="C#" Inherits="SollaDor.UI.Page.UserPage" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="SollaDor.Home" %>
<%@ Import Namespace="SollaDor.Model" %>
<% bool outbox = Request.QueryString["r"] == "out"; int page = Convert.ToInt32(Request.QueryString["Page"]); int rc, pc; Mail mail = new Mail();
DataTable dt = UtilPage.GetPage(outbox ? "MailOutbox_aspx" : "MailInbox_aspx", page, 20, out rc, out pc, new SqlConditionInfo("@UserID", UserID, TypeCode.Int32)); %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>站内信</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
<script type="text/javascript">
function DelLetter(id) { if (confirm("确定删除这封信吗？")) ajaxPost("<%= rooDir %>/Inc/Ajax/mail/Del.ashx?Type=<%= outbox ? "OutLett" : "InLett" %>&ID=" + id, "", function (t) { if (t == "1") $("l_" + id).style.display = "none"; }); }
</script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2><%= outbox ? "发件箱" : "收件箱" %></h2>
<div><a href="index.aspx">收件箱</a> | <a href="index.aspx?r=out">发件箱</a> | <a href="notice.aspx">通知</a></div>
<ul>
<% foreach (DataRow r in dt.Rows) { int id = Convert.ToInt32(r["ID"]); %>
<li id="l_<%= id %>"><a href="<%= GetSpaceLink(r["UserID"]) %>"><%= HttpUtility.HtmlEncode(r["UserName"]) %></a> <a href="mail.aspx?mid=<%= id %>"><%= HttpUtility.HtmlEncode(r["Title"]) %></a> <span><%= HttpUtility.HtmlEncode(mail.getNewReContent(id, outbox, UserID)) %></span><%= outbox ? "" : " (" + mail.getNewReCNT(id, UserID) + ")" %> <span class="time"><%= SollaDor.Common.Public.getTimeSpan(Convert.ToDateTime(r["PostTime"])) %></span> <a href="javascript:DelLetter(<%= id %>);">删除</a></li>
<% } %>
</ul>
<% if (pc > 1) { %><div><%= SollaDor.UI.Control.PageNavigator.Pagination(page, pc, outbox ? "index.aspx?r=out" : "index.aspx") %></div><% } %>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
