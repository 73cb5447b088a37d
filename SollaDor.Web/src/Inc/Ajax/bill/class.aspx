<%@ Page Language="C#" Inherits="SollaDor.Web.inc.Ajax.bill._class" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>账本类别</title>
<script type="text/javascript">
function billClass(a) { var x = new XMLHttpRequest(); x.open('GET', '<%= root %>/Inc/Ajax/bill/class.aspx?a=' + a + '&cna=' + encodeURIComponent(document.getElementById('cna').value) + '&classid=' + document.getElementById('float_bill_classID').value, false); x.send(); alert(x.responseText); location.reload(); }
</script>
</head>
<body>
<form id="form1" runat="server">
<div>类别：<asp:DropDownList ID="float_bill_classID" runat="server" /></div>
<div>名称：<input type="text" id="cna" maxlength="30" /> <input type="button" value="添加类别" onclick="billClass('add')" /> <input type="button" value="修改所选类别" onclick="billClass('edit')" /></div>
<div><a href="<%= root %>/home/bill/create.aspx">记账</a></div>
</form>
</body>
</html>
