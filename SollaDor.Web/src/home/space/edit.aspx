<%@ Page Language="C#" Inherits="SollaDor.Web.home.space.edit" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>基本资料</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
<script type="text/javascript">
function loadCity() { ajaxPost('edit.aspx', 'Type=City&id=' + $('homeprovince').value, function (t) { fillSelect($('SelCity'), t); }); }
function save() {
    var m = document.getElementsByName('Marriage'), mv = 0;
    for (var i = 0; i < m.length; i++) if (m[i].checked) mv = m[i].value;
    ajaxPost('edit.aspx', 'Type=Edit&sex=' + $('gender').value + '&birth=' + encodeURIComponent($('birth').value) + '&birthPrivacy=' + $('birthPrivacy').value
        + '&zodiac=' + $('zodiac').value + '&homeprovince=' + $('homeprovince').value + '&SelCity=' + $('SelCity').value + '&vocation=' + $('vocation').value + '&Marriage=' + mv,
        function (t) {
            var msg = { '1': '保存成功', '2': '保存成功，请上传头像', '3': '生日格式不正确', '4': '年龄不能小于10岁' }[t.charAt(0)];
            $('result').innerHTML = msg || '保存失败';
            if (t.charAt(0) == '2') location.href = RootDir + '/home/space/userheadphoto.aspx';
        });
    return false;
}
</script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">基本资料</h2>
<%= GetTiShiDivStr %>
<div>
<a href="edit.aspx<%= param %>">基本资料</a> | <a href="edit_edu.aspx<%= param %>">教育背景</a> | <a href="edit_work.aspx<%= param %>">工作经历</a> | <a href="edit_like.aspx<%= param %>">兴趣爱好</a> | <a href="userheadphoto.aspx">头像</a>
</div>
<div id="GetState" runat="server"></div>
<form id="form1" runat="server" onsubmit="return save();">
<input type="hidden" id="txtYear" runat="server" /><input type="hidden" id="txtDay" runat="server" />
<div>性别：<select id="gender" runat="server"><option value="1">男</option><option value="0">女</option></select></div>
<div>生日：<input type="text" id="birth" runat="server" /> (yyyy-mm-dd)
<select id="birthPrivacy" runat="server"><option value="0">显示完整生日</option><option value="1">只显示月日</option><option value="2">只显示年份</option><option value="3">不显示</option></select></div>
<div>星座：<select id="zodiac" runat="server"></select></div>
<div>家乡：<select id="homeprovince" runat="server" onchange="loadCity()"></select><input type="hidden" id="hidProvince" runat="server" />
<select id="SelCity" runat="server"></select></div>
<div>行业：<select id="vocation" runat="server"></select></div>
<div>婚姻状况：
<label><input type="radio" name="Marriage" value="0" <%= isMarr == "0" || isMarr == "" ? "checked=\"checked\"" : "" %> />保密</label>
<label><input type="radio" name="Marriage" value="1" <%= isMarr == "1" ? "checked=\"checked\"" : "" %> />单身</label>
<label><input type="radio" name="Marriage" value="2" <%= isMarr == "2" ? "checked=\"checked\"" : "" %> />恋爱中</label>
<label><input type="radio" name="Marriage" value="3" <%= isMarr == "3" ? "checked=\"checked\"" : "" %> />已婚</label></div>
<div><input type="submit" value="保存" /> <span id="result"></span></div>
<% if (isFirst) { %><div><a href="<%= rooDir %>/home/space/userheadphoto.aspx">下一步：上传头像</a></div><% } %>
</form>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
