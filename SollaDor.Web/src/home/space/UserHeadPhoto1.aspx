<%@ Page Language="C#" Inherits="SollaDor.Web.home.space.UserHeadPhoto1" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>裁剪头像</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
<script type="text/javascript">
function cut() { $('form1').action = 'UserHeadPhoto1.aspx?x=' + $('x').value + '&y=' + $('y').value + '&w=' + $('w').value; return true; }
</script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2>裁剪头像</h2>
<div>小头像预览：</div>
<div id="yulan1" runat="server"></div>
<div><img id="controlImg" runat="server" alt="" /></div>
<form id="form1" runat="server" onsubmit="return cut();">
<div>左 x：<input type="text" id="x" value="0" /> 上 y：<input type="text" id="y" value="0" /> 边长 w：<input type="text" id="w" value="150" /></div>
<div><input type="submit" value="保存头像" /></div>
</form>
<div><a href="userheadphoto.aspx">重新上传</a></div>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
