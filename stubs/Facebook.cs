// Stand-in for the Facebook Developer Toolkit: Facebook's servers cannot be reached here.
// users.getInfo() answers the name listed for the user id in App_Data/facebook-users.txt
// ("<uid> <first name> <last name>" a line); feed.publishUserAction(...) appends each story
// to App_Data/facebook-stories.txt ("<uid> <bundle id> name=value&...").
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace facebook
{
    public class API
    {
        public string ApplicationKey { get; set; }
        public string Secret { get; set; }
        public string SessionKey { get; set; }
        public long uid { get; set; }
        public users users { get { return new users(this); } }
        public feed feed { get { return new feed(this); } }

        internal static string DataFile(string name)
        {
            return Path.Combine((string)AppDomain.CurrentDomain.GetData("DataDirectory"), name);
        }
    }

    public class users
    {
        private readonly API api;
        internal users(API api) { this.api = api; }

        public Schema.user getInfo()
        {
            string file = API.DataFile("facebook-users.txt");
            string[] line = (File.Exists(file) ? File.ReadAllLines(file) : new string[0])
                .Select(l => l.Split(new[] { ' ' }, 3))
                .FirstOrDefault(l => l.Length == 3 && l[0] == api.uid.ToString());
            if (line == null)
                throw new InvalidOperationException("Unknown Facebook user " + api.uid);
            return new Schema.user { first_name = line[1], last_name = line[2] };
        }
    }

    public class feed
    {
        public enum PublishedStorySize { Short = 1, OneLine = 2, Full = 4 }

        private readonly API api;
        internal feed(API api) { this.api = api; }

        /// <summary>
        /// Unlike the toolkit, which sends the story to Facebook and reports Facebook's answer,
        /// this stub always returns true and ignores target_ids, body_general and story_size.
        /// </summary>
        public bool publishUserAction(long template_bundle_id, Dictionary<string, string> template_data,
            List<long> target_ids, string body_general, PublishedStorySize story_size)
        {
            string data = string.Join("&", template_data.Select(d => d.Key + "=" + Uri.EscapeDataString(d.Value)));
            File.AppendAllText(API.DataFile("facebook-stories.txt"),
                api.uid + " " + template_bundle_id + " " + data + Environment.NewLine);
            return true;
        }
    }
}

namespace facebook.Schema
{
    public class user
    {
        public string first_name { get; set; }
        public string last_name { get; set; }
    }
}
