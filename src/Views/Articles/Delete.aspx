<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage<ArticleViewModel>" %>
<asp:Content ContentPlaceHolderID="Main" runat="server">
<h2>Delete "<%= Html.Encode(Model.Article.Title) %>"?</h2>
<form method="post"><input type="submit" value="Delete" /> <%= Html.ActionLink("Cancel", "Details", new { id = Model.Article.RecId }) %></form>
</asp:Content>
