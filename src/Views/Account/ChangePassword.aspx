<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="Main" runat="server">
<h2>Change password</h2>
<p>Passwords need at least <%= ViewData["PasswordLength"] %> characters.</p>
<%= Html.ValidationSummary() %>
<form method="post">
    <p>Current password <%= Html.Password("currentPassword") %></p>
    <p>New password <%= Html.Password("newPassword") %></p>
    <p>Confirm new password <%= Html.Password("confirmPassword") %></p>
    <input type="submit" value="Change password" />
</form>
</asp:Content>
