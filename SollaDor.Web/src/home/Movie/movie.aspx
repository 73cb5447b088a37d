<%@ Page Language="C#" Inherits="SollaDor.Web.home.Movie.Movie" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>电影</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
<script type="text/javascript">
function mv(a, q, id) { ajaxPost(RootDir + '/Inc/MovieAjax.aspx?Action=' + a + '&movieid=' + $('HidMovieID').value + q, '', function (t) { $(id).innerHTML = t; }); }
function SaveComm(c, mid) { mv('Save', '&Content=' + encodeURIComponent(c), 'Common'); }
function EditComm(mid) { mv('Edit', '', 'Common'); }
function MoreGut(mid, a) { mv(a, '', 'span_Gut'); }
function showDivMovie(mid, p, url) { loadDiv('movie_idwindow', RootDir + '/Inc/Ajax/playmovie.aspx?ID=' + mid + '&p=' + p + '&QURL=' + encodeURIComponent(url)); }
function showUserlistPlay(id, uid, url) { window.open(url); }
</script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<form id="form1" runat="server">
<h2 id="ptitle" runat="server">电影</h2>
<div><input type="text" id="moviename" runat="server" /> <input type="button" value="搜索电影" onclick="location.href=RootDir+'/home/movie/index.aspx?r=all&key='+encodeURIComponent($('moviename').value);" /> <a href="index.aspx">电影首页</a></div>
<h3><em id="em_Name" runat="server"></em></h3>
<div><span id="span_Name" runat="server"></span></div>
<div><img id="Img_Movie" runat="server" style="width:120px;height:160px;" /> <a id="A_Upload" runat="server"></a></div>
<div>导演：<span id="span_Director" runat="server"></span></div>
<div>主演：<span id="span_Billing" runat="server"></span></div>
<div>年份：<a id="a_Year" runat="server"></a> 分类：<span id="sapn_Sort" runat="server"></span></div>
<p id="p_result" runat="server"></p>
<div>我的评分：<span id="span_star" runat="server"><a href="javascript:;" onclick="mv('SaveScore','&Score=1','p_result')">1</a> <a href="javascript:;" onclick="mv('SaveScore','&Score=2','p_result')">2</a> <a href="javascript:;" onclick="mv('SaveScore','&Score=3','p_result')">3</a> <a href="javascript:;" onclick="mv('SaveScore','&Score=4','p_result')">4</a> <a href="javascript:;" onclick="mv('SaveScore','&Score=5','p_result')">5</a></span>
 <a id="a_Think" runat="server" href="javascript:;" onclick="mv('Think','','p_result')">想看</a> <a id="a_NoThink" runat="server" href="javascript:;" onclick="mv('NoThink','','p_result')">不想看</a></div>
<div>剧情：<span id="span_Gut" runat="server"></span></div>
<a name="comment"></a><div id="Common" runat="server"></div>
<asp:HiddenField ID="HidMovieID" runat="server" />
<div id="MovieListURL" runat="server"></div>
<div id="GetUserUserList" runat="server"></div>
<div><a href="<%= rooDir %>/Inc/Ajax/MovieURL.ashx?MovieID=<%= HidMovieID.Value %>" target="_blank">提交播放地址</a></div>
<h4>好友评论(<span id="span_Cnt" runat="server"></span>)</h4>
<asp:Repeater ID="Rpt_Comm" runat="server"><ItemTemplate><div class="comment"><a href="<%# GetSpaceLink(Eval("UserID")) %>"><%# HttpUtility.HtmlEncode(Eval("UserName").ToString()) %></a> <span class="<%# getCSS(Eval("Score")) %>"></span> <%# HttpUtility.HtmlEncode(getContent(Eval("Comment"))) %></div></ItemTemplate></asp:Repeater>
</form>
<div id="movie_idwindow" style="display:none"></div>
<h4>大家看过的</h4><div id="TopLooked" runat="server"></div>
<h4>点击最多</h4><div id="Tophits" runat="server"></div>
<h4>评论最多</h4><div id="Topcomment" runat="server"></div>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
