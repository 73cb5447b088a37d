<%@ Page Language="C#" Inherits="SollaDor.Web.inc.Ajax.friend.changeclass" %>
