<%@ Page Language="C#" Inherits="SollaDor.Web.user.friend.inviterec" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>邀请记录</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">邀请记录</h2>
<p>已接受 <asp:Literal ID="LtrConfirmCount" runat="server" /> 个，待接受 <asp:Literal ID="LtrPendingCount" runat="server" /> 个。 <asp:HyperLink ID="HlkLink" runat="server" /></p>
<h3><asp:Literal ID="LtrCaption" runat="server" /></h3>
<table>
<asp:Repeater ID="RptData" runat="server">
<ItemTemplate>
<tr id="inv_<%# Eval("ID") %>"><td><%# HttpUtility.HtmlEncode(Eval("Invitee")) %></td><td><%# Eval("PostTime") %></td>
<td><%# showr ? "<a href=\"invite.aspx?r=" + HttpUtility.UrlEncode(Eval("Invitee").ToString()) + "\">再次邀请</a>" : "<a href=\"" + GetSpaceLink(Eval("InviteeID")) + "\">" + HttpUtility.HtmlEncode(Eval("UserName")) + "</a> " + Eval("ReplyTime") %></td></tr>
</ItemTemplate>
</asp:Repeater>
</table>
<div id="DivPage" runat="server"></div>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
