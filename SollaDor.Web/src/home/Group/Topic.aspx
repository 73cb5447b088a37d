<%@ Page Language="C#" Inherits="SollaDor.Web.home.Group.Topic" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>话题</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
<script type="text/javascript">
var ajax = RootDir + '/Inc/Ajax/';
function get(url, cb) { var x = new XMLHttpRequest(); x.open('GET', url, true); x.onreadystatechange = function () { if (x.readyState == 4) cb(x.responseText); }; x.send(); }
function ReplyDis(id, name, num) { document.getElementById('IsReply').value = num; }
function SaveEditDis(id) { get(ajax + 'DisCussInfoEdit.aspx?Action=SaveContent&DisID=' + id + '&Content=' + encodeURIComponent(document.getElementById('Content' + id).value), function (t) { document.getElementById('Div_Content' + id).innerHTML = t; }); }
function HideDis(id) { location.reload(); }
document.onclick = function (e) {
  var a = e.target, rev = a.getAttribute && a.getAttribute('rev');
  if (rev == 'EditDis') get(ajax + 'DisCussInfoEdit.aspx?Action=getContent&DisID=' + a.getAttribute('tempid'), function (t) { document.getElementById('Div_Content' + a.getAttribute('tempid')).innerHTML = t; });
  if (rev == 'ShowMsg') get(ajax + 'DelGroupMemAjax.ascx?Type=' + a.getAttribute('deltype') + '&groupid=' + a.getAttribute('tempid') + '&userid=' + a.getAttribute('userid'), function (t) { if (a.getAttribute('deltype') == 'DelTopTopic') location.href = t; else location.reload(); });
};
</script>
</head>
<body>
<%= GetHtmlHead() %>
<form id="form1" runat="server">
<input type="text" id="myKey" runat="server" style="display:none" />
<div><img id="Img_GroupIMG" runat="server" width="48" height="48" /> <span id="Span_GroupName" runat="server"></span> <a id="A_A_Return1" runat="server">返回群组</a></div>
<h2 id="ptitle" runat="server">话题</h2>
<div><a id="A_Return" runat="server">返回群组</a> | <a id="A_ReturnTop" runat="server">讨论区</a> | 回复：<span id="P_Count" runat="server"></span></div>
<h3 id="H_TopicName" runat="server"></h3>
<ul id="Div_OpTopic" runat="server"></ul>
<div id="div_Error" runat="server"></div>
<div id="div_Suc" runat="server"></div>
<asp:Repeater ID="Rpt_ReList" runat="server"><ItemTemplate><%# getContent(Eval("ID"), Eval("GroupID"), Eval("UID"), Eval("Content"), Eval("PostTime"), Eval("LastModifyTime"), Eval("ReplyTack"), Eval("SeriesNum"), Eval("State"), Eval("UserName"), Eval("FilePath"), Eval("Name")) %></ItemTemplate></asp:Repeater>
<div id="DivPage" runat="server"></div>
<a id="A_ReturnTop1" runat="server">返回讨论区</a>
<div id="Div_JoinGroup" runat="server" visible="false">加入此群后才能回复。 <input type="button" id="but_Join" runat="server" value="加入此群" /></div>
<div id="Div_NewTopic" runat="server"><a name="c-post"></a>
<asp:HiddenField ID="DisID" runat="server" />
<asp:HiddenField ID="GroupID" runat="server" />
<asp:HiddenField ID="IsReply" runat="server" Value="0" />
<textarea id="Content" runat="server" rows="6" cols="60"></textarea>
<asp:Button ID="Button1" runat="server" Text="回复" OnClick="Button1_Click" />
</div>
</form>
<%= GetHtmlFoot() %>
</body>
</html>
