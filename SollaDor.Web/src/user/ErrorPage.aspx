<%@ Page Language="C#" Inherits="SollaDor.Web.user.ErrorPage" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>出错了</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<h2 id="ptitle" runat="server">出错了</h2>
<div id="errmsg"><asp:Literal ID="LtrMsg" runat="server" /></div>
<%= GetHtmlFoot() %>
</body>
</html>
