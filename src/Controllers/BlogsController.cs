/*
 * Lists, shows and creates blogs through one BlogRepository per controller instance. Index pages
 * the recent blogs ten at a time. Details also loads the blog's entries into ViewData. Create,
 * guarded by AuthorizeFBOK, saves a new blog and redirects to its page.
 */
using System;
using System.Linq;
using System.Web.Mvc;

using Dalrovio.Controllers.Filters;
using Dalrovio.Helpers;
using Dalrovio.Models;
using Dalrovio.Models.Repository;


namespace Dalrovio.Controllers
{
    [BasePreControllerActionFilter]
    public class BlogsController : Controller
    {
        const int listingPageSize = 10;

        BlogRepository blogRep = new BlogRepository();

        public ActionResult Index(int? page)
        {
            // With no page in the request, page 0 is passed.
            return View(new PaginatedList<Blog>(blogRep.GetRecent(), page ?? 0, listingPageSize));
        }

        public ActionResult Details(int id)
        {
            var blog = blogRep.GetById(id);

            if (blog == null)
                return View("NotFound");

            ViewData["Entries"] = blogRep.GetEntries(blog).ToList();
            return View(blog);
        }

        [AuthorizeFBOK]
        public ActionResult Create()
        {
            return View();
        }

        [AuthorizeFBOK, AcceptVerbs(HttpVerbs.Post)]
        public ActionResult Create(string title)
        {
            if (String.IsNullOrEmpty(title))
            {
                ModelState.AddModelError("title", "Title is required");
                return View();
            }

            var blog = new Blog { Title = title, CreatedDate = DateTime.Now };
            blogRep.Add(blog);
            blogRep.Save();

            // RecId is generated by the database, so it is read only after Save.
            return RedirectToAction("Details", new { id = blog.RecId });
        }
    }
}
