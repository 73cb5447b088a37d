<%@ Page Language="C#" Inherits="SollaDor.Web.home.Movie.index" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>电影</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
<script type="text/javascript">
function getMovieURL(s) { location.href = "<%= rooDir %>/home/movie/index.aspx?r=all&s=" + s.value; }
</script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">电影</h2>
<form id="form_Search" runat="server" onsubmit="location.href=RootDir+'/home/movie/index.aspx?r=all&key='+encodeURIComponent(this.moviename.value);return false;">
<input type="text" id="moviename" runat="server" /> <input type="submit" value="搜索电影" /> <a href="top.aspx">好友电影排行</a>
</form>
<ul>
<li id="fli" runat="server"><a href="index.aspx">好友的电影</a></li>
<li id="myli" runat="server"><a href="index.aspx?r=my">我的电影</a></li>
<li id="allli" runat="server"><a href="index.aspx?r=all">所有电影</a></li>
</ul>
<div id="KeyDiv" runat="server"></div>
<div>共 <span id="MovieCount" runat="server"></span> 部电影 <span id="showSort" runat="server"><span id="mSort" runat="server"></span></span></div>
<div id="DivPage" runat="server"></div>
<ul id="DivResult" runat="server">
<asp:Repeater ID="Rpt_MovieList" runat="server"><ItemTemplate><li class="movie"><a href="movie.aspx?ID=<%# Eval("MovieID") %>"><img src="<%= rooDir %>/<%# Eval("PosterFile") %>" style="width:80px;height:96px;" alt="" /> <%# HttpUtility.HtmlEncode(Eval("Title").ToString()) %></a> (<%# Eval("YearOnShow") %>) 导演：<%# HttpUtility.HtmlEncode(Eval("Director").ToString()) %> 主演：<%# HttpUtility.HtmlEncode(Eval("Billing").ToString()) %><div><%# GetInfo(Eval("MovieID"), Eval("UserID"), Eval("Hits"), Eval("Comment")) %></div></li>
</ItemTemplate></asp:Repeater>
</ul>
<div id="DivPage1" runat="server"></div>
<h4>大家看过的</h4><div id="TopLooked" runat="server"></div>
<h4>点击最多</h4><div id="Tophits" runat="server"></div>
<h4>评论最多</h4><div id="Topcomment" runat="server"></div>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
