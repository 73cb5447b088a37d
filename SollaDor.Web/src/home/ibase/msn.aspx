<%@ Page Language="C#" Inherits="SollaDor.Web.home.ibase.msn" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>联系方式</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
<script type="text/javascript">
function save(type, id) {
    ajaxPost('msn.aspx', 'Type=' + type + '&Value=' + encodeURIComponent($(id).value), function (t) {
        $('result').innerHTML = { '1': '保存成功', '2': '该MSN已被其他会员使用', '3': '该Gtalk已被其他会员使用' }[t.charAt(0)] || '保存失败';
    });
    return false;
}
function saveMobile() {
    ajaxPost(RootDir + '/Inc/Ajax/ibase/seting.ashx?Type=Mobile&Value=' + encodeURIComponent($('txtMobile').value), '', function (t) { $('result').innerHTML = t.substring(0, 30); });
    return false;
}
</script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">联系方式</h2>
<div><a href="network.aspx">我的网络</a> | <a href="msn.aspx">联系方式</a> | <a href="email.aspx">邮件通知</a> | <a href="../privacy/index.aspx">隐私设置</a></div>
<form id="form1" runat="server" onsubmit="return false;">
<input type="hidden" id="txtYear" runat="server" /><input type="hidden" id="txtDay" runat="server" />
<div>MSN：<input type="text" id="txtMSN" runat="server" /> <input type="button" value="保存" onclick="save('MSN', 'txtMSN')" /></div>
<div>Gtalk：<input type="text" id="txtGtalk" runat="server" /> <input type="button" value="保存" onclick="save('Gtalk', 'txtGtalk')" /></div>
<div>手机：<input type="text" id="txtMobile" /> <input type="button" value="保存" onclick="saveMobile()" /></div>
<div id="result"></div>
</form>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
