<%@ Page Language="C#" Inherits="SollaDor.Web.home.friend.req" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>好友请求</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
<script type="text/javascript">
function AnswerRequest(rid, option) { ajaxPost(RootDir + '/Inc/Ajax/friend.aspx', 'Option=' + option + '&RID=' + rid + '&ClassID=0', function (t) { if (t == '1') cleardiv($('req_' + rid)); else alert('操作失败'); }); }
</script>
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
<div><button type="button" onclick="AnswerRequest(<%# Eval("ID") %>, 'Accept')">接受</button> <button type="button" onclick="AnswerRequest(<%# Eval("ID") %>, 'Refuse')">拒绝</button></div>
</div>
</ItemTemplate>
</asp:Repeater>
<div id="DivPage" runat="server"></div>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
