<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<System.Collections.Generic.IEnumerable<Article>>" %>
<ul>
<% foreach (var article in Model) { %>
    <li>
        <%= Html.ActionLink(article.Title, "Details", "Articles", new { id = article.RecId + "_" + article.Title.Replace(' ', '_') }, null) %>
        by <%= Html.FormatUserName(article.Author, true) %>, <%= article.CreatedDate.ToString("g") %>, <%= article.Points %> points
        <p><%= Html.Encode(article.Intro) %></p>
    </li>
<% } %>
</ul>
