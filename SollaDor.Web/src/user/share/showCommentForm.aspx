<%@ Page Language="C#" Inherits="SollaDor.Web.user.share.showCommentForm" %>
