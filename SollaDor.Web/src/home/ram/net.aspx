<%@ Page Language="C#" Inherits="SollaDor.Web.home.ram.net" %>
