<%@ Page Language="C#" Inherits="SollaDor.Web.Inc.MovieAjax" %>
