<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="Main" runat="server">
<h2>Register</h2>
<p>Passwords need at least <%= ViewData["PasswordLength"] %> characters.</p>
<%= Html.ValidationSummary() %>
<form method="post">
    <p>Username <%= Html.TextBox("username") %></p>
    <p>Email <%= Html.TextBox("email") %></p>
    <p>Password <%= Html.Password("password") %></p>
    <p>Confirm password <%= Html.Password("confirmPassword") %></p>
    <input type="submit" value="Register" />
</form>
</asp:Content>
