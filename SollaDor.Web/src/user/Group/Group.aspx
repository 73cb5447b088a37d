<%@ Page Language="C#" Inherits="SollaDor.Web.user.Group.Group" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>群组</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<form id="form1" runat="server">
<h2 id="ptitle" runat="server">群组</h2>
<input type="text" id="myKey" runat="server" style="display:none" />
<div><img id="Img_GroupHead" runat="server" width="48" height="48" /> <h3 id="H2_GroupName" runat="server"></h3> <a id="A_Edit" runat="server"></a></div>
<p id="P_Publicity" runat="server"></p>
<p id="P_GroupType" runat="server"></p>
<div id="Div_sect" runat="server"></div>
<ul id="Ul_GroupAdminOp" runat="server"></ul>
<h4>群主和管理员</h4>
<asp:Repeater ID="Rpt_GroupAdminList" runat="server"><ItemTemplate><div><%# getUserName(Eval("UserID")) %> <%# getGradeName(Eval("Grade")) %></div></ItemTemplate></asp:Repeater>
<h4>成员(<span id="Span_UserCount" runat="server"></span>) <a id="A_AllMember" runat="server">全部成员</a></h4>
<asp:Repeater ID="Rpt_MemberList" runat="server"><ItemTemplate><div class="member"><%# getUserName(Eval("UserID")) %></div></ItemTemplate></asp:Repeater>
<div id="gp_album" runat="server"><h4>群组相册</h4>
<div id="Div_Album" runat="server"><asp:DataList ID="groupalbum" runat="server"><ItemTemplate><a href="<%= rooDir %>/user/Album/PhotoView.aspx?PhotoID=<%# Eval("PhotoID") %>"><img src="<%# SollaDor.Common.Public.GetSmallPic(Eval("FilePath").ToString(), 1) %>" /></a></ItemTemplate></asp:DataList></div>
</div>
<h4>讨论区(<span id="span_DiscussCount" runat="server"></span>)</h4>
<asp:Repeater ID="Rpt_DiscussList" runat="server"><ItemTemplate><div class="topic"><%# getIsTop(Eval("TopNum")) %> <a href="Topic.aspx?DisID=<%# Eval("ID") %>"><%# HttpUtility.HtmlEncode(Eval("Topic").ToString()) %></a> <%# getUserName(Eval("UserID")) %> 回复:<%# Eval("Replys") %> <%# getTime(Eval("LastPostTime"), Eval("ID")) %></div></ItemTemplate></asp:Repeater>
<div id="DivPage" runat="server"></div>
<a name="posttopic"></a>
<div id="isPost" runat="server"></div>
<div id="div_Error" runat="server"></div>
<div>标题：<input type="text" id="Topic" runat="server" /></div>
<div>内容：<textarea id="Content" runat="server" rows="6" cols="60"></textarea></div>
<asp:HiddenField ID="Hid_GroupID" runat="server" />
<asp:Button ID="Button1" runat="server" Text="发表话题" OnClick="Button1_Click" />
</form>
<%= GetHtmlFoot() %>
</body>
</html>
