<%@ Page Language="C#" Inherits="SollaDor.Web.system.ask.index" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>问答分类</title>
<script type="text/javascript">
function del(id) { if (confirm('删除该分类？')) location.href = 'index.aspx?Type=del&id=' + id; }
</script>
</head>
<body>
<ul><%= GetSystemMenu(sort) %></ul>
<h2 id="ptitle" runat="server">问答分类</h2>
<ul id="ClassList" runat="server"></ul>
<form id="form1" runat="server">
<div>上级分类 <asp:DropDownList ID="ParentID" runat="server"><asp:ListItem Value="0">顶级分类</asp:ListItem></asp:DropDownList></div>
<div>分类名称 <asp:TextBox ID="ClassName" runat="server" /><asp:RequiredFieldValidator ID="RequireName" runat="server" ControlToValidate="ClassName" ErrorMessage="请输入分类名称" /></div>
<asp:HiddenField ID="TxtclassID" runat="server" />
<asp:Button ID="Button1" runat="server" Text="添加" OnClick="Button1_Click" />
</form>
</body>
</html>
