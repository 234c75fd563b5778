/*
 * Loads, adds and deletes comments and adjusts the owning article's Points by RankPoints values
 * through the comment's segment. All changes are held by this instance's data context until Save.
 * Point methods change the tracked article in memory, so they only take effect if Save is then
 * called on this same repository.
 */
using System.Linq;

using System.Data.Linq;

using Dalrovio.Helpers;

namespace Dalrovio.Models.Repository
{
    public class CommentRepository
    {
        private DalrovioDataContext dc = new DalrovioDataContext();
        
        
        //
        // Query Methods

        public ArticleSegment GetParent(int id)
        {
            return dc.ArticleSegments.SingleOrDefault(r => r.RecId == id);
        }

        public Comment GetById(int id)
        {
            return dc.Comments.SingleOrDefault(c => c.RecId == id);
        }

        //
        // Insert/Delete Methods

        public void Add(Comment comment)
        {
            dc.Comments.InsertOnSubmit(comment);
        }

        public IQueryable<string> GetTypes()
        {
            // Lists every comment type name except "N/A".
            return dc.CommentTypes.Where(ct => ct.Type != "N/A").Select(ct => ct.Type);
        }

        public CommentType GetTypeByName(string name)
        {
            return dc.CommentTypes.SingleOrDefault(r => r.Type == name);
        }

        public void Delete(Comment comment)
        {
            //subtract points for all replies
            int pointsToSubtract = comment.Replies.Count() * (int)RankPoints.Reply;
            comment.ArticleSegment.Article.Points -= pointsToSubtract;

            // Replies are queued for deletion along with the comment, so both go in the same
            // SubmitChanges.
            dc.Replies.DeleteAllOnSubmit(comment.Replies);
            dc.Comments.DeleteOnSubmit(comment);
        }

        //
        // Add Point Methods

        public void AddPoints(Comment comment)
        {
            comment.ArticleSegment.Article.Points += (int)RankPoints.Comment;
        }

        public void DelPoints(Comment comment)
        {
            comment.ArticleSegment.Article.Points -= (int)RankPoints.Comment;
        }

        //
        // Persistence

        public void Save()
        {
            dc.SubmitChanges();
        }
    }
}
