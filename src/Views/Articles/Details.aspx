<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage<ArticleViewModel>" %>
<asp:Content ContentPlaceHolderID="Main" runat="server">
<% var article = Model.Article;
   var userAuth = (UserAuth)ViewData["UserAuth"]; %>
<h2><%= Html.Encode(article.Title) %></h2>
<p>by <%= Html.FormatUserName(article.Author, true) %>
    in <%= Html.ActionLink(article.Category.Title, "Category", new { id = article.Category.Title.Replace(' ', '_') }) %>,
    <%= article.CreatedDate.ToString("g") %>, <%= article.Points %> points
    <% if (article.IsAuthor(userAuth.UserName)) { %>
        | <%= Html.ActionLink("Edit", "Edit", new { id = article.RecId }) %> | <%= Html.ActionLink("Delete", "Delete", new { id = article.RecId }) %>
    <% } %></p>
<p><%= Html.Encode(article.Intro) %></p>
<% foreach (var segment in article.ArticleSegments) { %>
    <div class="segment">
    <p><%= segment.Content %></p>
    <ul>
    <% foreach (var comment in segment.Comments) { %>
        <li class="comment"><%= Html.Encode(comment.CommentType.Type) %>: <%= Html.FormatUserName(comment.PostedBy, true) %>,
            <%= comment.PostedDate.ToString("g") %>: <%= Html.Encode(comment.Content) %>
            <% if (comment.PostedBy == userAuth.UserName) { %>
                <form action="/Comments/Delete/<%= comment.RecId %>" method="post" onsubmit="return send(this)"><button>Delete</button><span></span></form>
            <% } %>
            <ul>
            <% foreach (var reply in comment.Replies) { %>
                <li class="reply"><%= Html.FormatUserName(reply.PostedBy, true) %>, <%= reply.PostedDate.ToString("g") %>: <%= Html.Encode(reply.Content) %>
                <% if (reply.PostedBy == userAuth.UserName) { %>
                    <form action="/Replies/Delete/<%= reply.RecId %>" method="post" onsubmit="return send(this)"><button>Delete</button><span></span></form>
                <% } %></li>
            <% } %>
            </ul>
            <form action="/Replies/Add/<%= comment.RecId %>" method="post" onsubmit="return send(this)">
                <input name="content" /><button>Reply</button><span></span></form>
        </li>
    <% } %>
    </ul>
    <% if (segment.Discussable) { %>
        <form action="/Comments/Add/<%= segment.RecId %>" method="post" onsubmit="return send(this)">
            <select name="type"></select><input name="content" /><button>Comment</button><span></span></form>
    <% } %>
    </div>
<% } %>
<script>
function send(form) {
    var request = new XMLHttpRequest();
    request.open('POST', form.action);
    request.onload = function () {
        var status = JSON.parse(request.responseText);
        if (status.Status == 1) location.reload(); else form.lastChild.textContent = status.Message;
    };
    request.send(new URLSearchParams(new FormData(form)));
    return false;
}
var types = new XMLHttpRequest();
types.open('GET', '/Comments/Types');
types.onload = function () {
    JSON.parse(types.responseText).forEach(function (type) {
        document.querySelectorAll('select[name=type]').forEach(function (select) { select.add(new Option(type)); });
    });
};
types.send();
</script>
</asp:Content>
