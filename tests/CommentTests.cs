/*
 * Checks comments and replies on one paragraph against the running site, tracking the article's
 * points after each step. Each fact gets a fresh reader and a fresh one-paragraph article from a
 * new constructor call, so points start at zero and earlier facts cannot shift the tallies. A
 * comment adds 4 and a reply 2, and deleting a comment also removes its replies and their points.
 */
using Xunit;

namespace Dalrovio.Tests
{
    public class CommentTests
    {
        private readonly Site reader = new Site().Register();
        private readonly int article;
        private readonly int segment;

        public CommentTests()
        {
            article = new Site().Register().CreateArticle("Discussed", "1", "", "A paragraph");
            // The article has only one paragraph, so the first Comments/Add link on the page is
            // its only segment.
            segment = Site.SegmentIds(article)[0];
        }

        [Fact]
        public void CommentTypesAnswerJsonToAGet()
        {
            string types = reader.Get("/Comments/Types");
            Assert.Contains("\"Agree\"", types);
            Assert.DoesNotContain("N/A", types);
        }

        [Fact]
        public void CommentsAddAndTakeBackPointsWithTheirReplies()
        {
            string comment = Site.NewId(reader.Post("/Comments/Add/" + segment, "type", "Disagree", "content", "Not so"));
            Assert.Equal(4, Site.Points(article));
            new Site().Register().Post("/Replies/Add/" + comment, "content", "It is");
            Assert.Equal(6, Site.Points(article));
            string page = new Site().Get("/Articles/Details/" + article);
            // The comment shows its type, then a link to its writer's author page.
            Assert.Contains("Disagree: <a href=\"/Authors/" + reader.Name + "\">", page);
            Assert.Contains("Not so", page);
            Assert.Contains("It is", page);

            Assert.Contains("success", reader.Post("/Comments/Delete/" + comment));
            // Deleting the comment takes back both its own 4 and its reply's 2, and the reply
            // disappears from the page.
            Assert.Equal(0, Site.Points(article));
            Assert.DoesNotContain("It is", new Site().Get("/Articles/Details/" + article));
        }

        [Fact]
        public void RepliesAddAndTakeBackPoints()
        {
            string comment = Site.NewId(reader.Post("/Comments/Add/" + segment, "type", "Agree", "content", "Right"));
            string reply = Site.NewId(reader.Post("/Replies/Add/" + comment, "content", "Me too"));
            Assert.Equal(6, Site.Points(article));
            Assert.Contains("Me too", new Site().Get("/Articles/Details/" + article));
            Assert.Contains("success", reader.Post("/Replies/Delete/" + reply));
            // Deleting only the reply brings the tally back to the comment's 4.
            Assert.Equal(4, Site.Points(article));
        }

        [Fact]
        public void RefusalsAnswerWithAMessage()
        {
            var anonymous = new Site();
            var other = new Site().Register();
            string comment = Site.NewId(reader.Post("/Comments/Add/" + segment, "type", "Agree", "content", "Mine"));
            string reply = Site.NewId(reader.Post("/Replies/Add/" + comment, "content", "Also mine"));

            Assert.Contains("User not logged in", anonymous.Post("/Comments/Add/" + segment, "type", "Agree", "content", "x"));
            Assert.Contains("User not logged in", anonymous.Post("/Replies/Add/" + comment, "content", "x"));
            // 987654 is used as an id that no parent, comment or reply has.
            Assert.Contains("Parent (987654) not found", reader.Post("/Comments/Add/987654", "type", "Agree", "content", "x"));
            Assert.Contains("Parent (987654) not found", reader.Post("/Replies/Add/987654", "content", "x"));
            Assert.Contains("Access Denied", other.Post("/Comments/Delete/" + comment));
            Assert.Contains("Access Denied", other.Post("/Replies/Delete/" + reply));
            Assert.Contains("Comment (987654) not found", reader.Post("/Comments/Delete/987654"));
            Assert.Contains("Reply (987654) not found", reader.Post("/Replies/Delete/987654"));
            // None of the refused requests changed anything, so the reader's comment and reply
            // still give 6.
            Assert.Equal(6, Site.Points(article));
        }
    }
}
