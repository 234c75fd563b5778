/*
 * Posts story items to a Facebook user's feed when that user has granted publish_stream, with one
 * method each for new articles, comments and replies. Each builds a string dictionary of template
 * fields (site URL, cleaned article title, article link and up to 200 characters of text), then
 * calls publishUserAction with a fixed template bundle id and the short story size. IsPermitted
 * checks the stored permission string first. Any exception in the check or in publishing becomes
 * false and never reaches the caller.
 */
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using facebook;
using Dalrovio.Models;

namespace Dalrovio.Helpers
{
	public class FBPublisher
	{
        /// <summary>
        /// One data context per publisher instance, used only by IsPermitted.
        /// </summary>
        private DalrovioDataContext dc = new DalrovioDataContext();
        private const string siteUrl = "http://www.articles-site.example/";


        public bool PublishNewArticleFeed(UserAuth UserAuth, Article article)
        {
            if (IsPermitted(UserAuth))
            {
                API fbApi = UserAuth.LoadFBApi();

                Dictionary<string, string> data = new Dictionary<string, string>();

                data.Add("site-url", siteUrl);

                // Strips quotes, backslashes and CRLF pairs from the title; a lone CR or LF stays.
                string articleTitle = article.Title.Replace("\"", "").Replace("\\", "").Replace("\r\n", "");
                data.Add("article-title", articleTitle);

                // Details route plus id and underscored title, e.g. RecId 7 and title "My First
                // Post" give siteUrl + "Articles/Details/7_My_First_Post".
                string articleUrl = siteUrl + "Articles/Details/" + article.RecId +
                        "_" + articleTitle.Replace(' ', '_');
                data.Add("article-url", articleUrl);
                        
                string articleIntro = article.Intro;
                // Cut to 200 characters before cleaning, so the stripped intro can end up shorter
                // than 200.
                if (articleIntro.Length > 200)
                    articleIntro = articleIntro.Substring(0,200);
                articleIntro = articleIntro.Replace("\"", "").Replace("\\", "").Replace("\r\n", "");
                data.Add("article-intro", articleIntro);


                // Make Wall Post
                try
                {
                    fbApi.feed.publishUserAction(110995214835,
                            data, null, "", facebook.feed.PublishedStorySize.Short);
                    return true;
                }
                catch
                {
                    // the publish act failed
                    return false;
                }
            }

            return false;
        }


        public bool PublishNewCommentFeed(UserAuth UserAuth, Comment Comment)
        {
            if (IsPermitted(UserAuth))
            {
                API fbApi = UserAuth.LoadFBApi();
                // The article is reached through the comment's segment, so both associations must
                // be loadable from the comment.
                Article article = Comment.ArticleSegment.Article;

                Dictionary<string, string> data = new Dictionary<string, string>();

                data.Add("site-url", siteUrl);

                string articleTitle = article.Title.Replace("\"", "").Replace("\\", "").Replace("\r\n", "");
                data.Add("article-title", articleTitle);

                string articleUrl = siteUrl + "Articles/Details/" + article.RecId +
                        "_" + articleTitle.Replace(' ', '_');
                data.Add("article-url", articleUrl);

                string comment = Comment.Content;
                if (comment.Length > 200)
                    comment = comment.Substring(0, 200);

                // The comment text is cut to 200 characters, then cleaned the same way as the
                // title.
                data.Add("comment", comment.Replace("\"", "").Replace("\\", "").Replace("\r\n", ""));


                // Make Wall Post
                try
                {
                    fbApi.feed.publishUserAction(110995654835,
                            data, null, "", facebook.feed.PublishedStorySize.Short);
                    return true;
                }
                catch
                {
                    // the publish act failed
                    return false;
                }
            }

            return false;
        }


        public bool PublishNewReplyFeed(UserAuth UserAuth, Reply Reply)
        {
            if (IsPermitted(UserAuth))
            {
                API fbApi = UserAuth.LoadFBApi();
                // Replies go up two levels, from reply to comment to segment, to reach the
                // article.
                Article article = Reply.Comment.ArticleSegment.Article;

                Dictionary<string, string> data = new Dictionary<string, string>();

                data.Add("site-url", siteUrl);

                string articleTitle = article.Title.Replace("\"", "").Replace("\\", "").Replace("\r\n", "");
                data.Add("article-title", articleTitle);

                string articleUrl = siteUrl + "Articles/Details/" + article.RecId +
                        "_" + articleTitle.Replace(' ', '_');
                data.Add("article-url", articleUrl);

                string comment = Reply.Content;
                if (comment.Length > 200)
                    comment = comment.Substring(0, 200);

                data.Add("comment", comment.Replace("\"", "").Replace("\\", "").Replace("\r\n", ""));


                // Make Wall Post
                try
                {
                    // Uses the same template bundle id as comments, filled through the same
                    // "comment" field.
                    fbApi.feed.publishUserAction(110995654835,
                            data, null, "", facebook.feed.PublishedStorySize.Short);
                    return true;
                }
                catch
                {
                    // the publish act failed
                    return false;
                }
            }

            return false;
        }


        private bool IsPermitted(UserAuth UserAuth)
        {
            try
            {
                // Single throws when the user has no row or more than one, and the catch below
                // turns that into no permission.
                FacebookUser fbUser =
                    dc.FacebookUsers.Single(u => u.UserId == UserAuth.UserID);

                // Attaches a debugger log writer to the context after the lookup has already run.
                dc.Log = new DebuggerWriter();

                // A substring test on the stored permission text: "publish_stream" anywhere in it
                // counts as granted.
                return fbUser.PermissionStatus.IndexOf("publish_stream") != -1;
            }
            catch
            {
                return false;
            }
        }
	}
}
