<%@ Page Language="C#" Inherits="SollaDor.Web.inc.Ajax.gift.save" %>
