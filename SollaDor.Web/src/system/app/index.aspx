<%@ Page Language="C#" Inherits="SollaDor.Web.system.app.index" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>应用</title>
<script type="text/javascript">
function Lock(id, value) { location.href = 'index.aspx?type=lock&id=' + id + '&value=' + value; }
</script>
</head>
<body>
<ul><%= GetSystemMenu(sort) %></ul>
<h2 id="ptitle" runat="server">应用管理</h2>
<div><a href="index.aspx">应用</a> | <a href="devrequest.aspx">开发者申请</a></div>
<ul><asp:Repeater ID="apptypelist" runat="server"><ItemTemplate><li class="<%# Eval("typeclass") %>"><a href="index.aspx?c=<%# Eval("type") %>"><%# Eval("typestr") %></a></li></ItemTemplate></asp:Repeater></ul>
<div id="giftClass" runat="server"></div>
<form id="form1" runat="server">
<div>名称 <input type="text" id="key" /> <input type="button" value="搜索" onclick="location.href='index.aspx?key='+encodeURIComponent(document.getElementById('key').value)" /></div>
<table>
<tr><th>ID</th><th>应用</th><th>开发者</th><th>创建时间</th><th>状态</th><th>操作</th></tr>
<asp:Repeater ID="rpt" runat="server"><ItemTemplate>
<tr><td><%# Eval("AppID") %></td><td><a href="appmore.aspx?id=<%# Eval("AppID") %>"><%# HttpUtility.HtmlEncode(Eval("AppName").ToString()) %></a></td><td><%# HttpUtility.HtmlEncode(Eval("UserName").ToString()) %></td><td><%# Eval("CreationTime") %></td>
<td><%# lockState(Eval("IsLock"), Eval("ToAdmin")) %></td>
<td><a href="javascript:Lock('<%# Eval("AppID") %>',1)">锁定</a><%# iSState(Eval("AppID"), Eval("ToAdmin")) %> | <a href="index.aspx?type=del&amp;id=<%# Eval("AppID") %>" onclick="return confirm('删除该应用？');">删除</a></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<div id="DivPage" runat="server"></div>
</form>
</body>
</html>
