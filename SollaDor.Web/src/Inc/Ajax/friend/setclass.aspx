<%@ Page Language="C#" Inherits="SollaDor.Web.inc.Ajax.friend.setclass" %>
<form id="form1" runat="server"><div id="SetclassDiv" runat="server"></div>
<input type="button" value="确定" onclick="location.href='setclass.aspx?action=update&fid=<%= HttpUtility.UrlEncode(Request.QueryString["fid"]) %>&cid=' + document.getElementById('getSetProClassID').value;" /></form>
