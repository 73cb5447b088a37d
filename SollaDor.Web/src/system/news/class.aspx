<%@ Page Language="C#" Inherits="SollaDor.Web.system.news._class" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>热文分类</title>
<script type="text/javascript">
function del(id) { if (confirm('删除该分类？')) location.href = 'class.aspx?Type=del&id=' + id; }
</script>
</head>
<body>
<ul><%= GetSystemMenu(sort) %></ul>
<h2 id="ptitle" runat="server">热文分类</h2>
<div><a href="add.aspx">添加热文</a> | <a href="class.aspx">添加分类</a></div>
<ul id="ClassList" runat="server"></ul>
<form id="form1" runat="server">
<div>分类名称 <asp:TextBox ID="ClassName" runat="server" /><asp:RequiredFieldValidator ID="RequireName" runat="server" ControlToValidate="ClassName" ErrorMessage="请输入分类名称" /></div>
<asp:HiddenField ID="TxtclassID" runat="server" Value="0" />
<asp:Button ID="Button1" runat="server" Text="保存" OnClick="Button1_Click" />
</form>
</body>
</html>
