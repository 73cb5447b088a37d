<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>离开本站</title></head>
<body>
<p>您将访问站外网址：<a href="<%= HttpUtility.HtmlAttributeEncode(Request.QueryString["url"]) %>"><%= HttpUtility.HtmlEncode(Request.QueryString["url"]) %></a></p>
</body>
</html>
