<%@ Page Language="C#" Inherits="Dalrovio._Default" %>
