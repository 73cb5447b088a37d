<%@ Page Language="C#" Inherits="SollaDor.Web.user.Group.Creat_member" %>
<%@ Import Namespace="System.Data" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>管理成员</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
<script type="text/javascript">
function memOp(type, uid) { ajaxPost('<%= rooDir %>/Inc/Ajax/DelGroupMemAjax.ascx?Type=' + type + '&groupid=<%= GroupID %>&userid=' + uid, '', function () { location.reload(); }); }
</script>
</head>
<body>
<%= GetHtmlHead() %>
<h2>管理成员：<a href="group.aspx?GroupID=<%= GroupID %>"><%= HttpUtility.HtmlEncode(usergroupinfo.GroupName) %></a></h2>
<% foreach (DataRow m in Members.Rows) { int grade = Convert.ToInt32(m["Grade"]); %>
<div class="member"><a href="<%= rooDir %>/user/?r=<%= m["UserID"] %>"><%= HttpUtility.HtmlEncode(m["UserName"].ToString()) %></a>
<% if (grade == 0) { %>群主<% } else { %>
<% if (grade == (int)SollaDor.Model.EnumGroupGrade.Admin) { %>管理员 <a href="javascript:memOp('DelGroupAdmin', <%= m["UserID"] %>);">取消管理员</a><% } else { %><a href="javascript:memOp('SetGroupAdmin', <%= m["UserID"] %>);">设为管理员</a><% } %>&nbsp;<a href="javascript:memOp('DelGroupMem', <%= m["UserID"] %>);">删除</a><% } %></div>
<% } %>
<h3>邀请好友加入</h3>
<% foreach (DataRow i in Invited.Rows) { %><div class="invited">已邀请：<%= HttpUtility.HtmlEncode(i["UserName"].ToString()) %></div><% } %>
<form method="post" action="Creat_member.aspx?GroupID=<%= GroupID %>">
<select id="FriendID" name="FriendID" multiple="multiple" size="8"></select>
<input type="submit" value="邀请" />
</form>
<script type="text/javascript">ajaxPost('<%= rooDir %>/Inc/Ajax/GetFriendsForGroup.aspx?GroupID=<%= GroupID %>', '', function (t) { fillSelect($('FriendID'), t); });</script>
<%= GetHtmlFoot() %>
</body>
</html>
