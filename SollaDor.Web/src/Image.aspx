<%@ Page Language="C#" Inherits="comm_Image" %>
