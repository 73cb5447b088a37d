<%@ Page Language="C#" Inherits="SollaDor.Web.index" %>
