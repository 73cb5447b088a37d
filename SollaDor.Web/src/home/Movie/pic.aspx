<%@ Page Language="C#" Inherits="SollaDor.Web.home.movie.pic" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>电影海报</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<form id="form1" runat="server">
<h2 id="ptitle" runat="server">电影海报</h2>
<h3><asp:Literal ID="Lit_MovieName" runat="server" /> <a href="movie.aspx?ID=<%= HidMID.Value %>">返回电影</a></h3>
<div id="succDiv" runat="server" visible="false">海报已上传，审核通过后显示。</div>
<asp:DataList ID="Rpt_MoviePicList" runat="server" RepeatColumns="4"><ItemTemplate><a href="<%= rooDir %>/<%# Eval("FileName") %>" target="_blank"><img src="<%= rooDir %>/<%# Eval("FileName") %>" style="width:120px;height:160px;" alt="" /></a><div><%# HttpUtility.HtmlEncode(GetUserNames(Eval("UserID"))) %> <%# Eval("PostTime") %></div></ItemTemplate></asp:DataList>
<div id="DivPage" runat="server"></div>
<asp:HiddenField ID="HidMID" runat="server" />
<div>上传海报：<asp:FileUpload ID="supfile" runat="server" /> <asp:Button ID="Button1" runat="server" Text="上传" OnClick="Button1_Click" /></div>
</form>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
