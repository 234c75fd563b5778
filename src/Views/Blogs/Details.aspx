<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage<Blog>" %>
<asp:Content ContentPlaceHolderID="Main" runat="server">
<h2><%= Html.Encode(Model.Title) %></h2>
<p><a href="/Articles/Create?r=blog_<%= Model.RecId * 32 %>">Write an article for this blog</a></p>
<% Html.RenderPartial("ArticleList", ViewData["Entries"]); %>
</asp:Content>
