<%@ Page Language="C#" Inherits="SollaDor.Web.home.ask.add" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>提问</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2 id="ptitle" runat="server">提问</h2>
<ul>
<li id="li_none" runat="server"><a href="index.aspx">朋友的问题</a></li>
<li id="li_my" runat="server"><a href="index.aspx?r=my">我的问题</a></li>
<li id="li_all" runat="server"><a href="index.aspx?r=all">所有问题</a></li>
<li id="li_unclose" runat="server"><a href="index.aspx?r=unclose">待解决</a></li>
<li id="li_isclose" runat="server"><a href="index.aspx?r=isclose">已解决</a></li>
<li id="li_ji" runat="server"><a href="index.aspx?r=ji">紧急问题</a></li>
</ul>
<h3 id="askTitle" runat="server">我要提问</h3>
<div id="DivMsg" runat="server" visible="false"></div>
<ul id="DivMsg1" runat="server" visible="false"></ul>
<form id="form1" runat="server">
<div>标题：<asp:TextBox ID="TxtTitle" runat="server" MaxLength="100" /></div>
<div>内容：<asp:TextBox ID="TxtContent" runat="server" TextMode="MultiLine" Rows="6" Columns="60" /></div>
<div>标签：<asp:TextBox ID="TxtTag" runat="server" MaxLength="100" /> (用空格分开)</div>
<div>分类：<asp:DropDownList ID="TxtClassID" runat="server" onchange="loadDiv('childClass', 'add.aspx?a=child&pid=' + this.value)" /> <span id="childClass"></span></div>
<div>图片：<asp:FileUpload ID="TxtPic" runat="server" /></div>
<div>悬赏：<asp:DropDownList ID="TxtJiFen" runat="server" /> <asp:CheckBox ID="TxtJinji" runat="server" Text="紧急" /></div>
<div>提问需要 <%= isjiFen %> 积分加悬赏积分，你现在有 <%= myJiFen %> 积分。</div>
<asp:Button ID="Button1" runat="server" Text="提交问题" OnClick="Button1_Click" />
</form>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
