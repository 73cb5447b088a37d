<%@ Page Language="C#" Inherits="SollaDor.Web.home.ibase.network" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>我的网络</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
<script type="text/javascript">
function loadCity() { ajaxPost('network.aspx', 'Type=City&id=' + $('homeprovince').value, function (t) { fillSelect($('SelCity'), t); }); }
function save() {
    ajaxPost('network.aspx', 'Type=Edit&homeprovince=' + $('homeprovince').value + '&SelCity=' + $('SelCity').value, function (t) { $('result').innerHTML = t.substring(0, 10); });
    return false;
}
</script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">我的网络</h2>
<div><a href="network.aspx">我的网络</a> | <a href="msn.aspx">联系方式</a> | <a href="email.aspx">邮件通知</a> | <a href="../privacy/index.aspx">隐私设置</a></div>
<div id="div_Suc" runat="server"></div><div id="div_Error" runat="server"></div>
<form id="form1" runat="server" onsubmit="return save();">
<input type="hidden" id="txtYear" runat="server" /><input type="hidden" id="txtDay" runat="server" /><input type="hidden" id="hidProvince" runat="server" />
<div>所在地区：<select id="homeprovince" runat="server" onchange="loadCity()"></select> <select id="SelCity" runat="server"></select></div>
<div><input type="submit" value="保存" /> <span id="result"></span></div>
</form>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
