/*
 * Wraps one LINQ to SQL data context per repository instance for reading and changing articles,
 * categories and their segments. The query methods return deferred queries, so the SQL runs only
 * when the caller enumerates them. Add, Delete, SaveSegments and AddPoints only stage changes on
 * the context, and nothing reaches the database until Save calls SubmitChanges, so a caller must
 * use the same instance for both.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;

using Dalrovio.Helpers;
using Dalrovio.Models;


namespace Dalrovio.Models.Repository
{ // Repository Pattern
    public class ArticleRepository
    {
        private DalrovioDataContext dc = new DalrovioDataContext();


        public IQueryable<Article> GetAll()
        {
            return dc.Articles;
        }


        public IQueryable<Article> GetRecent()
        {
            return dc.Articles.OrderByDescending(a => a.CreatedDate);
        }


        public IQueryable<Article> GetPopular()
        {
            return dc.Articles.OrderByDescending(a => a.Points);
        }


        /// <summary>
        /// Returns an untyped query of anonymous items with RecId, Title and Points, keeping only
        /// articles with positive points; count caps the rows, so TopRanked(5) yields at most five,
        /// highest first.
        /// </summary>
        public IQueryable TopRanked(int count)
        {
            return dc.Articles
                .OrderByDescending(a => a.Points)
                .Where(a => a.Points > 0)
                .Select(a => new { a.RecId, a.Title, a.Points })
                .Take(count);
        }


        /// <summary>
        /// Yields null when no article has the ID.
        /// </summary>
        public Article GetById(int id)
        {
            return dc.Articles.SingleOrDefault(a => a.RecId == id);
        }


        public IQueryable<Article> GetByCategory(string category)
        {
            return dc.Articles
                .Where(a => a.Category.Title == category)
                .OrderByDescending(a => a.CreatedDate);
        }


        public IQueryable<Article> GetByCategoryAndPopular(string category)
        {
            return dc.Articles
                .Where(a => a.Category.Title == category)
                .OrderByDescending(a => a.Points);
        }


        public IQueryable<Article> GetByAuthor(string author)
        {
            return dc.Articles
                .Where(a => a.Author == author)
                .OrderByDescending(a => a.CreatedDate);
        }


        public IQueryable<Article> GetByAuthorAndPopular(string author)
        {
            return dc.Articles
                .Where(a => a.Author == author)
                .OrderByDescending(a => a.Points);
        }


        public IQueryable<Category> GetCategories()
        {
            return dc.Categories;
        }


        public Category GetCategoryById(int id)
        {
            return dc.Categories.SingleOrDefault(c => c.RecId == id);
        }


        public void Add(Article article)
        {
            dc.Articles.InsertOnSubmit(article);
        }


        /// <summary>
        /// Stages deletes for the blog entries, replies, comments and segments tied to the article
        /// before the article itself, so no staged row is left pointing at a removed article.
        /// </summary>
        public void Delete(Article article)
        {
            dc.BlogEntries.DeleteAllOnSubmit(dc.BlogEntries.Where(be => be.Article == article));
            dc.Replies.DeleteAllOnSubmit(dc.Replies.Where(r => r.Comment.ArticleSegment.Article == article));
            dc.Comments.DeleteAllOnSubmit(dc.Comments.Where(c => c.ArticleSegment.Article == article));
            dc.ArticleSegments.DeleteAllOnSubmit(article.ArticleSegments);
            dc.Articles.DeleteOnSubmit(article);
        }


        /// <summary>
        /// Reads the posted editor form: CountParagraphs gives n, and for each i from 1 to n,
        /// SegmentRemove-i decides the action. "true" deletes an existing segment, "false" rewrites
        /// its content, and any other value, including a missing field, adds Segment-i as a new
        /// segment when it is not empty. A non-numeric count or segment ID makes int.Parse throw.
        /// </summary>
        public void SaveSegments(Article article, FormCollection formValues)
        {
            int countSegments = int.Parse(formValues["CountParagraphs"]);
            for (int i = 1; i <= countSegments; i++)
            {
                string segmentForRemove = formValues["SegmentRemove-" + i];
                if (segmentForRemove == "true")
                {
                    string segmentId = formValues["SegmentId-" + i];
                    if (!String.IsNullOrEmpty(segmentId)) // Do nothing when there's no existing segment
                    {
                        // Looks only among this article's segments, so an ID belonging to another
                        // article changes nothing.
                        ArticleSegment segment = article.ArticleSegments.SingleOrDefault(s => s.RecId == int.Parse(segmentId));
                        if (segment != null)
                        {
                            // Takes back the points the segment's discussion earned: with 2
                            // comments and 3 replies, 2 × Comment plus 3 × Reply is subtracted.
                            int initPoints = segment.Comments.Count() * (int)RankPoints.Comment;
                            initPoints += dc.Replies.Where(r => r.Comment.ArticleSegment == segment).Count() * (int)RankPoints.Reply;

                            segment.Article.Points -= initPoints;

                            // Replies are staged for deletion before their comments, and comments
                            // before the segment.
                            dc.Replies.DeleteAllOnSubmit(dc.Replies.Where(r => r.Comment.ArticleSegment == segment));
                            dc.Comments.DeleteAllOnSubmit(dc.Comments.Where(c => c.ArticleSegment == segment));
                            dc.ArticleSegments.DeleteOnSubmit(segment);
                        }
                    }
                }
                else if (segmentForRemove == "false")
                {
                    string segmentId = formValues["SegmentId-" + i];
                    if (!String.IsNullOrEmpty(segmentId))
                    {
                        ArticleSegment segment = article.ArticleSegments.SingleOrDefault(s => s.RecId == int.Parse(segmentId));
                        if (segment != null)
                        {
                            // Content is HTML-encoded before storing, as it is for new segments.
                            segment.Content = HttpUtility.HtmlEncode(formValues["Segment-" + i]);
                        }
                    }
                }
                else
                {
                    string segmentContent = formValues["Segment-" + i];
                    if (!String.IsNullOrEmpty(segmentContent))
                    {
                        ArticleSegment newSegment = new ArticleSegment();
                        newSegment.Discussable = true;
                        newSegment.Content = HttpUtility.HtmlEncode(segmentContent);
                        article.ArticleSegments.Add(newSegment);
                    }
                }
            }
        }


        /// <summary>
        /// Adds one view's worth of points; the change is kept only if Save runs afterwards.
        /// </summary>
        public void AddPoints(Article article)
        {
            article.Points += (int)RankPoints.View;
        }


        public void Save()
        {
            // Sends the generated SQL to the attached debugger before submitting all staged
            // changes.
            dc.Log = new DebuggerWriter();
            dc.SubmitChanges();
        }
    }
}
