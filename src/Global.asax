<%@ Application Inherits="Dalrovio.MvcApplication" Language="C#" %>
