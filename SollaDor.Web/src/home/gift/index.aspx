<%@ Page Language="C#" Inherits="SollaDor.Web.home.gift.index" %>
<%@ Import Namespace="System.Data" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>送礼物</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
<script type="text/javascript">
function ShowGiftList(p, c, n) { location.search = '?r=' + document.getElementById('Hid_UserID').value + '&uName=' + encodeURIComponent(document.getElementById('giftUserID').value) + '&c=' + c + '&n=' + (n || ''); }
function sendGift() {
    var f = document.getElementById('form1'), g = f.gid.value, t = f.gtype.value;
    ajaxPost('<%= rooDir %>/Inc/Ajax/gift/save.aspx?rID=' + document.getElementById('Hid_UserID').value + '&gid=' + g + '&gtype=' + t + '&content=' + encodeURIComponent(document.getElementById('gContent').value), '', function (r) {
        var m = document.getElementById('giftmsg'); m.innerHTML = r == 'succ' ? '礼物已送出。' : r; m.style.display = '';
    });
}
</script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">送礼物</h2>
<form id="form1" runat="server">
<div>送给：<span id="span_Receiver" runat="server"><input type="text" id="giftUserID" runat="server" /></span>
<input type="hidden" id="Hid_UserID" runat="server" /></div>
<div id="giftClass" runat="server"></div>
<div>
<% int rc, pc; foreach (DataRow g in new SollaDor.Home.Gift().GiftListPage(UserID, Request.QueryString["c"], Request.QueryString["n"], 1, 100, out rc, out pc).Rows) { %>
<label><input type="radio" name="gid" value="<%= g["ID"] %>" /><img src="<%= rooDir %>/template/images/gift/<%= g["Picture"] %>" alt="" /><%= HttpUtility.HtmlEncode(g["GName"]) %> (积分：<%= g["point"] %>)</label>
<% } %>
</div>
<div><label><input type="radio" name="gtype" value="0" checked="checked" />公开</label>
<label><input type="radio" name="gtype" value="1" />悄悄</label>
<label><input type="radio" name="gtype" value="2" />匿名</label></div>
<div>附言：<asp:TextBox ID="gContent" runat="server" TextMode="MultiLine" Rows="3" Columns="40" /></div>
<div><input type="button" value="赠送" onclick="sendGift()" /></div>
<div id="giftmsg" style="display:none"></div>
</form>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
