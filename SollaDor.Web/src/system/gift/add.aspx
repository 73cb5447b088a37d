<%@ Page Language="C#" Inherits="SollaDor.Web.system.gift.add" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>礼物</title>
</head>
<body>
<ul><%= GetSystemMenu(sort) %></ul>
<h2 id="ptitle" runat="server">添加礼物</h2>
<div><a href="index.aspx">礼物列表</a> | <a href="class.aspx">礼物分类</a></div>
<div id="giftClass" runat="server"></div>
<form id="form1" runat="server" enctype="multipart/form-data">
<div>名称 <asp:TextBox ID="gName" runat="server" /><asp:RequiredFieldValidator ID="RequireName" runat="server" ControlToValidate="gName" ErrorMessage="请输入名称" /></div>
<div>图片 <asp:FileUpload ID="fpicture" runat="server" /> <% if (oldpic != "") { %><img src="<%= rooDir %>/template/images/gift/<%= oldpic %>" alt="" /><% } %></div>
<div>积分 <asp:TextBox ID="point" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="point" ErrorMessage="请输入积分" /></div>
<div>说明 <asp:TextBox ID="Content" runat="server" /></div>
<div>分类 <asp:DropDownList ID="ClassID" runat="server" /><asp:RequiredFieldValidator ID="RequiredEmails" runat="server" ControlToValidate="ClassID" ErrorMessage="请选择分类" /></div>
<asp:HiddenField ID="GiftID" runat="server" Value="0" /><asp:HiddenField ID="opic" runat="server" />
<asp:Button ID="Button1" runat="server" Text="保存" OnClick="Button1_Click" />
</form>
</body>
</html>
