<%@ Page Language="C#" Inherits="SollaDor.Web.inc.Ajax.bill.family" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>家庭成员</title>
<script type="text/javascript">
function billFamily(a) { var x = new XMLHttpRequest(); x.open('GET', '<%= root %>/Inc/Ajax/bill/family.ashx?a=' + a + '&cna=' + encodeURIComponent(document.getElementById('cna').value) + '&fid=' + document.getElementById('float_bill_familyID').value, false); x.send(); alert(x.responseText); location.reload(); }
</script>
</head>
<body>
<form id="form1" runat="server">
<div>成员：<asp:DropDownList ID="float_bill_familyID" runat="server" /></div>
<div>名称：<input type="text" id="cna" maxlength="30" /> <input type="button" value="添加成员" onclick="billFamily('add')" /> <input type="button" value="修改所选成员" onclick="billFamily('edit')" /></div>
<div><a href="<%= root %>/Inc/Ajax/bill/familylist.aspx">删除成员</a> <a href="<%= root %>/home/bill/create.aspx">记账</a></div>
</form>
</body>
</html>
