<%@ Page Language="C#" Inherits="SollaDor.Web.user.Album.PhotoCommentAdd" %>
