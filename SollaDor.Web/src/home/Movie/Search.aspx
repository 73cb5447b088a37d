<%@ Page Language="C#" Inherits="SollaDor.Web.home.movie.Search" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>搜索电影</title>
</head>
<body>
<form id="form1" runat="server">
<div><a href="index.aspx?r=all">所有电影</a></div>
</form>
</body>
</html>
