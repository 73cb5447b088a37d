<%@ Page Language="C#" Inherits="SollaDor.Web.home.friend.group" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>好友分组</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
<script type="text/javascript">
function delf(id, n) { if (confirm("删除这个分组？其中的 " + n + " 位好友将变为未分组。")) location.href = "group.aspx?a=del&id=" + id; }
</script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">好友分组</h2>
<asp:Panel ID="Panel1" runat="server" Visible="false"><div class="sucmsg">分组已删除。</div></asp:Panel>
<asp:Panel ID="Panel3" runat="server" Visible="false"><div class="errmsg">分组名称至少两个字。</div></asp:Panel>
<asp:Panel ID="Panel4" runat="server" Visible="false"><div class="sucmsg">分组已添加。</div></asp:Panel>
<div id="Friendgroup" runat="server"></div>
<p><a href="group.aspx?a=add">添加分组</a></p>
<form id="form1" runat="server">
<asp:Panel ID="Panel2" runat="server" Visible="false">
新分组名称：<asp:TextBox ID="CName" runat="server" MaxLength="20" /> <asp:Button ID="Button1" runat="server" Text="添加分组" OnClick="Button1_Click" />
</asp:Panel>
</form>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
