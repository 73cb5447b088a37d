<%@ Page Language="C#" Inherits="SollaDor.Web.system.news.add" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>热文</title>
</head>
<body>
<ul><%= GetSystemMenu(sort) %></ul>
<h2 id="ptitle" runat="server">编辑热文</h2>
<div><a href="add.aspx">添加热文</a> | <a href="class.aspx">热文分类</a></div>
<form id="form1" runat="server" enctype="multipart/form-data">
<div>标题 <asp:TextBox ID="TxtTitle" runat="server" /><asp:RequiredFieldValidator ID="RequireName" runat="server" ControlToValidate="TxtTitle" ErrorMessage="请输入标题" /></div>
<div>分类 <asp:DropDownList ID="TxtClassID" runat="server" /></div>
<div>内容<br /><textarea id="TxtContent" runat="server" rows="12" cols="80"></textarea></div>
<div>图片 <asp:FileUpload ID="supfile" runat="server" /><asp:HiddenField ID="uppic" runat="server" /></div>
<div>时间 <asp:TextBox ID="TxtCreatTime" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="TxtCreatTime" ErrorMessage="请输入时间" /></div>
<div>点击 <asp:TextBox ID="TxtClick" runat="server" Text="0" /><asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="TxtClick" ErrorMessage="请输入点击数" /></div>
<div><asp:CheckBox ID="TxtIsSys" runat="server" Text="系统热文" /> <asp:CheckBox ID="TxtisLock" runat="server" Text="锁定" /></div>
<asp:HiddenField ID="NewsID" runat="server" Value="0" /><asp:HiddenField ID="TxtUserID" runat="server" Value="0" />
<asp:Button ID="Button1" runat="server" Text="保存" OnClick="Button1_Click" />
</form>
</body>
</html>
