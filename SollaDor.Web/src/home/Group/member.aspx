<%@ Page Language="C#" Inherits="SollaDor.Web.home.Group.member" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>群组成员</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<form id="form1" runat="server">
<h2 id="ptitle" runat="server">群组成员</h2>
<h3 id="H_GroupName" runat="server"></h3>
<div><a id="A_ReturnGroup" runat="server">返回群组</a> | <a id="A_GroupMember" runat="server">成员</a> 共 <span id="P_GroupMemCnt" runat="server"></span> 人</div>
<asp:Repeater ID="Rpt_GroupMemList" runat="server"><ItemTemplate><div class="member"><a href="<%= rooDir %>/user/?r=<%# Eval("UID") %>"><%# HttpUtility.HtmlEncode(Eval("UserName").ToString()) %></a>
<div><%# getBlog(Eval("UID")) %></div><table><%# getSchool(Eval("UID")) %></table><ul><%# getOp(Eval("UID"), Eval("UserName"), Eval("FilePath")) %></ul></div></ItemTemplate></asp:Repeater>
<asp:HiddenField ID="Hid_GroupID" runat="server" />
<div id="DivPage" runat="server"></div>
</form>
<%= GetHtmlFoot() %>
</body>
</html>
