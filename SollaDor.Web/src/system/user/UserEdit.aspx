<%@ Page Language="C#" Inherits="SollaDor.Web.system.user.UserEdit" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>会员帐号</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
<script type="text/javascript">
function loadCity() { ajaxPost('UserEdit.aspx', 'Type=City&id=' + $('DrpProvince').value, function (t) { fillSelect($('DrpCity'), t); }); }
</script>
</head>
<body>
<ul><%= GetSystemMenu(sort) %></ul>
<h2 id="ptitle" runat="server">会员帐号</h2>
<div id="DivErr" runat="server"></div>
<form id="form1" runat="server">
<input type="hidden" id="txtUserID" runat="server" /><input type="hidden" id="Portrait" runat="server" /><input type="hidden" id="txthidPwd" runat="server" />
<div>会员名 <asp:TextBox ID="txtName" runat="server" /><asp:RequiredFieldValidator ID="RequireName" runat="server" ControlToValidate="txtName" ErrorMessage="请输入会员名" /></div>
<div>邮箱 <asp:TextBox ID="txtEmail" runat="server" /><asp:RequiredFieldValidator ID="RequiredEmail" runat="server" ControlToValidate="txtEmail" ErrorMessage="请输入邮箱" /></div>
<div>密码 <asp:TextBox ID="txtPwd" runat="server" TextMode="Password" /> (不改请留空)</div>
<div>地区 <select id="DrpProvince" runat="server" onchange="loadCity()"></select> <select id="DrpCity" runat="server"></select></div>
<div>状态 <asp:RadioButtonList ID="radState" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
<asp:ListItem Value="0">未激活</asp:ListItem><asp:ListItem Value="1">锁定</asp:ListItem><asp:ListItem Value="2">待审核</asp:ListItem><asp:ListItem Value="5">正常</asp:ListItem>
</asp:RadioButtonList></div>
<div>积分 <asp:TextBox ID="integral" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="integral" ErrorMessage="请输入积分" /></div>
<div>金币 <asp:TextBox ID="inteyb" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="inteyb" ErrorMessage="请输入金币" /></div>
<div>人气 <asp:TextBox ID="Click" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="Click" ErrorMessage="请输入人气" /></div>
<div>登录次数 <span id="spanLoginNumber" runat="server"></span> 最后登录 <span id="spanLastLoginTime" runat="server"></span> <span id="spanLastLoginIP" runat="server"></span></div>
<div>注册时间 <span id="spanRegTime" runat="server"></span> <span id="spanRegIP" runat="server"></span> 邀请人 <span id="InviterID" runat="server"></span></div>
<asp:Button ID="Button1" runat="server" Text="保存" OnClick="Button1_Click" />
</form>
</body>
</html>
