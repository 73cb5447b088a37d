<%@ Page Language="C#" Inherits="SollaDor.Web.system.app.appmore" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>应用详情</title>
</head>
<body>
<ul><%= GetSystemMenu(sort) %></ul>
<h2 id="ptitle" runat="server">应用详情</h2>
<div><a href="index.aspx">应用</a> | <a href="devrequest.aspx">开发者申请</a></div>
<ul><asp:Repeater ID="apptypelist" runat="server"><ItemTemplate><li class="<%# Eval("typeclass") %>"><a href="index.aspx?c=<%# Eval("type") %>"><%# Eval("typestr") %></a></li></ItemTemplate></asp:Repeater></ul>
<div id="giftClass" runat="server"></div>
<table>
<tr><th>ID</th><td><%# theappinfo.AppID %></td></tr>
<tr><th>名称</th><td><%# HttpUtility.HtmlEncode(theappinfo.AppName) %></td></tr>
<tr><th>说明</th><td><%# HttpUtility.HtmlEncode(theappinfo.Description) %></td></tr>
<tr><th>类型</th><td><%# HttpUtility.HtmlEncode(theappinfo.TypeStr) %></td></tr>
<tr><th>地址</th><td><%# HttpUtility.HtmlEncode(theappinfo.Url) %></td></tr>
<tr><th>开发者</th><td><%# theappinfo.UserID %> <%# HttpUtility.HtmlEncode(theappinfo.Email) %> <%# HttpUtility.HtmlEncode(theappinfo.Tel) %> <%# HttpUtility.HtmlEncode(theappinfo.Mobile) %></td></tr>
<tr><th>创建时间</th><td><%# theappinfo.CreationTime %></td></tr>
<tr><th>状态</th><td><%# theappinfo.IsLock == (int)SollaDor.Model.EnumIsLock.Lock ? "锁定" : "正常" %> <%# theappinfo.ToAdmin == 1 ? "已提交" : "未提交" %></td></tr>
</table>
</body>
</html>
