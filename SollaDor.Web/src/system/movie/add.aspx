<%@ Page Language="C#" Inherits="SollaDor.Web.system.movie.add" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>添加电影</title>
</head>
<body>
<ul><%= GetSystemMenu(sort) %></ul>
<h2 id="ptitle" runat="server">添加电影</h2>
<div><a href="index.aspx">电影列表</a> | <a href="class.aspx">电影分类</a></div>
<div id="DivErr" runat="server"></div>
<form id="form1" runat="server" enctype="multipart/form-data">
<div>片名 <asp:TextBox ID="Title" runat="server" /><asp:RequiredFieldValidator ID="RequireTitle" runat="server" ControlToValidate="Title" ErrorMessage="请输入片名" /></div>
<div>导演 <asp:TextBox ID="Director" runat="server" /><asp:RequiredFieldValidator ID="RequiredDirector" runat="server" ControlToValidate="Director" ErrorMessage="请输入导演" /></div>
<div>主演 <asp:TextBox ID="Billing" runat="server" /><asp:RequiredFieldValidator ID="RequiredBilling" runat="server" ControlToValidate="Billing" ErrorMessage="请输入主演" /></div>
<div>年份 <asp:DropDownList ID="YearOnShow" runat="server" /><asp:RequiredFieldValidator ID="RequiredYearOnShow" runat="server" ControlToValidate="YearOnShow" ErrorMessage="请选择年份" /></div>
<div>分类 <asp:DropDownList ID="MovieSort" runat="server" /></div>
<div>播放服务器① <select id="zt_dy" runat="server"><option value="youku">优酷</option><option value="56">我乐网</option><option value="tudou">土豆网</option><option value="bobo">BOBO P2P</option><option value="qvod">QVOD P2P</option><option value="real">RealOne</option><option value="media">MediaPlayer</option></select></div>
<div>播放地址（每行一个，可写“名称$地址”）<br /><asp:TextBox ID="zt_url" runat="server" TextMode="MultiLine" Rows="4" Columns="60" /></div>
<div>播放服务器② <select id="zt_dy1" runat="server"><option value="">无</option><option value="youku">优酷</option><option value="56">我乐网</option><option value="tudou">土豆网</option><option value="bobo">BOBO P2P</option><option value="qvod">QVOD P2P</option><option value="real">RealOne</option><option value="media">MediaPlayer</option></select></div>
<div><asp:TextBox ID="zt_url1" runat="server" TextMode="MultiLine" Rows="4" Columns="60" /></div>
<div>剧情<br /><textarea id="Gut" runat="server" rows="6" cols="60"></textarea></div>
<div>海报 <asp:FileUpload ID="supfile" runat="server" /></div>
<asp:Button ID="Button1" runat="server" Text="添加" OnClick="Button1_Click" />
</form>
</body>
</html>
