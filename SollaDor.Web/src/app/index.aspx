<%@ Page Language="C#" Inherits="SollaDor.Web.app.index" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>我的应用</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">我的应用</h2>
<div id="errmsg" runat="server">出错了</div>
<ul>
<li id="myapp" runat="server"><a href="index.aspx">我的应用</a></li>
<li id="hotapp" runat="server"></li>
<li id="allapp" runat="server"></li>
</ul>
<ul id="apptypes">
<asp:Repeater ID="apptypelist" runat="server"><ItemTemplate><li class="<%# Eval("typeclass") %>"><%# Eval("typestr") %></li></ItemTemplate></asp:Repeater>
</ul>
<ul id="apps">
<asp:Repeater ID="myapplist" runat="server"><ItemTemplate>
<li><img src="<%# GetAppIcon(Eval("Icon")) %>" alt="" /> <a href="frame/?id=<%# Eval("AppID") %>"><%# HttpUtility.HtmlEncode(Eval("AppName").ToString()) %></a>
<%# HttpUtility.HtmlEncode(Eval("Description").ToString()) %>
<a href="javascript:void(0)" onclick="ajaxPost('ajax/ajax.aspx', 'action=deleteApp&amp;param=<%# Eval("AppID") %>', function () { location.reload(); })">删除</a></li>
</ItemTemplate></asp:Repeater>
</ul>
<div id="DivPage" runat="server"></div>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
