<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<ArticleViewModel>" %>
<% var segments = Model.Article.ArticleSegments.ToList(); %>
<form method="post">
    <%= Html.Hidden("r", Model.Referrer) %>
    <p>Title <%= Html.TextBox("Title", Model.Article.Title) %> <%= Html.ValidationMessage("Title") %></p>
    <p>Intro <%= Html.TextArea("Intro", Model.Article.Intro) %> <%= Html.ValidationMessage("Intro") %></p>
    <p>Category <%= Html.DropDownList("Category", Model.Categories) %></p>
    <input type="hidden" id="CountParagraphs" name="CountParagraphs" value="<%= segments.Count + 1 %>" />
    <div id="rows">
    <% for (int i = 1; i <= segments.Count + 1; i++) {
           var segment = i <= segments.Count ? segments[i - 1] : null; %>
        <p><textarea name="Segment-<%= i %>" rows="4" cols="60"><%= segment == null ? "" : segment.Content %></textarea>
        <% if (segment != null && segment.RecId != 0) { %>
            <input type="hidden" name="SegmentId-<%= i %>" value="<%= segment.RecId %>" />
            <select name="SegmentRemove-<%= i %>"><option value="false">Keep</option><option value="true">Remove</option></select>
        <% } %></p>
    <% } %>
    </div>
    <button type="button" onclick="addRow()">Add a paragraph</button>
    <input type="submit" value="Save" />
</form>
<script>
function addRow() {
    var count = document.getElementById('CountParagraphs'), row = document.createElement('p');
    count.value++;
    row.innerHTML = '<textarea name="Segment-' + count.value + '" rows="4" cols="60"></textarea>';
    document.getElementById('rows').appendChild(row);
}
</script>
