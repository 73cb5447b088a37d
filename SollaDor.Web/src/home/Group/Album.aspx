<%@ Page Language="C#" Inherits="SollaDor.Web.home.Group.Album" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>群组相册</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<h2 id="ptitle" runat="server">群组相册</h2>
<div><span id="Span_GroupName" runat="server"></span> <a id="A_Return" runat="server">返回群组</a> <a id="A_newAlbum" runat="server">创建相册</a></div>
<div id="div_Suc" runat="server"></div><div id="div_Error" runat="server"></div>
<div>共 <span id="P_Count" runat="server"></span> 个相册</div>
<asp:Repeater ID="DataList1" runat="server"><ItemTemplate><%# Eval("d") %></ItemTemplate></asp:Repeater>
<div id="DivPage" runat="server"></div>
<%= GetHtmlFoot() %>
</body>
</html>
