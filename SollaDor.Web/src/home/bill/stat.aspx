<%@ Page Language="C#" Inherits="SollaDor.Web.home.bill.stat" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>账本统计</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">账本统计</h2>
<div id="pNames" runat="server"><a href="create.aspx">记一笔</a> | <a href="stat.aspx">统计</a> | <a href="<%= rooDir %>/Inc/Ajax/bill/class.aspx">类别</a> | <a href="<%= rooDir %>/Inc/Ajax/bill/family.ashx">家庭成员</a></div>
<form id="form1" runat="server">
<h4>本月</h4>
<div>收入：<span id="SMonth" runat="server"></span> <span id="Span2" runat="server"></span></div>
<div>支出：<span id="zMonth" runat="server"></span> <span id="Span3" runat="server"></span></div>
<div>结余：<span id="bMonth" runat="server"></span></div>
<h4>全部</h4>
<div>收入：<span id="sSpant" runat="server"></span> <span id="Span4" runat="server"></span></div>
<div>支出：<span id="zSpant" runat="server"></span> <span id="Span5" runat="server"></span></div>
<div>结余：<span id="wSpant" runat="server"></span></div>
</form>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
