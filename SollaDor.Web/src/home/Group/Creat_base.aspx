<%@ Page Language="C#" Inherits="SollaDor.Web.home.Group.Creat_base" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>创建群组</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<h2 id="ptitle" runat="server">创建群组</h2>
<form id="form1" runat="server">
<input type="text" id="myKey" runat="server" style="display:none" />
<div id="div_Error" runat="server"></div>
<div id="div1" runat="server">
<div>群组名称：<input type="text" id="Txt_GroupName" runat="server" maxlength="15" /></div>
<div>群组公告：<textarea id="Txt_Bulletin" runat="server" rows="4" cols="50"></textarea></div>
<div>所属网络：<select id="Sel_NetWork" runat="server"></select></div>
<div>隐私：<asp:RadioButtonList ID="Rad_Publicity" runat="server" RepeatDirection="Horizontal">
<asp:ListItem Value="0" Selected="True">公开</asp:ListItem><asp:ListItem Value="1">半公开</asp:ListItem><asp:ListItem Value="2">私密</asp:ListItem>
</asp:RadioButtonList></div>
<asp:HiddenField ID="Hid_GroupID" runat="server" />
<input type="submit" id="Submit1" runat="server" value="创建群组" onserverclick="Submit1_ServerClick" />
</div>
</form>
<%= GetHtmlFoot() %>
</body>
</html>
