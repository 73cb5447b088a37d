<%@ Page Language="C#" Inherits="SollaDor.Web.system.sys.VoAdd" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>行业</title>
</head>
<body>
<ul><%= GetSystemMenu(sort) %></ul>
<h2 id="ptitle" runat="server">编辑行业</h2>
<div><a href="vo.aspx">行业列表</a></div>
<form id="form1" runat="server">
<input type="hidden" id="txtID" runat="server" /><input type="hidden" id="txtFlag" runat="server" />
<div>名称 <input type="text" id="txtVocationName" runat="server" /></div>
<asp:Button ID="Button1" runat="server" Text="保存" OnClick="Button1_Click" />
</form>
</body>
</html>
