<%@ Page Language="C#" Inherits="SollaDor.Web.InviteReg" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>接受邀请</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<h2 id="ptitle" runat="server">接受邀请</h2>
<div id="inviter"><% foreach (var f in frnd) { %><a href="<%= rooDir %>/user/index.aspx?r=<%= f.Key %>"><%= HttpUtility.HtmlEncode(f.Value) %></a> <% } %>邀请你加入。</div>
<div id="postscript"><%# HttpUtility.HtmlEncode(info.Postscript) %></div>
<form id="regform" method="post" action="InviteReg.aspx">
<input type="hidden" name="Register" value="Submit" />
<input type="hidden" name="mode" value="<%# invitemode %>" />
<input type="hidden" name="r" value="<%# HttpUtility.HtmlAttributeEncode(code) %>" />
<input type="hidden" id="TxtEmails" runat="server" value='<%# info.Invitee %>' />
<div>电子邮件<%# isRegMobile %>：<input type="text" id="TxtEmail" runat="server" value='<%# info.Invitee %>' /></div>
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
<%= GetHtmlFoot() %>
</body>
</html>
