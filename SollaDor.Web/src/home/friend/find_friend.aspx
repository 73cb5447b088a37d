<%@ Page Language="C#" Inherits="SollaDor.Web.home.friend.find_friend" %>
