<%@ Page Language="C#" Inherits="SollaDor.Web.home.vote.add" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>发起投票</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">发起投票</h2>
<div id="bName" runat="server">发起投票</div>
<div id="div_Error" runat="server" style="display:none"></div>
<form id="form1" runat="server">
<div>标题：<asp:TextBox ID="Title" runat="server" MaxLength="100" />
<asp:RequiredFieldValidator ID="RequireTitle" runat="server" ControlToValidate="Title" ErrorMessage="请填写标题" EnableClientScript="false" /></div>
<div>说明：<asp:TextBox ID="Intro" runat="server" TextMode="MultiLine" Rows="3" /></div>
<div>选项：
<input type="text" name="Option_1" /><input type="text" name="Option_2" /><input type="text" name="Option_3" />
<input type="text" name="Option_4" /><input type="text" name="Option_5" /></div>
<asp:HiddenField ID="OpNum" runat="server" Value="5" />
<div><asp:RadioButtonList ID="Mode" runat="server" RepeatDirection="Horizontal">
<asp:ListItem Value="0" Selected="True">单选</asp:ListItem>
<asp:ListItem Value="1">多选</asp:ListItem>
</asp:RadioButtonList></div>
<div><asp:CheckBox ID="isEnd" runat="server" Text="设定结束时间" /> <input type="text" id="EndTime" runat="server" /> (yyyy-mm-dd)</div>
<div><asp:CheckBox ID="IsFriend" runat="server" Text="只允许好友参与" /></div>
<div><asp:Button ID="Button1" runat="server" Text="发起投票" OnClick="Button1_Click" /></div>
</form>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
