<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage<AuthorViewModel>" %>
<asp:Content ContentPlaceHolderID="Main" runat="server">
<% string id = Model.Author, route = (string)ViewContext.RouteData.Values["action"] == "Popular" ? "AuthorsPopularAndPaged" : "AuthorsPaged"; %>
<h2><%= Html.FormatUserName(id, false) %></h2>
<p><%= Html.RouteLink("Latest", "AuthorsPaged", new { id, page = 0 }) %> | <%= Html.RouteLink("Popular", "AuthorsPopularAndPaged", new { id, page = 0 }) %></p>
<% Html.RenderPartial("ArticleList", Model.Articles); %>
<% if (Model.Articles.HasPreviousPage) { %><%= Html.RouteLink("Previous", route, new { id, page = Model.Articles.PageIndex - 1 }) %><% } %>
<% if (Model.Articles.HasNextPage) { %><%= Html.RouteLink("Next", route, new { id, page = Model.Articles.PageIndex + 1 }) %><% } %>
</asp:Content>
