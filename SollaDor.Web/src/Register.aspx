<%@ Page Language="C#" Inherits="SollaDor.Web.Register" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>注册</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<h2 id="ptitle" runat="server">注册</h2>
<% if (succeed == 1) { %>
<div id="succeed">注册成功！<% if (SollaDor.Common.Public.GetXMLValue("RegVer") == "1") { %>我们给 <strong><%= HttpUtility.HtmlEncode(email) %></strong> 发送了一封验证邮件，请点击邮件里的链接完成注册。没有收到？<a href="EmailActive.aspx?email=<%= HttpUtility.UrlEncode(email) %>">重新发送验证邮件</a><% } else { %><a href="<%= rooDir %>/">现在登录</a><% } %></div>
<% } else { %>
<form id="regform" method="post" action="Register.aspx">
<input type="hidden" name="Register" value="Submit" />
<div>电子邮件<%= isRegMobile %>：<input type="text" name="TxtEmail" /></div>
<div>姓名：<input type="text" name="TxtName" /></div>
<div>密码：<input type="password" name="TxtPassword" /></div>
<div>性别：<select name="Slctgender"><option value="1">男</option><option value="0">女</option></select></div>
<div>地区：<select name="SlctProvince" onchange="setCity(this.value)"><option value="">请选择</option><%# province %></select>
<select name="SlctCity" id="SlctCity"></select></div>
<div><input type="submit" value="注册" /></div>
</form>
<script type="text/javascript">
var cityarray = [<%# cityarray %>];
function setCity(p) {
    var s = $('SlctCity');
    s.options.length = 0;
    for (var i = 0; i < cityarray.length; i++)
        if (cityarray[i][0] == p) s.options.add(new Option(cityarray[i][2], cityarray[i][1]));
}
</script>
<% } %>
<%= GetHtmlFoot() %>
</body>
</html>
