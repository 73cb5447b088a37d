<%@ Page Language="C#" Inherits="SollaDor.Web.inc.Ajax.vote.vote" %>
