<%@ Page Language="C#" Inherits="SollaDor.Web.system.sys.gbookedit" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>回复留言</title>
</head>
<body>
<ul><%= GetSystemMenu(sort) %></ul>
<h2 id="ptitle" runat="server">回复留言</h2>
<form id="form1" runat="server">
<table>
<tr><th>留言</th><td id="Content" runat="server"></td></tr>
<tr><th>时间</th><td id="PostTime" runat="server"></td></tr>
</table>
<div>回复<br /><asp:TextBox ID="ReplyContent" runat="server" TextMode="MultiLine" Rows="5" Columns="60" />
<asp:RequiredFieldValidator ID="RequireReplyContent" runat="server" ControlToValidate="ReplyContent" ErrorMessage="请输入回复内容" /></div>
<asp:HiddenField ID="HidID" runat="server" /><asp:HiddenField ID="SendID" runat="server" />
<asp:Button ID="Button1" runat="server" Text="回复" OnClick="Button1_Click" />
</form>
</body>
</html>
