<%@ Page Language="C#" Inherits="SollaDor.Web.inc.Ajax.bill.familylist" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>家庭成员</title>
</head>
<body>
<form id="form1" runat="server">
<h2 id="ptitle" runat="server">家庭成员</h2>
<div id="classList" runat="server"></div>
<div><a href="family.ashx">添加成员</a></div>
</form>
</body>
</html>
