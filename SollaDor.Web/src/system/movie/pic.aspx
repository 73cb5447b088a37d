<%@ Page Language="C#" Inherits="SollaDor.Web.system.movie.pic" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>电影海报</title>
<script type="text/javascript">
function lock(id, type) { location.href = 'pic.aspx?movieid=' + document.getElementById('HidMID').value + '&action=lock&id=' + id + '&type=' + type; }
</script>
</head>
<body>
<ul><%= GetSystemMenu(sort) %></ul>
<h2 id="ptitle" runat="server">电影海报</h2>
<div><a href="index.aspx">电影列表</a></div>
<ul id="SortList" runat="server"></ul>
<div id="DivErr" runat="server"></div>
<form id="form1" runat="server" enctype="multipart/form-data">
<h3><asp:Literal ID="Lit_MovieName" runat="server" /></h3>
<asp:DataList ID="Rpt_MoviePicList" runat="server" RepeatColumns="4"><ItemTemplate>
<img src="<%= rooDir %>/<%# Eval("FileName") %>" style="width:80px;height:96px;" alt="" /><br />
<%# HttpUtility.HtmlEncode(GetUserNames(Eval("UserID"))) %> <%# GetLock(Eval("isLock"), Eval("ID")) %><br />
<a href="pic.aspx?movieid=<%# Eval("MovieID") %>&amp;action=setpic&amp;id=<%# Eval("ID") %>">设为封面</a>
<a href="pic.aspx?movieid=<%# Eval("MovieID") %>&amp;action=del&amp;id=<%# Eval("ID") %>" onclick="return confirm('删除该海报？');">删除</a>
</ItemTemplate></asp:DataList>
<div id="DivPage" runat="server"></div>
<asp:HiddenField ID="HidMID" runat="server" />
<div>上传海报 <asp:FileUpload ID="supfile" runat="server" /> <asp:Button ID="Button1" runat="server" Text="上传" OnClick="Button1_Click" /></div>
</form>
</body>
</html>
