<%@ Page Language="C#" Inherits="SollaDor.Web.home.Album.quan" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title><%= HttpUtility.HtmlEncode(Title) %></title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<h2 id="ptitle" runat="server">圈人</h2>
<div><img src="<%= HeadImage %>" alt="" /> <%= HttpUtility.HtmlEncode(h2Title) %>（<%= QuangCount %>）</div>
<div><a href="<%= rooDir %>/user/?r=<%= visiteUserID %>"><%= HttpUtility.HtmlEncode(spaceTitle) %></a></div>
<div id="wrap" runat="server">
<div id="wrap_a" runat="server">
<asp:DataList ID="FriendLasso" runat="server"><ItemTemplate><%# Eval("d1") %></ItemTemplate></asp:DataList>
<div id="DivPage" runat="server"></div>
</div>
<div id="wrap_b" runat="server">
<h3 id="myh" runat="server">在自己的照片中被圈</h3>
<asp:DataList ID="selfTag" runat="server"><ItemTemplate><%# Eval("d1") %></ItemTemplate></asp:DataList>
<h3 id="otherh" runat="server">在别人的照片中被圈</h3>
<asp:DataList ID="otherTag" runat="server"><ItemTemplate><%# Eval("d1") %></ItemTemplate></asp:DataList>
</div>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
