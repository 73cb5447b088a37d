<%@ Page Language="C#" Inherits="SollaDor.Web.home.space.edit_edu" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>教育背景</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
<script type="text/javascript">
var schools = [<% SollaDor.Home.Space sp = new SollaDor.Home.Space(); foreach (System.Data.DataRow p in sp.getConstellation(1).Rows) for (int d = 1; d <= 5; d++) foreach (System.Data.DataRow s in sp.getShool(Convert.ToInt32(p["ID"]), d).Rows) { %>[<%= s["ID"] %>, '<%= HttpUtility.JavaScriptStringEncode(s["SchoolName"].ToString()) %>', <%= d %>],<% } %>];
var del = '';
function fillSchools(n) {
    var sel = $('school_' + n), d = $('SelType_' + n).value;
    sel.options.length = 0; sel.options.add(new Option('--选择学校--', '0'));
    for (var i = 0; i < schools.length; i++) if (schools[i][2] == d) sel.options.add(new Option(schools[i][1], schools[i][0]));
}
function pickSchool(n) {
    var sel = $('school_' + n);
    $('txtShoolID_' + n).value = sel.value; $('txtSchoolName_' + n).value = sel.options[sel.selectedIndex].text;
    ajaxPost('edit_edu.aspx', 'Type=Shool&ShoolID=' + sel.value, function (t) { fillSelect($('selAcademy_' + n), t); });
}
function delRow(n) {
    if ($('txtID_' + n).value != '0' && $('txtID_' + n).value != '') del += $('txtID_' + n).value + '|';
    $('txtID_' + n).value = '0'; $('txtShoolID_' + n).value = '0'; $('txtSchoolName_' + n).value = '';
    return false;
}
function save() {
    var deg = '', sch = '', aca = '', yr = '', id = '', c = 0;
    for (var n = 0; n < 8; n++) {
        if ($('txtShoolID_' + n).value == '' || $('txtShoolID_' + n).value == '0') continue;
        deg += $('SelType_' + n).value + '|'; sch += $('txtShoolID_' + n).value + '|'; aca += ($('selAcademy_' + n).value || '0') + '|';
        yr += $('selYear_' + n).value + '|'; id += ($('txtID_' + n).value || '0') + '|'; c++;
    }
    ajaxPost('edit_edu.aspx', 'Type=Edit&DegreeID=' + deg + '&SchoolID=' + sch + '&AcademyID=' + aca + '&MatriculationYear=' + yr + '&ID=' + id + '&DelID=' + del + '&count=' + c,
        function (t) { $('result').innerHTML = t.substring(0, 20); location.reload(); });
    return false;
}
</script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">教育背景</h2>
<%= GetTiShiDivStr %>
<div><a href="edit.aspx">基本资料</a> | <a href="edit_edu.aspx">教育背景</a> | <a href="edit_work.aspx">工作经历</a> | <a href="edit_like.aspx">兴趣爱好</a> | <a href="userheadphoto.aspx">头像</a></div>
<form id="form1" runat="server" onsubmit="return save();">
<input type="hidden" id="txtYear" runat="server" /><input type="hidden" id="txtDay" runat="server" /><input type="hidden" id="txtCount" runat="server" />
<input type="hidden" id="txtRes" runat="server" /><input type="hidden" id="txtDree" runat="server" /><input type="hidden" id="txtDelID" runat="server" />
<div><input type="hidden" id="txtID_0" runat="server" value="0" /><input type="hidden" id="txtShoolID_0" runat="server" value="0" />
<select id="SelType_0" runat="server" onchange="fillSchools(0)"><option value="1">初中</option><option value="2">高中</option><option value="3">大学</option><option value="4">研究生</option><option value="5">博士</option></select>
<input type="text" id="txtSchoolName_0" runat="server" readonly="readonly" /> <select id="school_0" onchange="pickSchool(0)"></select>
院系：<select id="selAcademy_0" runat="server"></select> 入学年份：<select id="selYear_0" runat="server"></select> <a href="#" onclick="return delRow(0)">删除</a></div>
<div><input type="hidden" id="txtID_1" runat="server" value="0" /><input type="hidden" id="txtShoolID_1" runat="server" value="0" />
<select id="SelType_1" runat="server" onchange="fillSchools(1)"><option value="1">初中</option><option value="2">高中</option><option value="3">大学</option><option value="4">研究生</option><option value="5">博士</option></select>
<input type="text" id="txtSchoolName_1" runat="server" readonly="readonly" /> <select id="school_1" onchange="pickSchool(1)"></select>
院系：<select id="selAcademy_1" runat="server"></select> 入学年份：<select id="selYear_1" runat="server"></select> <a href="#" onclick="return delRow(1)">删除</a></div>
<div><input type="hidden" id="txtID_2" runat="server" value="0" /><input type="hidden" id="txtShoolID_2" runat="server" value="0" />
<select id="SelType_2" runat="server" onchange="fillSchools(2)"><option value="1">初中</option><option value="2">高中</option><option value="3">大学</option><option value="4">研究生</option><option value="5">博士</option></select>
<input type="text" id="txtSchoolName_2" runat="server" readonly="readonly" /> <select id="school_2" onchange="pickSchool(2)"></select>
院系：<select id="selAcademy_2" runat="server"></select> 入学年份：<select id="selYear_2" runat="server"></select> <a href="#" onclick="return delRow(2)">删除</a></div>
<div><input type="hidden" id="txtID_3" runat="server" value="0" /><input type="hidden" id="txtShoolID_3" runat="server" value="0" />
<select id="SelType_3" runat="server" onchange="fillSchools(3)"><option value="1">初中</option><option value="2">高中</option><option value="3">大学</option><option value="4">研究生</option><option value="5">博士</option></select>
<input type="text" id="txtSchoolName_3" runat="server" readonly="readonly" /> <select id="school_3" onchange="pickSchool(3)"></select>
院系：<select id="selAcademy_3" runat="server"></select> 入学年份：<select id="selYear_3" runat="server"></select> <a href="#" onclick="return delRow(3)">删除</a></div>
<div><input type="hidden" id="txtID_4" runat="server" value="0" /><input type="hidden" id="txtShoolID_4" runat="server" value="0" />
<select id="SelType_4" runat="server" onchange="fillSchools(4)"><option value="1">初中</option><option value="2">高中</option><option value="3">大学</option><option value="4">研究生</option><option value="5">博士</option></select>
<input type="text" id="txtSchoolName_4" runat="server" readonly="readonly" /> <select id="school_4" onchange="pickSchool(4)"></select>
院系：<select id="selAcademy_4" runat="server"></select> 入学年份：<select id="selYear_4" runat="server"></select> <a href="#" onclick="return delRow(4)">删除</a></div>
<div><input type="hidden" id="txtID_5" runat="server" value="0" /><input type="hidden" id="txtShoolID_5" runat="server" value="0" />
<select id="SelType_5" runat="server" onchange="fillSchools(5)"><option value="1">初中</option><option value="2">高中</option><option value="3">大学</option><option value="4">研究生</option><option value="5">博士</option></select>
<input type="text" id="txtSchoolName_5" runat="server" readonly="readonly" /> <select id="school_5" onchange="pickSchool(5)"></select>
院系：<select id="selAcademy_5" runat="server"></select> 入学年份：<select id="selYear_5" runat="server"></select> <a href="#" onclick="return delRow(5)">删除</a></div>
<div><input type="hidden" id="txtID_6" runat="server" value="0" /><input type="hidden" id="txtShoolID_6" runat="server" value="0" />
<select id="SelType_6" runat="server" onchange="fillSchools(6)"><option value="1">初中</option><option value="2">高中</option><option value="3">大学</option><option value="4">研究生</option><option value="5">博士</option></select>
<input type="text" id="txtSchoolName_6" runat="server" readonly="readonly" /> <select id="school_6" onchange="pickSchool(6)"></select>
院系：<select id="selAcademy_6" runat="server"></select> 入学年份：<select id="selYear_6" runat="server"></select> <a href="#" onclick="return delRow(6)">删除</a></div>
<div><input type="hidden" id="txtID_7" runat="server" value="0" /><input type="hidden" id="txtShoolID_7" runat="server" value="0" />
<select id="SelType_7" runat="server" onchange="fillSchools(7)"><option value="1">初中</option><option value="2">高中</option><option value="3">大学</option><option value="4">研究生</option><option value="5">博士</option></select>
<input type="text" id="txtSchoolName_7" runat="server" readonly="readonly" /> <select id="school_7" onchange="pickSchool(7)"></select>
院系：<select id="selAcademy_7" runat="server"></select> 入学年份：<select id="selYear_7" runat="server"></select> <a href="#" onclick="return delRow(7)">删除</a></div>
<div><input type="submit" value="保存" /> <span id="result"></span></div>
</form>
<script type="text/javascript">for (var n = 0; n < 8; n++) fillSchools(n);</script>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
