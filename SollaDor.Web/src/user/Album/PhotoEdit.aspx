<%@ Page Language="C#" Inherits="SollaDor.Web.user.Album.PhotoEdit" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>编辑照片</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<h2 id="ptitle" runat="server">编辑照片</h2>
<h3><%= HttpUtility.HtmlEncode(AbInf.Title) %>（<%= PhotoCount %>张照片）</h3>
<div id="isSuc" runat="server">照片已保存。</div>
<form id="form1" runat="server">
<div id="wrap" runat="server">
<ul><asp:Repeater ID="formrpt" runat="server"><ItemTemplate><%# Eval("d1") %></ItemTemplate></asp:Repeater></ul>
<input type="hidden" name="formphotoids" value="<%= PhotoIDS %>" />
<input type="submit" value="保存修改" />
</div>
<div id="DivPage" runat="server"></div>
</form>
<%= GetHtmlFoot() %>
</body>
</html>
