<%@ Page Language="C#" Inherits="SollaDor.Web.inc.Ajax.moodnew" %>
<script type="text/javascript" src="<%= root %>/js/public.js"></script>
<form id="form1" runat="server">
<asp:TextBox ID="MoodTXTContent" runat="server" MaxLength="100" Columns="50" />
<input type="button" value="发布" onclick="ajaxPost('<%= root %>/Inc/Ajax/moodnew.aspx?r=save&content=' + encodeURIComponent($('MoodTXTContent').value), '', function (t) { if (t == 'success') location.reload(); });" />
</form>
