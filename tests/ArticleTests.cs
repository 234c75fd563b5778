/*
 * Drives the running site over HTTP to check article listings, paging, popularity ranking, view
 * points and the create, edit and delete flows. ElevenArticles builds one author's eleven articles
 * once, and ListingTests shares them through xUnit's class fixture, so every listing check reads
 * the same data. ArticleTests gets a fresh author for each test because xUnit builds a new
 * instance per fact. Points are read back through Site.Points after each step, so each assertion
 * checks the tally the earlier steps left.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Dalrovio.Tests
{
    /// <summary>Eleven articles in "Science and Technology" by one author, the oldest with a reader's view point.</summary>
    public class ElevenArticles
    {
        public readonly Site Author = new Site().Register();
        public readonly string[] Titles = new string[11];

        public ElevenArticles()
        {
            int oldest = 0;
            for (int i = 0; i < 11; i++)
            {
                // Every article goes into category "2", and the id comes back from the redirect
                // after saving.
                int id = Author.CreateArticle(Author.Name + "-" + i, "2");
                oldest = i == 0 ? id : oldest;
                // Titles keep the > and < of the rendered link text so that Name-1 does not also
                // match inside Name-10 when a page is searched.
                Titles[i] = ">" + Author.Name + "-" + i + "<";
            }
            // A separate registered member views only the oldest article, so it holds one view
            // point and the ten newer ones hold none, which puts it first in the popular listings.
            new Site().Register().Get("/Articles/Details/" + oldest);
        }
    }

    public class ListingTests : IClassFixture<ElevenArticles>
    {
        private readonly ElevenArticles articles;
        /// <summary>
        /// This visitor is anonymous, and anonymous visits add no view points, so reading pages
        /// leaves the ranking as the fixture set it.
        /// </summary>
        private readonly Site visitor = new Site();

        public ListingTests(ElevenArticles articles)
        {
            this.articles = articles;
        }

        /// <summary>
        /// With ten to a page, page 0 of a newest-first listing holds articles 10 down to 1 and
        /// page 1 holds article 0. This only holds while these eleven are the newest in the listing
        /// being read.
        /// </summary>
        private void AssertPaged(string first, string second)
        {
            string page = visitor.Get(first);
            Assert.Contains(articles.Titles[10], page);
            Assert.Contains(articles.Titles[1], page);
            Assert.DoesNotContain(articles.Titles[0], page);
            Assert.Contains(articles.Titles[0], visitor.Get(second));
        }

        private string FirstListed(string path)
        {
            // Returns the first of this author's titles on the page, in the same >…< form as
            // Titles, or an empty string when none matches.
            return Regex.Match(visitor.Get(path), ">" + articles.Author.Name + @"-\d+<").Value;
        }

        [Fact]
        public void LatestArticlesAreListedTenToAPage()
        {
            AssertPaged("/", "/Articles/Page/1");
            Assert.Contains(articles.Titles[10], visitor.Get("/Articles"));
        }

        [Fact]
        public void CategoryListingsArePagedAndRanked()
        {
            AssertPaged("/Articles/Category/Science_and_Technology", "/Articles/Category/Science_and_Technology/Page/1");
            // Titles[0] has the only view point among the eleven, so it must head the popular
            // listing.
            Assert.Equal(articles.Titles[0], FirstListed("/Articles/Popular/Category/Science_and_Technology/Page/0"));
        }

        [Fact]
        public void AuthorPagesListLatestAndPopular()
        {
            AssertPaged("/Authors/" + articles.Author.Name, "/Authors/" + articles.Author.Name + "/Page/1");
            Assert.Equal(articles.Titles[0], FirstListed("/Authors/" + articles.Author.Name + "/Popular/Page/0"));
        }

        [Fact]
        public void PopularArticlesAreOrderedByPoints()
        {
            var points = new[] { "/Articles/Popular", "/Articles/Popular/Page/1" }
                .SelectMany(page => Regex.Matches(visitor.Get(page), @"(\d+) points").Cast<Match>())
                .Select(m => int.Parse(m.Groups[1].Value)).ToList();
            // More than ten figures across both pages proves that the second page is not empty.
            Assert.True(points.Count > 10);
            // OrderByDescending is stable, so equality means the combined figures never rise from
            // one entry to the next.
            Assert.Equal(points.OrderByDescending(p => p), points);
        }

        [Fact]
        public void TopRankedAnswersJsonToAGet()
        {
            var response = visitor.Response("/Articles/TopRanked?count=1");
            Assert.Equal("application/json", response.Content.Headers.ContentType.MediaType);
            var points = Regex.Matches(response.Content.ReadAsStringAsync().Result, @"""Points"":(\d+)");
            // Exactly one Points field must come back for count=1. The fixture's viewed article
            // means at least one article has a point, so the top entry must have more than zero.
            Assert.True(int.Parse(Assert.Single(points.Cast<Match>()).Groups[1].Value) > 0);
        }
    }

    public class ArticleTests
    {
        private readonly Site author = new Site().Register();

        [Fact]
        public void OnlySignedInReadersOtherThanTheAuthorAddViewPoints()
        {
            int id = author.CreateArticle("Viewed", "1", "", "One paragraph");
            // The id with a _Title suffix opens the same article.
            Assert.Contains("One paragraph", new Site().Get("/Articles/Details/" + id + "_Viewed"));
            author.Get("/Articles/Details/" + id);
            // Neither the anonymous visit nor the author's own visit added a point. Site.Points
            // reads as an anonymous visitor, so checking adds none either.
            Assert.Equal(0, Site.Points(id));
            new Site().Register().Get("/Articles/Details/" + id);
            Assert.Equal(1, Site.Points(id));
            Assert.Contains("Not found", author.Get("/Articles/Details/987654_Missing"));
        }

        [Fact]
        public void EmptyTitleOrIntroShowsTheRulesAndSavesNothing()
        {
            // With both required fields empty, the form comes back with both messages instead of a
            // redirect.
            string page = author.Post("/Articles/Create", "Title", "", "Intro", "", "Category", "1", "r", "", "CountParagraphs", "0");
            Assert.Contains("Title is required", page);
            Assert.Contains("Intro is required", page);
            // The author page has no list items, which shows the rejected form stored no article.
            Assert.DoesNotContain("<li>", author.Get("/Authors/" + author.Name));

            int id = author.CreateArticle("Kept", "1", "", "Text");
            Assert.Contains("Title is required", author.Post("/Articles/Edit/" + id, "Title", "", "Intro", "i", "Category", "1", "CountParagraphs", "0"));
            Assert.Contains("Kept", new Site().Get("/Articles/Details/" + id));
        }

        [Fact]
        public void EditAddsChangesAndRemovesParagraphsUndoingTheirPoints()
        {
            int id = author.CreateArticle("Edited", "1", "", "First <b>paragraph</b>", "Second paragraph");
            int[] segments = Site.SegmentIds(id);
            var reader = new Site().Register();
            string comment = reader.Post("/Comments/Add/" + segments[0], "type", "Agree", "content", "Yes");
            reader.Post("/Replies/Add/" + Site.NewId(comment), "content", "Indeed");
            reader.Post("/Comments/Add/" + segments[1], "type", "Question", "content", "Why");
            // The Agree comment gives 4 and its reply 2 (tallies from CommentTests), so the
            // Question comment supplies the remaining 4 of the 10.
            Assert.Equal(10, Site.Points(id));
            Assert.Contains("First &lt;b&gt;paragraph&lt;/b&gt;", author.Get("/Articles/Edit/" + id));

            // Paragraph 1 keeps its id but is marked for removal, paragraph 2 keeps its id with
            // new text, and paragraph 3 has no id, so it is added. Location asserts that the save
            // redirected.
            Site.Location(author.Send("/Articles/Edit/" + id, "Title", "Edited", "Intro", "New intro", "Category", "3", "CountParagraphs", "3",
                "Segment-1", "", "SegmentId-1", segments[0].ToString(), "SegmentRemove-1", "true",
                "Segment-2", "Second, changed", "SegmentId-2", segments[1].ToString(), "SegmentRemove-2", "false",
                "Segment-3", "Third paragraph"));

            string page = new Site().Get("/Articles/Details/" + id);
            Assert.DoesNotContain("First", page);
            Assert.Contains("Second, changed", page);
            Assert.Contains("Third paragraph", page);
            Assert.Contains("New intro", page);
            // Removing paragraph 1 also took away its comment and reply, 6 points in all, which
            // leaves the Question's 4.
            Assert.Equal(4, Site.Points(id));
        }

        [Fact]
        public void OthersAreRefusedEditAndDelete()
        {
            int id = author.CreateArticle("Guarded", "1", "", "Text");
            var other = new Site().Register();
            Assert.Contains("Invalid owner", other.Get("/Articles/Edit/" + id));
            Assert.Contains("Invalid owner", other.Post("/Articles/Edit/" + id, "Title", "Taken", "Intro", "i", "Category", "1", "CountParagraphs", "0"));
            Assert.Contains("Invalid owner", other.Get("/Articles/Delete/" + id));
            Assert.Contains("Invalid owner", other.Post("/Articles/Delete/" + id));
            Assert.Contains("Guarded", new Site().Get("/Articles/Details/" + id));
        }

        [Fact]
        public void DeleteAsksThenRemovesTheArticle()
        {
            int id = author.CreateArticle("Doomed", "1", "", "Text");
            // GET only asks for confirmation; the POST below does the deleting.
            Assert.Contains("Delete \"Doomed\"?", author.Get("/Articles/Delete/" + id));
            Site.Location(author.Send("/Articles/Delete/" + id));
            Assert.Contains("Not found", author.Get("/Articles/Details/" + id));
        }
    }
}
