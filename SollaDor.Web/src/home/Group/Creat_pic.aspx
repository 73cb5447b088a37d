<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>群组</title></head>
<body>
<% if (Request.Cookies["AddGroupIsScu"] != null) { %><p>群组创建成功！</p><% } %>
<% if (Request.Cookies["EditGroupIsScu"] != null) { %><p>群组设置已保存。</p><% } %>
<a href="group.aspx?GroupID=<%= Convert.ToInt32(Request.QueryString["GroupID"]) %>">进入群组</a>
</body>
</html>
