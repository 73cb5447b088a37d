<%@ Page Language="C#" Inherits="SollaDor.Web.inc.Ajax.index.dynSet" %>
