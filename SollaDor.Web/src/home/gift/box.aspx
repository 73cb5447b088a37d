<%@ Page Language="C#" Inherits="SollaDor.Web.home.gift.box" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>礼物</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">礼物</h2>
<ul class="tabs">
<li id="mygift" runat="server"><a href="box.aspx?r=in">我收到的礼物</a></li>
<li id="sendgift" runat="server"><a href="box.aspx?r=out">我送出的礼物</a></li>
</ul>
<div id="isMyGift" runat="server"><a href="index.aspx">送礼物</a></div>
<div id="msg_succ" runat="server" class="msg-succ" visible="false">删除成功。</div>
<div id="msg_error" runat="server" class="msg-error" visible="false">删除失败。</div>
<p>共<asp:Literal ID="LtrCount" runat="server" />个礼物</p>
<asp:DataList ID="glistc" runat="server"><ItemTemplate><ul><%# Eval("d") %></ul></ItemTemplate></asp:DataList>
<div id="DivPage" runat="server"></div>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
