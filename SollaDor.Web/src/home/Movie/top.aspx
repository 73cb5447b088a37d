<%@ Page Language="C#" Inherits="SollaDor.Web.home.Movie.top" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>好友电影排行</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">好友电影排行</h2>
<form id="form_Search" runat="server" onsubmit="location.href=RootDir+'/home/movie/index.aspx?r=all&key='+encodeURIComponent(this.moviename.value);return false;">
<input type="text" id="moviename" runat="server" /> <input type="submit" value="搜索电影" /> <a href="index.aspx">电影首页</a>
</form>
<div>分类：<asp:Literal ID="Lit_SortName" runat="server" /></div>
<h4>我和好友评过分的电影数</h4>
<ul>
<asp:Repeater ID="Rpt_TopFriend" runat="server"><ItemTemplate><li <%# getCss(Eval("userid")) %>><%# Eval("Num") %>. <a href="<%# GetSpaceLink(Eval("userid")) %>"><%# HttpUtility.HtmlEncode(Eval("Username").ToString()) %></a> <span style="display:inline-block;background:#69c;height:8px;width:<%# getWidth(Eval("cnt")) %>px"></span> <%# Eval("cnt") %></li>
</ItemTemplate></asp:Repeater>
</ul>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
