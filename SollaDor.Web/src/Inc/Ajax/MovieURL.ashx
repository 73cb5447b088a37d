<%@ Page Language="C#" Inherits="SollaDor.Web.inc.Ajax.MovieURL" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>提交播放地址</title>
</head>
<body>
<form id="form1" runat="server">
<div>名称：<asp:TextBox ID="MovieNameTXT" runat="server" MaxLength="50" /></div>
<div>地址：<asp:TextBox ID="MovieURLTXT" runat="server" MaxLength="300" /></div>
<input type="button" value="提交" onclick="location.href='MovieURL.ashx?Action=add&MovieID=<%= HttpUtility.UrlEncode(Request.QueryString["MovieID"]) %>&mName='+encodeURIComponent(document.getElementById('MovieNameTXT').value)+'&mURL='+encodeURIComponent(document.getElementById('MovieURLTXT').value);" />
</form>
</body>
</html>
