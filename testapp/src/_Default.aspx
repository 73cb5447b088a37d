<%@ Page Language="C#" Inherits="testapp._Default" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>测试应用</title>
</head>
<body>
<form id="form1" runat="server">
</form>
</body>
</html>
