<%@ Page Language="C#" Inherits="SollaDor.Web.Inc.Ajax.mail.DelAjax" %>
