<%@ Page Language="C#" Inherits="SollaDor.Web.home.friend.index" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>好友</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
<script type="text/javascript">
function getFValue(s) { location.href = "<%= rooDir %>/home/friend/?c=" + s.value; }
function showEdit(id, h) { var e = document.getElementById("edit_" + id); if (e) e.style.display = h ? "none" : ""; }
function aedit(id, name) { loadDiv("li_list_" + id, "<%= rooDir %>/Inc/Ajax/friend/changeclass.aspx?a=show&id=" + id + "&cname=" + encodeURIComponent(name)); }
</script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">好友</h2>
<p><%# HttpUtility.HtmlEncode(userName) %>好友</p>
<ul id="FriendcName" runat="server"></ul>
<ul id="UlStatNet" runat="server"></ul>
<div id="friends_filter" runat="server">
<span id="friendclass" runat="server"></span>
<form method="get" action="<%= rooDir %>/home/friend/index.aspx"><input type="hidden" name="a" value="search" /><input type="hidden" name="r" value="<%= myid %>" /><input type="text" name="n" value="<%= HttpUtility.HtmlAttributeEncode(schname) %>" /> <input type="submit" value="搜索好友" /></form>
</div>
<p>共 <asp:Literal ID="LtrCount" runat="server" /> 位好友</p>
<asp:Repeater ID="RptData" runat="server">
<ItemTemplate>
<div class="friend" id="friend_<%# Eval("UserID") %>">
<a href="<%# GetSpaceLink(Eval("UserID")) %>"><img src="<%# GetHeadImage(Eval("UserID")) %>" alt="" /></a>
<a href="<%# GetSpaceLink(Eval("UserID")) %>"><%# HttpUtility.HtmlEncode(Eval("UserName")) %></a> <%# HttpUtility.HtmlEncode(Eval("ProvinceName")) %>
<%# ShowFDegree(Eval("FDegree")) %>
<div><button type="button" onclick="Greet(<%# Eval("UserID") %>, '<%# HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(Eval("UserName").ToString())) %>', '')">打招呼</button> <button type="button" onclick="DelFriend(<%# Eval("UserID") %>)">解除好友</button> <a href="<%= rooDir %>/Inc/Ajax/friend/setclass.aspx?fid=<%# Eval("UserID") %>">分组</a></div>
<div class="mood"><%# ShowLastMiniBlog(Eval("LastMiniBlog"), Eval("LastMiniBlogTime")) %></div>
</div>
</ItemTemplate>
</asp:Repeater>
<div id="DivPage" runat="server"></div>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
