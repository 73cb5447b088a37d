<%@ Page Language="C#" Inherits="SollaDor.Web.system.sys.spaceedit" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>空间模板</title>
</head>
<body>
<ul><%= GetSystemMenu(sort) %></ul>
<h2 id="ptitle" runat="server">编辑空间模板</h2>
<div><a href="index.aspx">模板列表</a></div>
<form id="form1" runat="server" enctype="multipart/form-data">
<div>名称 <asp:TextBox ID="TName" runat="server" /></div>
<div>目录 <asp:TextBox ID="TPath" runat="server" /> (template/space/下的目录名)</div>
<div>预览图 <asp:FileUpload ID="supfile" runat="server" /><asp:HiddenField ID="uppic" runat="server" /></div>
<div>积分 <asp:TextBox ID="IPoint" runat="server" Text="0" /> 金币 <asp:TextBox ID="GPoint" runat="server" Text="0" /> 使用人数 <asp:TextBox ID="UserNumber" runat="server" Text="0" /></div>
<asp:HiddenField ID="ID" runat="server" Value="0" />
<asp:Button ID="Button1" runat="server" Text="保存" OnClick="Button1_Click" />
</form>
</body>
</html>
