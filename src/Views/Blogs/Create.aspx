<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="Main" runat="server">
<h2>Create a blog</h2>
<form method="post">
    <p>Title <%= Html.TextBox("title") %> <%= Html.ValidationMessage("title") %></p>
    <input type="submit" value="Create" />
</form>
</asp:Content>
