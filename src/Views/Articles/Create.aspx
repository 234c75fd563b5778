<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage<ArticleViewModel>" %>
<asp:Content ContentPlaceHolderID="Main" runat="server"><h2>Write an article</h2><% Html.RenderPartial("ArticleForm"); %></asp:Content>
