<%@ Page Language="C#" Inherits="SollaDor.Web.inc.RightPage" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title></title>
</head>
<body>
<h2 id="ptitle" runat="server"></h2>
<asp:Literal ID="LtrMsg" runat="server" />
</body>
</html>
