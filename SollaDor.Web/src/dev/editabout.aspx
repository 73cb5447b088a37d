<%@ Page Language="C#" Inherits="SollaDor.Web.dev.editabout" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>编辑应用</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2>编辑应用</h2>
<div id="msg"><%= msg %></div>
<form id="form1" runat="server">
<div>应用名称：<input type="text" name="AppName" value="<%= HttpUtility.HtmlAttributeEncode(info.AppName) %>" /></div>
<div>简介：<input type="text" name="Description" value="<%= HttpUtility.HtmlAttributeEncode(info.Description) %>" /></div>
<div>地址：<input type="text" name="Url" value="<%= HttpUtility.HtmlAttributeEncode(info.Url) %>" /></div>
<div>分类：<select name="Type"><% foreach (var kv in SollaDor.Config.UserApiConfig.AppType) { %><option value="<%= kv.Key %>"<%= kv.Key == info.Type ? " selected=\"selected\"" : "" %>><%= kv.Value %></option><% } %></select></div>
<div>手机：<input type="text" name="Mobile" value="<%= HttpUtility.HtmlAttributeEncode(info.Mobile) %>" /></div>
<div>电话：<input type="text" name="Tel" value="<%= HttpUtility.HtmlAttributeEncode(info.Tel) %>" /></div>
<div>Email：<input type="text" name="Email" value="<%= HttpUtility.HtmlAttributeEncode(info.Email) %>" /></div>
<div><input type="submit" name="save" value="保存" /> <input type="submit" name="toadmin" value="提交审核" /><%= info.ToAdmin == 1 ? " 已提交" : "" %></div>
</form>
<div><a href="index.aspx">返回我的应用</a></div>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
