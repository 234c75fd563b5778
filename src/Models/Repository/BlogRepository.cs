/*
 * Reads and writes blogs and blog entries through a data context owned by each repository
 * instance. Add and AddEntry only queue inserts; nothing reaches the database until Save calls
 * SubmitChanges.
 */
using System.Linq;

using System.Data.Linq;

namespace Dalrovio.Models.Repository
{
    public class BlogRepository
    {
        private DalrovioDataContext dc = new DalrovioDataContext();

        
        //
        // Query Methods

        public IQueryable<Blog> GetRecent()
        {
            return from b in dc.Blogs
                   orderby b.CreatedDate descending
                   select b;
        }

        public Blog GetById(int id)
        {
            // Returns null when no blog has this id. It throws if more than one matches.
            return dc.Blogs.SingleOrDefault(b => b.RecId == id);
        }

        public IQueryable<Article> GetEntries(Blog blog)
        {
            // Yields the article behind each entry of the given blog, in no defined order.
            return from be in dc.BlogEntries
                   where be.Blog == blog
                   select be.Article;
        }
        
        //
        // Insert/Delete Methods

        public void Add(Blog blog)
        {
            dc.Blogs.InsertOnSubmit(blog);
        }

        public void AddEntry(BlogEntry blogEntry)
        {
            dc.BlogEntries.InsertOnSubmit(blogEntry);
        }
        //
        // Persistence

        public void Save()
        {
            dc.SubmitChanges();
        }
    }
}
