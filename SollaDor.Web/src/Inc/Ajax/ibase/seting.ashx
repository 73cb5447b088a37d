<%@ Page Language="C#" Inherits="SollaDor.Web.inc.Ajax.ibase.seting" %>
