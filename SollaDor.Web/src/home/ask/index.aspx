<%@ Page Language="C#" Inherits="SollaDor.Web.home.ask.index" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>问答</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
<script type="text/javascript">
function delask() { return confirm('确定要删除这个问题吗？'); }
function SaveEdit(id) { ajaxPost('edit.aspx?action=update&qID=' + id + '&Content=' + encodeURIComponent($('qContent').value), '', function (t) { alert(t == 'right' ? '修改成功' : '修改失败'); cleardiv($('askEdit')); }); }
function ShowEdit(id) { cleardiv($('askEdit')); }
</script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">问答</h2>
<ul>
<li id="li_none" runat="server"><a href="index.aspx">朋友的问题</a></li>
<li id="li_my" runat="server"><a href="index.aspx?r=my">我的问题</a></li>
<li id="li_all" runat="server"><a href="index.aspx?r=all">所有问题</a></li>
<li id="li_unclose" runat="server"><a href="index.aspx?r=unclose">待解决</a></li>
<li id="li_isclose" runat="server"><a href="index.aspx?r=isclose">已解决</a></li>
<li id="li_ji" runat="server"><a href="index.aspx?r=ji">紧急问题</a></li>
</ul>
<div><a href="add.aspx">我要提问</a></div>
<form method="get" action="index.aspx"><input type="hidden" name="r" value="all" /><input type="text" name="key" /> <input type="submit" value="搜索问题" /></form>
<div id="DivMsg" runat="server" visible="false"></div>
<div id="DivMsg1" runat="server" visible="false"></div>
<div id="askctop" runat="server"></div>
<ul id="ChildClassList" runat="server"></ul>
<h3 id="askTitle" runat="server"></h3>
<div>共 <asp:Literal ID="LtrNum" runat="server" /> 个问题</div>
<div id="askEdit" style="display:none"></div>
<ul>
<asp:Repeater ID="ContentList" runat="server"><ItemTemplate><%# Eval("d") %>
</ItemTemplate></asp:Repeater>
</ul>
<div id="DivPage" runat="server"></div>
<div id="xinzhiDiv" runat="server" visible="false">
<h4>待解决的问题</h4><ul id="uncloseHTML" runat="server"></ul>
<h4>高分悬赏</h4><ul id="hiJiFenHTML" runat="server"></ul>
</div>
<h4>问题分类</h4>
<div id="askClass" runat="server"></div>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
