<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage<PaginatedList<Blog>>" %>
<asp:Content ContentPlaceHolderID="Main" runat="server">
<h2>Blogs</h2>
<p><%= Html.ActionLink("Create a blog", "Create") %></p>
<ul>
<% foreach (var blog in Model) { %>
    <li><%= Html.ActionLink(blog.Title, "Details", new { id = blog.RecId }) %>, <%= blog.CreatedDate.ToString("g") %></li>
<% } %>
</ul>
<% if (Model.HasPreviousPage) { %><%= Html.RouteLink("Previous", "PagedBlogs", new { page = Model.PageIndex - 1 }) %><% } %>
<% if (Model.HasNextPage) { %><%= Html.RouteLink("Next", "PagedBlogs", new { page = Model.PageIndex + 1 }) %><% } %>
</asp:Content>
