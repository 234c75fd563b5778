/*
 * Checks signing in through a signed set of session cookies, and the publishing of stories to a
 * file the site writes. Visitor adds a display name to the site's users file and builds the
 * cookies. Stories reads back the lines the site wrote for one user id. Publishing is tested
 * before and after a direct database update grants the user's permission.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace Dalrovio.Tests
{
    public class FacebookTests
    {
        private const string Key = "dalrovio-app-key", Secret = "dalrovio-app-secret";

        private static Site Visitor(string uid, string secret = Secret)
        {
            File.AppendAllText(Path.Combine(Site.Folder, "App_Data", "facebook-users.txt"), uid + " Grace |fb| Hopper\n");
            var visitor = new Site();
            var values = new[] { "expires=0", "session_key=session-" + uid, "ss=abc", "user=" + uid };
            // The signature is the MD5 of the name=value strings joined in this order, followed by
            // the secret. A different secret gives a signature the site rejects, as the
            // wrong-secret case shows.
            byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(string.Concat(values) + secret));
            foreach (string value in values)
                visitor.Cookies.Add(new Uri(Site.Url), new Cookie(Key + "_" + value.Split('=')[0], value.Split('=')[1]));
            visitor.Cookies.Add(new Uri(Site.Url), new Cookie(Key, string.Concat(hash.Select(b => b.ToString("x2")))));
            return visitor;
        }

        private static string[] Stories(string uid)
        {
            string file = Path.Combine(Site.Folder, "App_Data", "facebook-stories.txt");
            // The trailing space stops uid 3003 from matching lines for 30030. A missing file
            // counts as no stories.
            return File.Exists(file) ? File.ReadAllLines(file).Where(l => l.StartsWith(uid + " ")).ToArray() : new string[0];
        }

        [Fact]
        public void ASignedSessionSignsInUnderTheDisplayName()
        {
            var visitor = Visitor("3001");
            Assert.Contains(">Grace |fb| Hopper</a> | <a href=\"/Account/LogOff\">", visitor.Get("/"));
            Assert.Contains("Grace |fb| Hopper", visitor.Get("/Articles/Create"));
            Assert.Contains("Log on", Visitor("3002", "wrong-secret").Get("/"));
        }

        [Fact]
        public void StoriesArePublishedOnlyWithPermission()
        {
            var visitor = Visitor("3003");
            int first = visitor.CreateArticle("Unannounced", "1", "", "Text");
            Assert.Empty(Stories("3003"));

            Site.Sql("dalrovio.sqlite", "UPDATE FacebookUsers SET PermissionStatus = 'publish_stream' WHERE UserId = '3003'");
            visitor.CreateArticle("Announced", "1", "", "Text");
            visitor.Post("/Comments/Add/" + Site.SegmentIds(first)[0], "type", "Agree", "content", "Well said");
            var stories = Stories("3003");
            Assert.Equal(2, stories.Length);
            Assert.StartsWith("3003 110995214835 ", stories[0]);
            Assert.Contains("article-title=Announced", stories[0]);
            Assert.Contains("comment=Well%20said", stories[1]);
        }
    }
}
