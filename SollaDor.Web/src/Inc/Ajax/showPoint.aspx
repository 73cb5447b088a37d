<%@ Page Language="C#" Inherits="SollaDor.Web.Inc.Ajax.showPoint" %>
