<%@ Page Language="C#" Inherits="SollaDor.Web.system.user.adv" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>会员广告</title>
</head>
<body>
<ul><%= GetSystemMenu(sort) %></ul>
<h2 id="ptitle" runat="server">恢复会员关闭的广告</h2>
<div id="userName" runat="server"></div>
<div id="DivErr" runat="server"></div>
<form id="form1" runat="server"></form>
<form method="get" action="adv.aspx">
<input type="hidden" name="uID" value="<%= HttpUtility.HtmlAttributeEncode(Request.QueryString["uID"]) %>" />
<input type="hidden" name="uName" value="<%= HttpUtility.HtmlAttributeEncode(Request.QueryString["uName"]) %>" />
<select name="Type"><option value="del">个人广告</option><option value="comm">公共广告</option></select>
广告类型 <input type="text" name="l" /> <input type="submit" value="恢复" />
</form>
</body>
</html>
