<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage<PaginatedList<Article>>" %>
<asp:Content ContentPlaceHolderID="Main" runat="server">
<% string route = (string)ViewContext.RouteData.Values["action"] == "Popular" ? "PagedAndPopular" : "Paged"; %>
<h2><%= route == "Paged" ? "Latest articles" : "Popular articles" %></h2>
<% Html.RenderPartial("ArticleList", Model); %>
<% if (Model.HasPreviousPage) { %><%= Html.RouteLink("Previous", route, new { page = Model.PageIndex - 1 }) %><% } %>
<% if (Model.HasNextPage) { %><%= Html.RouteLink("Next", route, new { page = Model.PageIndex + 1 }) %><% } %>
</asp:Content>
