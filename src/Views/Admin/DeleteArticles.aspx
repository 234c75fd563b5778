<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage<IQueryable<Article>>" %>
<asp:Content ContentPlaceHolderID="Main" runat="server">
<h2>Delete articles</h2>
<%= Html.AntiForgeryToken() %>
<ul>
<% foreach (var article in Model) { %>
    <li><%= Html.Encode(article.Title) %> by <%= Html.FormatUserName(article.Author, false) %>
        <button onclick="deleteArticle(this, <%= article.RecId %>)">Delete</button></li>
<% } %>
</ul>
<script>
function deleteArticle(button, id) {
    var request = new XMLHttpRequest();
    request.open('POST', '/Admin/DeleteArticle/' + id);
    request.onload = function () {
        var status = JSON.parse(request.responseText);
        if (status.Status == 1) button.parentNode.remove(); else alert(status.Message);
    };
    request.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
    request.send('__RequestVerificationToken=' + encodeURIComponent(document.getElementsByName('__RequestVerificationToken')[0].value));
}
</script>
</asp:Content>
