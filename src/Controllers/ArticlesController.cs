/*
 * Serves the article listing, detail, create, edit and delete pages, plus a JSON list of
 * top-ranked articles. Listing actions wrap an ArticleRepository query in a PaginatedList of ten
 * items per page. Details, Edit and Delete load an article by id and show the NotFound view if it
 * is missing. Edit and Delete also show the InvalidOwner view when the user read from
 * ViewData["UserAuth"] is not the author. Each POST action applies all its changes before calling
 * articleRep.Save. ArticleViewModel carries the article, an optional referrer and a category
 * SelectList to the views.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;

using Dalrovio.Models;
using Dalrovio.Helpers;
using Dalrovio.Models.Repository;
using Dalrovio.Controllers.Filters;


namespace Dalrovio.Controllers
{
    /// <summary>
    /// Wraps an article for the Details, Edit, Create and Delete views. Categories is filled only
    /// by the actions that render a form.
    /// </summary>
    public class ArticleViewModel
    {
        public Article Article { get; private set; }
        /// <summary>
        /// Set only through SetReferrer. Create fills it from the r query value, and the Create
        /// POST reads a form field with the same name.
        /// </summary>
        public string Referrer { get; private set; }
        
        public SelectList Categories { get; set; }

        public ArticleViewModel(Article article)
        {
            Article = article;
        }

        public void SetReferrer(string referrer)
        {
            Referrer = referrer;
        }
    }
    
    [BasePreControllerActionFilter]
    public class ArticlesController : Controller
    {
        /// <summary>
        /// Shared by all four paged listing actions.
        /// </summary>
        const int listingPageSize = 10;

        /// <summary>
        /// Created once per controller instance, and used by every action on that instance.
        /// </summary>
        ArticleRepository articleRep = new ArticleRepository();
        BlogRepository blogRep = new BlogRepository();
        //
        // GET: /Articles/
        public ActionResult Index(int? page)
        {
            // Pages are zero-based and a missing page means 0. PaginatedList clamps out-of-range
            // values, so with 25 articles, page 9 shows index 2, the third page.
            var listing = new PaginatedList<Article>(articleRep.GetRecent(), page ?? 0, listingPageSize);
            return View(listing);
        }

        public ActionResult Popular(int? page)
        {
            var listing = new PaginatedList<Article>(articleRep.GetPopular(), page ?? 0, listingPageSize);
            // Reuses the Index view, so recent and popular listings share one template.
            return View("Index", listing);
        }

        // /Articles/TopRanked?count={count}
        public JsonResult TopRanked(int count)
        {
            // count is passed to the repository unchanged. AllowGet is required for a JSON result
            // to answer a GET request.
            var list = articleRep.TopRanked(count);

            return Json(list, JsonRequestBehavior.AllowGet);
        }

        public ActionResult Category(string id, int? page)
        {
            // Underscores in the URL id become spaces before lookup, so "Web_Design" queries the
            // category "Web Design". A missing id throws before any query runs.
            var listing = new PaginatedList<Article>(articleRep.GetByCategory(id.Replace('_', ' ')), page ?? 0, listingPageSize);
            return View("CategoryIndex", listing);
        }
        
        public ActionResult CategoryAndPopular(string id, int? page)
        {
            var listing = new PaginatedList<Article>(articleRep.GetByCategoryAndPopular(id.Replace('_', ' ')), page ?? 0, listingPageSize);
            return View("CategoryIndex", listing);
        }

        //
        // GET: /Articles/Details/#_Slug()

        public ActionResult Details(string id)
        {
            // Only the text before the first underscore is parsed, so "42_My Post" gives 42. A
            // non-numeric prefix makes int.Parse throw.
            int idInt = int.Parse(id.Split('_')[0]);

            var article = articleRep.GetById(idInt);

            if (article == null)
                return View("NotFound");

            //increment point for viewcount
            var userAuth = (UserAuth)ViewData["UserAuth"];

            // Points are added only for signed-in readers who are not the author. Anonymous
            // visitors (empty UserName) and authors viewing their own article add nothing.
            if (!string.IsNullOrEmpty(userAuth.UserName))
            {
                if (!article.IsAuthor(userAuth.UserName))
                {
                    articleRep.AddPoints(article);
                    articleRep.Save();
                }
            }
            return View(new ArticleViewModel(article));
        }

        //
        // GET: /Articles/Edit/5

        [AuthorizeFBOK]
        public ActionResult Edit(int id)
        {
            var article = articleRep.GetById(id);

            if (article == null)
                return View("NotFound");

            var userAuth = (UserAuth)ViewData["UserAuth"];

            if (article.IsAuthor(userAuth.UserName))
            {
                var viewModel = new ArticleViewModel(article);
                // RecId is the option value and Title the option text, and the article's current
                // CategoryId is preselected.
                viewModel.Categories = new SelectList(articleRep.GetCategories().AsEnumerable(), "RecId", "Title", article.CategoryId);

                return View(viewModel);
            }
            else
                return View("InvalidOwner");

        }

        //
        // POST: /Articles/Edit/5

        [AuthorizeFBOK]
        [AcceptVerbs(HttpVerbs.Post), ValidateInput(false)]
        public ActionResult Edit(int id, FormCollection formValues)
        {
            var article = articleRep.GetById(id);

            if (article == null)
                return View("NotFound");

            var userAuth = (UserAuth)ViewData["UserAuth"];
            
            if (!article.IsAuthor(userAuth.UserName))
                return View("InvalidOwner");

            // Any exception lands in the catch block, including a non-numeric Category value or a
            // failure inside SaveSegments or Save.
            try
            {
                article.Title = formValues["Title"];
                article.Intro = formValues["Intro"];

                // Category
                article.CategoryId = int.Parse(formValues["Category"]);
                article.UpdatedDate = DateTime.Now;
                
                //save segments
                articleRep.SaveSegments(article, formValues);
                articleRep.Save();

                // Redirects with the bare numeric id. Details still works because Split('_')[0]
                // returns the whole string when there is no underscore.
                return RedirectToAction("Details", new { id = article.RecId });
            }
            catch
            {
                // The article still holds the posted values, so the redisplayed form shows them
                // along with the rule violations copied into ModelState.
                ModelStateHelpers.AddRuleViolations(ModelState, article.GetRuleViolations());
                var viewModel = new ArticleViewModel(article);
                viewModel.Categories = new SelectList(articleRep.GetCategories().AsEnumerable(), "RecId", "Title", article.CategoryId);
                return View(viewModel);
            }
        }

        //
        // GET: /Articles/Create

        [AuthorizeFBOK]
        public ActionResult Create(string r)
        {
            var article = new Article();
            var viewModel = new ArticleViewModel(article);

            if (r != null)
                viewModel.SetReferrer(r);
            
            viewModel.Categories = new SelectList(articleRep.GetCategories().AsEnumerable(), "RecId", "Title");

            return View(viewModel);
        }

        //
        // POST: /Articles/Create

        [ValidateInput(false), AuthorizeFBOK, AcceptVerbs(HttpVerbs.Post)]
        public ActionResult Create(Article article, FormCollection formValues)
        {
            try
            {
                var userAuth = (UserAuth)ViewData["UserAuth"];
                
                // Author and dates are set on the server, so values for these fields in the post
                // are overwritten.
                article.Author = userAuth.UserName;
                article.CreatedDate = DateTime.Now;
                article.UpdatedDate = DateTime.Now;

                article.Title = formValues["Title"];
                article.Intro = formValues["Intro"];

                // Category
                article.Category = articleRep.GetCategoryById(int.Parse(formValues["Category"]));

                // The article, its segments and any blog entry are persisted together by the
                // single Save call that follows.
                articleRep.Add(article);

                //save segments
                articleRep.SaveSegments(article, formValues);

                //add blog entry
                string referrer = formValues["r"];
                if (!string.IsNullOrEmpty(referrer))
                {
                    // The second underscore-separated part is divided by 32 with integer division.
                    // For example, "x_64" and "x_70" both give blog id 2. A referrer with no
                    // underscore throws, and control falls to the catch block.
                    int blogId = int.Parse(referrer.Split('_')[1]) / 32;
                    var blog = blogRep.GetById(blogId);
                    if (blog != null)
                    {
                        var blogEntry = new BlogEntry();
                        // Only the blog's RecId is copied. The entry is attached through
                        // article.BlogEntries, not linked to the Blog object loaded by blogRep.
                        blogEntry.BlogId = blog.RecId;
                        article.BlogEntries.Add(blogEntry);
                    }
                }
                articleRep.Save();

                //publish stream post via FB if user is connected
                if (userAuth.IsFacebookUser)
                {
                    // Runs after Save, so an exception here still reaches the catch block even
                    // though the article is already stored.
                    FBPublisher publisher = new FBPublisher();
                    publisher.PublishNewArticleFeed(userAuth, article);
                }

                // Builds an id like "42_My Post" from RecId 42 and title "My_Post". Details reads
                // only the 42.
                return RedirectToAction("Details", new { id = article.RecId + "_" + article.Title.Replace('_', ' ') });
            }
            catch
            {
                ModelStateHelpers.AddRuleViolations(ModelState, article.GetRuleViolations());
                
                var viewModel = new ArticleViewModel(article);

                // Keeps the referrer on the redisplayed form so a later resubmit can still add the
                // blog entry.
                if (formValues["r"] != null)
                    viewModel.SetReferrer(formValues["r"]);
                
                viewModel.Categories = new SelectList(articleRep.GetCategories().AsEnumerable(), "RecId", "Title", article.CategoryId);

                return View(viewModel);
            }
        }

        //
        // GET: /Articles/Delete/5

        [AuthorizeFBOK]
        public ActionResult Delete(int id)
        {
            var article = articleRep.GetById(id);

            if (article == null)
                return View("NotFound");

            var userAuth = (UserAuth)ViewData["UserAuth"];

            // The GET shows a confirmation view only to the author. Deletion itself happens in the
            // POST overload.
            if (article.IsAuthor(userAuth.UserName))
                return View(new ArticleViewModel(article));
            else
                return View("InvalidOwner");
        }

        //
        // POST: /Articles/Delete/5

        [AuthorizeFBOK, AcceptVerbs(HttpVerbs.Post)]
        public ActionResult Delete(int id, FormCollection formValues)
        {
            var article = articleRep.GetById(id);

            if (article == null)
                return View("NotFound");

            var userAuth = (UserAuth)ViewData["UserAuth"];

            // Ownership is checked again on POST, so posting directly without the confirmation
            // page cannot delete another user's article.
            if (article.IsAuthor(userAuth.UserName))
            {
                articleRep.Delete(article);
                articleRep.Save();
            }
            else
                return View("InvalidOwner");

            return RedirectToAction("Index");
        }
    }
}
