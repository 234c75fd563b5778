/*
 * Checks blogs end to end. A member creates two blogs, then writes an entry through the create
 * link on the newer blog's page, and that blog lists the entry. The public list shows the newer
 * blog before the older one, and an anonymous create is redirected to log on.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Dalrovio.Tests
{
    public class BlogTests
    {
        [Fact]
        public void MembersCreateBlogsAndWriteTheirEntries()
        {
            var member = new Site().Register();
            string older = Site.Unique("Older blog "), newer = Site.Unique("Newer blog ");
            Site.Location(member.Send("/Blogs/Create", "title", older));
            string blog = Site.Location(member.Send("/Blogs/Create", "title", newer));

            string page = member.Get(blog);
            // The r value in the blog page's create link is what ties the new article to this
            // blog.
            string referrer = Regex.Match(page, @"/Articles/Create\?r=(\w+)").Groups[1].Value;
            Assert.Contains("Write an article", member.Get("/Articles/Create?r=" + referrer));
            member.CreateArticle("Blog entry", "1", referrer, "Entry text");
            Assert.Contains(">Blog entry<", member.Get(blog));

            string blogs = new Site().Get("/Blogs");
            Assert.True(blogs.IndexOf(newer) >= 0 && blogs.IndexOf(newer) < blogs.IndexOf(older));
            Assert.Contains("/Account/LogOn", Site.Location(new Site().Send("/Blogs/Create", "title", "Anonymous")));
        }
    }
}
