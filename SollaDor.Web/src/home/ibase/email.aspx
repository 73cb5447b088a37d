<%@ Page Language="C#" Inherits="SollaDor.Web.home.ibase.email" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>邮件通知</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
<script type="text/javascript">
function save() {
    var ids = '', vals = '';
    for (var i = 0; i < 20; i++) { ids += (i + 1) + '|'; vals += ($('radYes' + i).checked ? 1 : 0) + '|'; }
    ajaxPost('email.aspx', 'Type=Save&ItemId=' + ids + '&Announce=' + vals, function (t) { $('result').innerHTML = t.substring(0, 10); });
    return false;
}
</script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">邮件通知</h2>
<div><a href="network.aspx">我的网络</a> | <a href="msn.aspx">联系方式</a> | <a href="email.aspx">邮件通知</a> | <a href="../privacy/index.aspx">隐私设置</a></div>
<form id="form1" runat="server" onsubmit="return save();">
<input type="hidden" id="txtYear" runat="server" /><input type="hidden" id="txtDay" runat="server" />
<div>信件：<label><input type="radio" id="radYes0" name="item0" runat="server" />通知我</label> <label><input type="radio" id="radNo0" name="item0" runat="server" />不通知</label></div>
<div>好友请求：<label><input type="radio" id="radYes1" name="item1" runat="server" />通知我</label> <label><input type="radio" id="radNo1" name="item1" runat="server" />不通知</label></div>
<div>留言：<label><input type="radio" id="radYes2" name="item2" runat="server" />通知我</label> <label><input type="radio" id="radNo2" name="item2" runat="server" />不通知</label></div>
<div>打招呼：<label><input type="radio" id="radYes3" name="item3" runat="server" />通知我</label> <label><input type="radio" id="radNo3" name="item3" runat="server" />不通知</label></div>
<div>通知5：<label><input type="radio" id="radYes4" name="item4" runat="server" />通知我</label> <label><input type="radio" id="radNo4" name="item4" runat="server" />不通知</label></div>
<div>好友接受邀请：<label><input type="radio" id="radYes5" name="item5" runat="server" />通知我</label> <label><input type="radio" id="radNo5" name="item5" runat="server" />不通知</label></div>
<div>照片圈人：<label><input type="radio" id="radYes6" name="item6" runat="server" />通知我</label> <label><input type="radio" id="radNo6" name="item6" runat="server" />不通知</label></div>
<div>照片评论：<label><input type="radio" id="radYes7" name="item7" runat="server" />通知我</label> <label><input type="radio" id="radNo7" name="item7" runat="server" />不通知</label></div>
<div>通知9：<label><input type="radio" id="radYes8" name="item8" runat="server" />通知我</label> <label><input type="radio" id="radNo8" name="item8" runat="server" />不通知</label></div>
<div>照片评论回复：<label><input type="radio" id="radYes9" name="item9" runat="server" />通知我</label> <label><input type="radio" id="radNo9" name="item9" runat="server" />不通知</label></div>
<div>群组邀请：<label><input type="radio" id="radYes10" name="item10" runat="server" />通知我</label> <label><input type="radio" id="radNo10" name="item10" runat="server" />不通知</label></div>
<div>设为群组管理员：<label><input type="radio" id="radYes11" name="item11" runat="server" />通知我</label> <label><input type="radio" id="radNo11" name="item11" runat="server" />不通知</label></div>
<div>通知13：<label><input type="radio" id="radYes12" name="item12" runat="server" />通知我</label> <label><input type="radio" id="radNo12" name="item12" runat="server" />不通知</label></div>
<div>群组主题新回复：<label><input type="radio" id="radYes13" name="item13" runat="server" />通知我</label> <label><input type="radio" id="radNo13" name="item13" runat="server" />不通知</label></div>
<div>日志评论：<label><input type="radio" id="radYes14" name="item14" runat="server" />通知我</label> <label><input type="radio" id="radNo14" name="item14" runat="server" />不通知</label></div>
<div>通知16：<label><input type="radio" id="radYes15" name="item15" runat="server" />通知我</label> <label><input type="radio" id="radNo15" name="item15" runat="server" />不通知</label></div>
<div>通知17：<label><input type="radio" id="radYes16" name="item16" runat="server" />通知我</label> <label><input type="radio" id="radNo16" name="item16" runat="server" />不通知</label></div>
<div>通知18：<label><input type="radio" id="radYes17" name="item17" runat="server" />通知我</label> <label><input type="radio" id="radNo17" name="item17" runat="server" />不通知</label></div>
<div>通知19：<label><input type="radio" id="radYes18" name="item18" runat="server" />通知我</label> <label><input type="radio" id="radNo18" name="item18" runat="server" />不通知</label></div>
<div>通知20：<label><input type="radio" id="radYes19" name="item19" runat="server" />通知我</label> <label><input type="radio" id="radNo19" name="item19" runat="server" />不通知</label></div>
<div><input type="submit" value="保存" /> <span id="result"></span></div>
</form>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
