<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="Main" runat="server"><h2>Invalid owner</h2><p>Only the article's author may do that.</p></asp:Content>
