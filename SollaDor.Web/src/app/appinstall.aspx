<%@ Page Language="C#" Inherits="SollaDor.Web.app.appinstall" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>添加应用</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">添加应用</h2>
<div id="appinfo">
<img src="<%# GetAppIcon(theappinfo.BigIcon) %>" alt="" />
<h3><%# HttpUtility.HtmlEncode(theappinfo.AppName) %></h3>
<p><%# HttpUtility.HtmlEncode(theappinfo.Description) %></p>
<p>分类：<%# theappinfo.TypeStr %> 使用人数：<%# theappinfo.Hot %></p>
<input type="button" value="添加此应用" onclick="ajaxPost('ajax/ajax.aspx', 'action=AddApp&amp;param=<%# theappinfo.AppID %>', function () { location.href = 'frame/?id=<%# theappinfo.AppID %>'; })" />
</div>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
