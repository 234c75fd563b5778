<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage<PaginatedList<Article>>" %>
<asp:Content ContentPlaceHolderID="Main" runat="server">
<% string id = (string)ViewContext.RouteData.Values["id"];
   string route = (string)ViewContext.RouteData.Values["action"] == "Category" ? "PagedCategories" : "PagedAndPopularCategories"; %>
<h2><%= Html.Encode(id.Replace('_', ' ')) %></h2>
<p><%= Html.RouteLink("Latest", "PagedCategories", new { id, page = 0 }) %> | <%= Html.RouteLink("Popular", "PagedAndPopularCategories", new { id, page = 0 }) %></p>
<% Html.RenderPartial("ArticleList", Model); %>
<% if (Model.HasPreviousPage) { %><%= Html.RouteLink("Previous", route, new { id, page = Model.PageIndex - 1 }) %><% } %>
<% if (Model.HasNextPage) { %><%= Html.RouteLink("Next", route, new { id, page = Model.PageIndex + 1 }) %><% } %>
</asp:Content>
