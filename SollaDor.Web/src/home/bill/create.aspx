<%@ Page Language="C#" Inherits="SollaDor.Web.home.bill.create" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>记账</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">记账</h2>
<div id="pNames" runat="server"><span id="MyBill" runat="server"><a href="create.aspx">记一笔</a></span> | <span id="AllBill" runat="server"><a href="stat.aspx">统计</a></span> | <span id="FriendBill" runat="server"><a href="<%= rooDir %>/Inc/Ajax/bill/class.aspx">类别</a> | <a href="<%= rooDir %>/Inc/Ajax/bill/family.ashx">家庭成员</a></span></div>
<div id="succ_div" runat="server" visible="false"></div>
<div id="eorror_div" runat="server" visible="false"></div>
<form id="form1" runat="server">
<asp:HiddenField ID="bID" runat="server" />
<div>收支：<asp:DropDownList ID="btype" runat="server"><asp:ListItem Value="0">支出</asp:ListItem><asp:ListItem Value="1">收入</asp:ListItem></asp:DropDownList></div>
<div>名称：<asp:TextBox ID="bName" runat="server" MaxLength="30" /><asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="bName" ErrorMessage="请填写名称" /></div>
<div>金额：<asp:TextBox ID="bmoney" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="bmoney" ErrorMessage="请填写金额" /><asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="bmoney" ValidationExpression="\d+(\.\d+)?" ErrorMessage="金额必须是数字" /></div>
<div>时间：<asp:TextBox ID="b_BillTime" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="b_BillTime" ErrorMessage="请填写时间" /></div>
<div>类别：<asp:DropDownList ID="classID" runat="server" /></div>
<div>成员：<asp:DropDownList ID="fid" runat="server"><asp:ListItem Value="0">--我自己--</asp:ListItem></asp:DropDownList></div>
<div>说明：<asp:TextBox ID="content" runat="server" MaxLength="150" /></div>
<div>公开：<asp:DropDownList ID="isPub" runat="server"><asp:ListItem Value="1">公开</asp:ListItem><asp:ListItem Value="0">仅好友</asp:ListItem><asp:ListItem Value="2">仅自己</asp:ListItem></asp:DropDownList></div>
<asp:Button ID="send" runat="server" Text="保存" OnClick="send_Click" />
</form>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
