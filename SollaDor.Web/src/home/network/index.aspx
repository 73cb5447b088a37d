<%@ Page Language="C#" Inherits="SollaDor.Web.home.network.index" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>同一地区的人</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">同一地区的人</h2>
<p><%# HttpUtility.HtmlEncode(areanm) %>的人</p>
<div id="oCity" runat="server"></div>
<asp:Repeater ID="RptData" runat="server">
<ItemTemplate>
<div class="person" id="user_<%# Eval("UserID") %>">
<a href="<%# GetSpaceLink(Eval("UserID")) %>"><img src="<%# GetHeadImage(Eval("UserID")) %>" alt="" /></a>
<a href="<%# GetSpaceLink(Eval("UserID")) %>"><%# HttpUtility.HtmlEncode(Eval("UserName")) %></a>
<div class="mood"><%# GetLastMiniBlog(Eval("content"), Eval("time")) %></div>
<%# GetSchoolWork(Eval("SchlDegreeID"), Eval("SchlMatriculationYear"), Eval("SchoolName"), Eval("SchlAcdName")) %>
<%# GetResume(Eval("Company"), Eval("JoinYear"), Eval("JoinMonth"), Eval("LeaveYear"), Eval("LeaveMonth")) %>
<ul><%# AddFriend(Eval("UserID"), Eval("UserName"), GetHeadImage(Eval("UserID"))) %></ul>
</div>
</ItemTemplate>
</asp:Repeater>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
