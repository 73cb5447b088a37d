<%@ Page Language="C#" Inherits="SollaDor.Web.home.space.template" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>空间模板</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">空间模板</h2>
<div id="Div_Error" runat="server" style="display:none"></div><div id="Div_Succ" runat="server" style="display:none"></div>
<asp:Repeater ID="RptData" runat="server">
<ItemTemplate>
<div><img src="<%# GetReview(Eval("TPicture")) %>" alt="" style="width:120px;" /><br />
<%# HttpUtility.HtmlEncode(Eval("TName")) %> 积分：<%# Eval("IPoint") %> <%= SollaDor.Config.UiConfig.gName %>：<%# Eval("GPoint") %>
<%# GetTPATH(Eval("ID"), Eval("TPath"), Eval("IPoint"), Eval("GPoint")) %></div>
</ItemTemplate>
</asp:Repeater>
<div id="DivPage" runat="server"></div>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
