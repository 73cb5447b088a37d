<%@ Page Language="C#" Inherits="SollaDor.Web.system.sys.areaadd" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>添加地区</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
<script type="text/javascript">
function loadCity() { ajaxPost('areaadd.aspx', 'Type=City&id=' + $('selArea0').value, function (t) { fillSelect($('selArea1'), t); }); }
function addArea() { location.href = 'areaadd.aspx?Type=Add&ParentID=' + ($('top').checked ? 0 : $('selArea0').value) + '&name=' + encodeURIComponent($('txtAreaName').value); return false; }
</script>
</head>
<body>
<ul><%= GetSystemMenu(sort) %></ul>
<h2 id="ptitle" runat="server">添加地区</h2>
<div><a href="Area.aspx">地区列表</a></div>
<form id="form1" runat="server" onsubmit="return addArea();">
<input type="hidden" id="txtID" runat="server" />
<div>上级地区 <select id="selArea0" runat="server" onchange="loadCity()"></select> <label><input type="checkbox" id="top" />作为省级地区</label></div>
<div>已有城市 <select id="selArea1" runat="server"></select></div>
<div>名称 <input type="text" id="txtAreaName" runat="server" /> <input type="submit" value="添加" /></div>
</form>
</body>
</html>
