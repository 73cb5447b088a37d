<%@ Page Language="C#" Inherits="user_share_LinkTo" %>
