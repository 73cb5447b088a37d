<%@ Page Language="C#" Inherits="SollaDor.Web.home.gbook.index" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>留言本</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
<script type="text/javascript">function checkdata() { return document.getElementById('TXTContent').value != ''; }</script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">留言本</h2>
<div id="bName" runat="server"></div>
<div id="sERR" runat="server" class="msg-error" visible="false"></div>
<div id="sSucc" runat="server" class="msg-succ" visible="false"></div>
<div id="formDiv" runat="server">
<form id="form1" runat="server">
<asp:TextBox ID="TXTContent" runat="server" TextMode="MultiLine" Rows="4" Columns="50" MaxLength="200" />
<div><asp:CheckBox ID="isPub" runat="server" Text="公开" /> <asp:Button ID="Button1" runat="server" Text="留言" OnClick="Button1_Click" /></div>
</form>
</div>
<p><asp:Literal ID="LtrNum" runat="server" /></p>
<ul>
<asp:Repeater ID="GbookLists" runat="server"><ItemTemplate><%# Eval("Gbook") %></ItemTemplate></asp:Repeater>
</ul>
<div id="DivPage" runat="server"></div>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
