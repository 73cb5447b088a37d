<%@ Page Language="C#" Inherits="SollaDor.Web.user.index" %>
