/*
 * Exercises the account pages over HTTP through Site objects, each standing for one visitor. Each
 * test starts from a newly registered member whose password the tests take to be "secret-1". The
 * tests follow redirects by hand and check page text to confirm signing on, signing off,
 * registering and changing passwords, plus admin-only article deletion.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Dalrovio.Tests
{
    public class AccountTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own newly registered
        /// member.
        /// </summary>
        private readonly Site member = new Site().Register();

        private string LogOn(Site visitor, string password, string path = "/Account/LogOn")
        {
            var response = visitor.Send(path, "username", member.Name, "password", password);
            // A 302 gives the redirect target and any other status gives the page body, so callers
            // can tell success (a path) from a form shown again (HTML).
            return (int)response.StatusCode == 302 ? Site.Location(response) : response.Content.ReadAsStringAsync().Result;
        }

        [Fact]
        public void RegisterSignsInAndRefusesATakenName()
        {
            Assert.Contains("Log off", member.Get("/"));
            Assert.Contains("Username already exists", new Site().Post("/Account/Register", "username", member.Name,
                "email", "other@example.org", "password", "secret-2", "confirmPassword", "secret-2"));
            Assert.Contains("do not match", new Site().Post("/Account/Register", "username", Site.Unique("member"),
                "email", "x@example.org", "password", "secret-2", "confirmPassword", "secret-3"));
        }

        [Fact]
        public void LogOnReturnsWhereTheSignInFilterSentFrom()
        {
            var visitor = new Site();
            // Asking for a protected page while signed out redirects to LogOn with that page in
            // ReturnUrl. The whole address is then used as the POST path, so the return target
            // goes along.
            string logOn = Site.Location(visitor.Response("/Articles/Create"));
            Assert.Contains("/Account/LogOn?ReturnUrl=", logOn);
            Assert.Contains("is incorrect", LogOn(visitor, "wrong-password", logOn));
            Assert.Equal("/Articles/Create", LogOn(visitor, "secret-1", logOn));
            Assert.Contains("Write an article", visitor.Get("/Articles/Create"));
        }

        [Fact]
        public void LogOffSignsOut()
        {
            Site.Location(member.Response("/Account/LogOff"));
            Assert.Contains("Log on", member.Get("/"));
            Assert.Contains("/Account/LogOn", Site.Location(member.Response("/Articles/Create")));
        }

        [Fact]
        public void ChangePasswordReplacesTheOldOne()
        {
            Assert.Contains("is incorrect", member.Post("/Account/ChangePassword", "currentPassword", "wrong-password",
                "newPassword", "secret-9", "confirmPassword", "secret-9"));
            Assert.Contains("/Account/ChangePasswordSuccess", Site.Location(member.Send("/Account/ChangePassword",
                "currentPassword", "secret-1", "newPassword", "secret-9", "confirmPassword", "secret-9")));
            Assert.Contains("is incorrect", LogOn(new Site(), "secret-1"));
            // Only the new password signs in now. With no returnUrl the redirect ends at the site
            // root.
            Assert.Equal("/", LogOn(new Site(), "secret-9"));
        }

        [Fact]
        public void AdminsDeleteAnyArticleAndOthersAreSentToLogOn()
        {
            int id = member.CreateArticle("Unwanted");
            Assert.Contains("/Account/LogOn", Site.Location(member.Response("/Admin/DeleteArticles")));

            var admin = new Site().Register();
            // The role rows are written straight into the membership SQLite file. OR IGNORE allows
            // for the Admins role already being there.
            Site.Sql("aspnetdb.sqlite", "INSERT OR IGNORE INTO Roles VALUES ('Admins', '/'); " +
                "INSERT INTO UsersInRoles VALUES ('" + admin.Name + "', 'Admins', '/')");
            string page = admin.Get("/Admin/DeleteArticles");
            Assert.Contains("deleteArticle(this, " + id + ")", page);
            // Neither a GET nor a POST without the anti-forgery token deletes the article, as the
            // next line checks.
            admin.Response("/Admin/DeleteArticle/" + id);
            admin.Send("/Admin/DeleteArticle/" + id);
            Assert.Contains("Unwanted", admin.Get("/Articles/Details/" + id));
            // The token comes from the hidden field on the listing page fetched earlier.
            string token = Regex.Match(page, @"__RequestVerificationToken"" type=""hidden"" value=""([^""]+)").Groups[1].Value;
            Assert.Contains("\"Status\":1", admin.Post("/Admin/DeleteArticle/" + id, "__RequestVerificationToken", token));
            Assert.Contains("Not found", admin.Get("/Articles/Details/" + id));
        }
    }
}
