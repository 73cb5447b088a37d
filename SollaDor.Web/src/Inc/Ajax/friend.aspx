<%@ Page Language="C#" Inherits="SollaDor.Web.inc.ajax.friend" %>
