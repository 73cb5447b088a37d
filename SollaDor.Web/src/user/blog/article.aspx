<%@ Page Language="C#" Inherits="SollaDor.Web.user.blog.article" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title><%# gtitle %></title>
<meta name="description" content="<%# gcontent %>" />
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
<script type="text/javascript">
function DeleteComment(id) { if (confirm("确定删除这条评论吗？")) ajaxPost(location.href, "Option=DelComment&ID=" + id, function (t) { if (t == "1") location.reload(); }); }
function DeleteBlog(id) { if (confirm("确定删除这篇日志吗？")) ajaxPost(location.href, "Option=DelBlog&ID=" + id, function (t) { if (t == "1") location.href = "<%= rooDir %>/home/"; }); }
</script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2><a href="<%# GetSpaceLink(uid) %>"><%# HttpUtility.HtmlEncode(uName) %></a> (<asp:Literal ID="LtrNum" runat="server" />)</h2>
<div><span id="c1" runat="server"></span> | <span id="c2" runat="server"></span> | <asp:HyperLink ID="HypList" runat="server" /></div>
<span id="ptitle" runat="server" style="display:none"></span>
<h3><asp:Literal ID="LtrTitle" runat="server" /></h3>
<div class="time"><%# HttpUtility.HtmlEncode(unm) %> <asp:Literal ID="LtrTime" runat="server" /> <asp:Literal ID="LtrReads" runat="server" /> <asp:Literal ID="LtrComments" runat="server" />
<% if (isSelf) { %> <a href="javascript:DeleteBlog(<%= blid %>);">删除日志</a><% } %></div>
<div id="content"><asp:Literal ID="LtrContent" runat="server" /></div>
<div id="isFootUser" runat="server" visible="false"><h4>最近访客</h4><div id="FootID" runat="server"></div></div>
<h4>更多日志</h4>
<div id="IDMoreBlog" runat="server"></div>
<a name="comment"></a>
<asp:Repeater ID="RptComment" runat="server">
<ItemTemplate>
<div class="comment" id="c_<%# Eval("ID") %>"><a href="<%# GetSpaceLink(Eval("UserID")) %>"><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("UserName"))) %></a> (<%# HttpUtility.HtmlEncode(Convert.ToString(Eval("UserNetwork"))) %>) <span class="time"><%# Eval("PostTime", "{0:yyyy-MM-dd HH:mm}") %></span> <%# ShowDelComm(Eval("UserID"), uid, Eval("ID")) %>
<div><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Content"))) %></div></div>
</ItemTemplate>
</asp:Repeater>
<a name="addcomment"></a>
<% if (isblogHead) { %>
<form method="post">
<textarea name="TxtComment" rows="4" cols="60"></textarea>
<input type="hidden" name="Comment" value="Submit" />
<input type="submit" value="发表评论" />
</form>
<% } else { %>
<div>请先上传头像后再发表评论。</div>
<% } %>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
