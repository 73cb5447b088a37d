<%@ Page Language="C#" Inherits="SollaDor.UI.Page.UserPage" %>
<%@ Import Namespace="SollaDor.Home" %>
<%@ Import Namespace="SollaDor.Model" %>
<% int to; int.TryParse(Request.QueryString["userid"], out to); string err = null;
if (Request.Form["Txt_Content"] != null) {
    if (Request.Form["Txt_Content"].Trim() == "") err = "请填写内容";
    else Response.Redirect("mail.aspx?mid=" + new Mail().Add(new Mailinfo { Sender = UserID, Receiver = to, Title = Request.Form["Txt_Title"], Content = Request.Form["Txt_Content"], PostIP = SollaDor.Common.Public.GetClientIP() }));
} %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>写私信</title>
<script type="text/javascript" src="<%= rooDir %>/js/public.js"></script>
</head>
<body>
<%= GetHtmlHead() %>
<div id="left"><%= GetHtmlLeft() %></div>
<div id="main">
<h2>写私信给 <a href="<%= GetSpaceLink(to) %>"><%= HttpUtility.HtmlEncode(GetUserName(to)) %></a></h2>
<% if (err != null) { %><div class="msg-warn"><%= err %></div><% } %>
<form method="post">
<div>标题：<input type="text" name="Txt_Title" maxlength="50" value="<%= HttpUtility.HtmlEncode(Request.Form["Txt_Title"]) %>" /></div>
<div><textarea name="Txt_Content" rows="5" cols="60" maxlength="1000"></textarea></div>
<div><input type="submit" value="发送" /> <a href="./">站内信</a></div>
</form>
</div>
<%= GetHtmlFoot() %>
</body>
</html>
