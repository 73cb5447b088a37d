<%@ Page Language="C#" Inherits="SollaDor.UI.Page.UserPage" %>
<%@ Import Namespace="SollaDor.Home" %>
<%@ Import Namespace="SollaDor.Model" %>
<% int id; int.TryParse(Request.QueryString["r"], out id); VoteInfo v = new Vote().Info(id); %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>投票</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">投票</h2>
<h3><%= HttpUtility.HtmlEncode(v.Title) %></h3>
<p><%= HttpUtility.HtmlEncode(v.Intro) %></p>
<% string ajax = rooDir + "/Inc/Ajax/vote/vote.aspx?id=" + id; %>
<form id="voteform" onsubmit="ToVote(this); return false;">
<div id="voteopts">
<% foreach (VoteOptionInfo o in new VoteOption().OptionList(id)) { %>
<div><label><input type="<%= v.Mode == 1 ? "checkbox" : "radio" %>" name="option" value="<%= o.ID %>" /><%= HttpUtility.HtmlEncode(o.OptionName) %></label> (<%= o.Cnt %>)</div>
<% } %>
</div>
<div>评论：<input type="text" name="comm" /> <input type="submit" value="投票" /></div>
</form>
<script type="text/javascript">
// Sends the ticked option ids ("3,7") and the comment, shows the answer's text after "|" and the new counts.
function ToVote(f) {
    var ids = [], c = f.querySelectorAll('input[name=option]:checked'); for (var i = 0; i < c.length; i++) ids.push(c[i].value);
    ajaxPost('<%= ajax %>&t=tovote&option=' + ids.join(',') + '&comm=' + encodeURIComponent(f.comm.value), '', function (t) {
        $('votemsg').innerHTML = t.substr(t.indexOf('|') + 1); $('votemsg').style.display = '';
        ajaxPost(location.href, '', function (h) { var d = document.createElement('div'); d.innerHTML = h; $('voteopts').innerHTML = d.querySelector('#voteopts').innerHTML; });
    });
}
</script>
<div><a href="javascript:;" onclick="loadDiv('votemsg', '<%= ajax %>&amp;t=disvote')">不感兴趣</a><% if (v.UserID == UserID) { %> | <a href="javascript:;" onclick="Confirm(this, '确定删除投票吗？', '删除', function () { ajaxPost('<%= ajax %>&amp;t=delvote', '', function () { location.href = RootDir + '/home/'; }); })">删除投票</a><% } %></div>
<div id="votemsg" style="display:none"></div>
<div>我的评论：<span id="mycomm"></span> <input type="text" id="commtext" /> <input type="button" value="评论" onclick="loadDiv('mycomm', '<%= ajax %>&amp;t=savecomm&amp;comm=' + encodeURIComponent($('commtext').value))" /></div>
<script type="text/javascript">loadDiv('mycomm', '<%= ajax %>&t=getcomm');</script>
<%-- OtherVote leaves out the friends of member 0 and member 0: no one, so every voter --%>
<% foreach (System.Data.DataRow r in new Vote().OtherVote(0, id).Rows) { string pid = r["ID"].ToString(); %>
<div><a href="<%= rooDir %>/user/?r=<%= r["UserID"] %>"><%= HttpUtility.HtmlEncode(r["UserName"]) %></a>：<%= HttpUtility.HtmlEncode(new ToVote().Info(id, Convert.ToInt32(r["UserID"])).Content) %>
<div id="reply_<%= pid %>"></div><script type="text/javascript">loadDiv('reply_<%= pid %>', '<%= ajax %>&t=replylist&pid=<%= pid %>');</script>
<input type="text" id="replytext_<%= pid %>" /> <input type="button" value="回复" onclick="loadDiv('reply_<%= pid %>', '<%= ajax %>&amp;t=goreply&amp;pid=<%= pid %>&amp;uid=<%= r["UserID"] %>&amp;comm=' + encodeURIComponent($('replytext_<%= pid %>').value))" /></div>
<% } %>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
