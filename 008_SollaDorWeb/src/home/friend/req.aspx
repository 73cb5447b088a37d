<%@ Page Language="C#" Inherits="SollaDor.Web.home.friend.req" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>好友请求</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">好友请求</h2>
<p><asp:Literal ID="LtrTitle" runat="server" /></p>
<asp:Repeater ID="RptData" runat="server">
<ItemTemplate>
<div class="request" id="req_<%# Eval("ID") %>">
<a href="<%# GetSpaceLink(Eval("UserID")) %>"><img src="<%# GetHeadPic(Eval("UserID")) %>" alt="" /></a>
<a href="<%# GetSpaceLink(Eval("UserID")) %>"><%# HttpUtility.HtmlEncode(Eval("UserName")) %></a> <span class="time"><%# Eval("PostTime") %></span>
<%# getSchool(Eval("UserID")) %><%# getDesc(Eval("UserID")) %>
<form method="post" action="<%= rooDir %>/Inc/Ajax/friend.aspx"><input type="hidden" name="RID" value="<%# Eval("ID") %>" /><input type="hidden" name="ClassID" value="0" /><button type="submit" name="Option" value="Accept">接受</button> <button type="submit" name="Option" value="Refuse">拒绝</button></form>
</div>
</ItemTemplate>
</asp:Repeater>
<div id="DivPage" runat="server"></div>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
