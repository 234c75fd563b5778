/*
 * Loads and deletes replies and moves the owning article's Points up or down by RankPoints.Reply
 * through the reply's comment and segment. Like the other repositories, it queues changes in its
 * own data context until Save.
 */
using System.Linq;

using System.Data.Linq;

using Dalrovio.Helpers;

namespace Dalrovio.Models.Repository
{
    public class ReplyRepository
    {
        private DalrovioDataContext dc = new DalrovioDataContext();
        //
        // Query Methods

        public Reply GetById(int id)
        {
            return dc.Replies.SingleOrDefault(r => r.RecId == id);
        }

        public Comment GetParent(int id)
        {
            // Looks up the comment that a new reply would belong to, returning null if none
            // matches.
            return dc.Comments.SingleOrDefault(c => c.RecId == id);
        }
        //
        // Delete Methods

        public void Delete(Reply reply)
        {
            dc.Replies.DeleteOnSubmit(reply);
        }

        //
        // Add Point Methods

        public void AddPoints(Reply reply)
        {
            // Reaches the article through three navigation steps, so the reply must already have
            // its Comment and segment set.
            reply.Comment.ArticleSegment.Article.Points += (int)RankPoints.Reply;
        }

        public void DelPoints(Reply reply)
        {
            reply.Comment.ArticleSegment.Article.Points -= (int)RankPoints.Reply;
        }


        //
        // Persistence

        public void Save()
        {
            dc.SubmitChanges();
        }
    }
}
