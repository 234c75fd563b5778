/*
 * Gives tests one HTTP client per visitor of the running site, with helpers for forms, redirects,
 * registration, creating articles and reading ids and points from pages. Each Site holds its own
 * cookies, so a registered Site acts as that member while a new Site is anonymous. The static
 * readers use a fresh anonymous Site, so reading a page adds no view point. Redirects are not
 * followed, so Location can assert them, and calls block on their task's Result.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dalrovio.Tests
{
    /// <summary>One visitor of the site that ./test serves (DALROVIO_URL, its folder DALROVIO_SITE), with its own cookies.</summary>
    public class Site
    {
        public static readonly string Url = Environment.GetEnvironmentVariable("DALROVIO_URL") ?? "http://127.0.0.1:8091";
        /// <summary>
        /// Facebook and Sql build file paths from this, so they need DALROVIO_SITE to be set.
        /// </summary>
        public static readonly string Folder = Environment.GetEnvironmentVariable("DALROVIO_SITE");
        private static int counter;

        public readonly CookieContainer Cookies = new CookieContainer();
        private readonly HttpClient client;
        public string Name;

        public Site()
        {
            client = new HttpClient(new HttpClientHandler { CookieContainer = Cookies, AllowAutoRedirect = false }) { BaseAddress = new Uri(Url) };
        }

        public static string Unique(string prefix)
        {
            // Takes milliseconds from ticks, keeps the last 8 digits and adds a per-process
            // counter. For example, 63,800,000,012,345 ms gives "member12345x3" on the third call.
            return prefix + (DateTime.Now.Ticks / 10000 % 100000000) + "x" + Interlocked.Increment(ref counter);
        }

        public HttpResponseMessage Send(string path, params string[] fields)
        {
            var pairs = new List<KeyValuePair<string, string>>();
            // Fields alternate name and value, so an odd count throws on the missing value.
            for (int i = 0; i < fields.Length; i += 2)
                pairs.Add(new KeyValuePair<string, string>(fields[i], fields[i + 1]));
            return client.PostAsync(path, new FormUrlEncodedContent(pairs)).Result;
        }

        public string Post(string path, params string[] fields)
        {
            return Send(path, fields).Content.ReadAsStringAsync().Result;
        }

        public HttpResponseMessage Response(string path)
        {
            return client.GetAsync(path).Result;
        }

        public string Get(string path)
        {
            return Response(path).Content.ReadAsStringAsync().Result;
        }

        public static string Location(HttpResponseMessage response)
        {
            // The status must be exactly 302.
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            return response.Headers.Location.ToString();
        }

        public Site Register(string name = null)
        {
            // Cookies set by the registration response stay in this visitor's container, so later
            // requests act as this member.
            Name = name ?? Unique("member");
            Location(Send("/Account/Register", "username", Name, "email", Name + "@example.org",
                "password", "secret-1", "confirmPassword", "secret-1"));
            return this;
        }

        public int CreateArticle(string title, string category = "1", string referrer = "", params string[] segments)
        {
            // Adds one Segment-n field per paragraph, numbered from 1, with CountParagraphs giving
            // the count. The new id is read from the redirect to the details page.
            var fields = new List<string> { "Title", title, "Intro", "About " + title, "Category", category,
                "r", referrer, "CountParagraphs", segments.Length.ToString() };
            for (int i = 0; i < segments.Length; i++)
                fields.AddRange(new[] { "Segment-" + (i + 1), segments[i] });
            string location = Location(Send("/Articles/Create", fields.ToArray()));
            return int.Parse(Regex.Match(location, @"/Articles/Details/(\d+)").Groups[1].Value);
        }

        public static int[] SegmentIds(int article)
        {
            return Regex.Matches(new Site().Get("/Articles/Details/" + article), @"/Comments/Add/(\d+)")
                .Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).ToArray();
        }

        public static int Points(int article)
        {
            return int.Parse(Regex.Match(new Site().Get("/Articles/Details/" + article), @"(\d+) points").Groups[1].Value);
        }

        /// <summary>The id that a JSON answer of Comments/Add or Replies/Add gives the new entry.</summary>
        public static string NewId(string json)
        {
            // Yields an empty string unless the answer reports Status 1 and a message that starts
            // with digits and a hyphen. For example, "42-..." gives "42".
            return Regex.Match(json, @"""Status"":1,""Message"":""(\d+)-").Groups[1].Value;
        }

        public static void Sql(string database, string sql)
        {
            // Runs the sqlite3 command line on the database in the site's App_Data folder and
            // requires a zero exit code.
            var process = Process.Start(new ProcessStartInfo("sqlite3", Path.Combine(Folder, "App_Data", database) + " \"" + sql + "\"") { UseShellExecute = false });
            process.WaitForExit();
            Assert.Equal(0, process.ExitCode);
        }
    }
}
