<%@ Page Language="C#" Inherits="SollaDor.Web.Inc.Ajax.playmovie" %>
