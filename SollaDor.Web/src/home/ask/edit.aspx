<%@ Page Language="C#" Inherits="SollaDor.Web.home.ask.edit" %>
