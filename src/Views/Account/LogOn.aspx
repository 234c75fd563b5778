<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="Main" runat="server">
<h2>Log on</h2>
<%= Html.ValidationSummary() %>
<form method="post">
    <p>Username <%= Html.TextBox("username") %></p>
    <p>Password <%= Html.Password("password") %></p>
    <input type="submit" value="Log on" /> or <%= Html.ActionLink("register", "Register") %>
</form>
</asp:Content>
