<%@ Page Language="C#" Inherits="SollaDor.Web.system.user.UserBase" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>会员资料</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
<script type="text/javascript">
function loadCity() { ajaxPost('userBase.aspx', 'Type=City&r=' + $('txtUserID').value + '&id=' + $('homeprovince').value, function (t) { fillSelect($('SelCity'), t); }); }
</script>
</head>
<body>
<ul><%= GetSystemMenu(sort) %></ul>
<h2 id="ptitle" runat="server">会员资料</h2>
<div id="DivErr" runat="server"></div>
<form id="form1" runat="server">
<input type="hidden" id="txtUserID" runat="server" /><input type="hidden" id="Portrait" runat="server" /><input type="hidden" id="hidProvince" runat="server" />
<div>性别 <select id="gender" runat="server"><option value="1">男</option><option value="0">女</option></select></div>
<div>生日 <input type="text" id="txtBrith" runat="server" />
<select id="birthPrivacy" runat="server"><option value="0">显示完整生日</option><option value="1">只显示月日</option><option value="2">只显示年份</option><option value="3">不显示</option></select></div>
<div>星座 <select id="zodiac" runat="server"></select></div>
<div>行业 <select id="selVocation" runat="server"></select></div>
<div>家乡 <select id="homeprovince" runat="server" onchange="loadCity()"></select> <select id="SelCity" runat="server"></select></div>
<div>MSN <input type="text" id="txtMSN" runat="server" /> GTalk <input type="text" id="txtGTalk" runat="server" /> QQ <input type="text" id="txtQQ" runat="server" /> Skype <input type="text" id="txtSkype" runat="server" /></div>
<div>手机 <input type="text" id="txtMobile" runat="server" /> 电话 <input type="text" id="txtTel" runat="server" /></div>
<div>地址 <input type="text" id="txtAddress" runat="server" /> 主页 <input type="text" id="txtHttp" runat="server" /></div>
<asp:Button ID="Button1" runat="server" Text="保存" OnClick="Button1_Click" />
</form>
</body>
</html>
