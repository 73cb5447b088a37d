<%@ Page Language="C#" Inherits="SollaDor.Web.inc.Ajax.mood.edit" %>
