<%@ Page Language="C#" Inherits="SollaDor.Web.home.mail.mail" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>站内信</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server" enableviewstate="false">站内信</h2>
<h3 id="H_Title" runat="server"></h3>
<div id="div_Suc" runat="server" style="display:none"></div>
<div id="div_Error" runat="server" style="display:none"></div>
<asp:Repeater ID="Rpt_Mailinfo" runat="server">
<ItemTemplate>
<div class="letter"><a href="<%# GetSpaceLink(Eval("Sender")) %>"><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("UserName"))) %></a> <span class="time"><%# getTime(Eval("PostTime")) %></span>
<div><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Content"))) %></div></div>
</ItemTemplate>
</asp:Repeater>
<div id="DivPage" runat="server"></div>
<form id="form1" runat="server">
<asp:TextBox ID="Txt_Content" runat="server" TextMode="MultiLine" Rows="5" Columns="60" />
<asp:HiddenField ID="Hid_Receiver" runat="server" />
<asp:HiddenField ID="Hid_LetterID" runat="server" />
<asp:Button ID="Button1" runat="server" Text="回复" OnClick="Button1_Click" />
</form>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
