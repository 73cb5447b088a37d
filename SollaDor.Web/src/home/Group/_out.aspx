<%@ Page Language="C#" Inherits="SollaDor.Web.home.Group._out" %>
