<%@ Page Language="C#" Inherits="SollaDor.Web.user.Album.AlbumView" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>相册</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<h2 id="ptitle" runat="server">相册</h2>
<div id="imghead" runat="server"></div>
<h3 id="h2title" runat="server"></h3>
<div id="returnaction" runat="server"></div>
<div id="SuccessMSG" runat="server"></div>
<div id="toc" runat="server"></div>
<div id="awrap" runat="server"></div>
<div id="wrap" runat="server">
<div id="albumdesc"><%= HttpUtility.HtmlEncode(AbInf.Description) %></div>
<%= Quan %>
<asp:DataList ID="albumviewer" runat="server"><ItemTemplate><%# Eval("d1") %></ItemTemplate></asp:DataList>
<div id="DivPage" runat="server"></div>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
