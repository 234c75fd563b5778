/*
 * Lists an author's articles one page at a time, either from the repository's plain author query
 * or its popular query. Both actions wrap the query in a PaginatedList of ten per page and send
 * it, with the author id, through AuthorViewModel to the same Index view.
 */
using System.Web.Mvc;

using Dalrovio.Controllers.Filters;
using Dalrovio.Helpers;
using Dalrovio.Models;
using Dalrovio.Models.Repository;


namespace Dalrovio.Controllers
{
    /// <summary>
    /// Read-only pair of the author id from the route and the page of that author's articles.
    /// </summary>
    public class AuthorViewModel
    {
        public string Author { get; private set; }
        public PaginatedList<Article> Articles { get; private set; }

        public AuthorViewModel(string author, PaginatedList<Article> articles)
        {
            Author = author;
            Articles = articles;
        }
    }

    [BasePreControllerActionFilter]
    public class AuthorsController : Controller
    {
        private const int listingPageSize = 10;
        private ArticleRepository articleRep = new ArticleRepository();

        public ActionResult Index(string id, int? page)
        {
            var Articles = articleRep.GetByAuthor(id);

            // A missing page query value becomes 0.
            var authorViewModel = new AuthorViewModel(id,
                    new PaginatedList<Article>(Articles, page ?? 0, listingPageSize));

            return View(authorViewModel);
        }

        public ActionResult Popular(string id, int? page)
        {
            var Articles = articleRep.GetByAuthorAndPopular(id);

            var authorViewModel = new AuthorViewModel(id,
                    new PaginatedList<Article>(Articles, page ?? 0, listingPageSize));

            // Names the Index view explicitly so the popular listing shares the default listing's
            // template.
            return View("Index", authorViewModel);
        }
    }
}
