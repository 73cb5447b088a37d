<%@ Page Language="C#" Inherits="SollaDor.Web.EmailActive" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>发送激活邮件</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
<script type="text/javascript">
function checkfrm() { return $('Email').value != ''; }
</script>
</head>
<body>
<%= GetHtmlHead() %>
<h2 id="ptitle" runat="server">发送激活邮件</h2>
<asp:Literal ID="LtrMsg" runat="server" />
<form id="form1" runat="server">
<div>电子邮件：<asp:TextBox ID="Email" runat="server" /></div>
<div><asp:Button ID="Button1" runat="server" Text="发送激活邮件" OnClick="Button1_Click" /></div>
</form>
<%= GetHtmlFoot() %>
</body>
</html>
