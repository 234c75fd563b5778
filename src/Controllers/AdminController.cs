/*
 * Admin-only pages for removing articles: one renders recent articles in a view, the other deletes
 * one article by id and answers with a JSON status.
 */
using System.Linq;
using System.Web.Mvc;

using Dalrovio.Controllers.Filters;
using Dalrovio.Helpers;
using Dalrovio.Models;
using Dalrovio.Models.Repository;


namespace Dalrovio.Controllers
{
    [BasePreControllerActionFilter]
    public class AdminController : Controller
    {
        private ArticleRepository articleRep = new ArticleRepository();
        private BlogRepository blogRep = new BlogRepository();


		[Authorize(Roles = "Admins")]
		public ActionResult DeleteArticles()
		{
            IQueryable<Article> Articles = articleRep.GetRecent();
			return View(Articles);
		}

		/// <summary>
		/// Requires the Admins role, a POST and a matching anti-forgery token, so a plain link or a
		/// foreign form can't trigger the delete.
		/// </summary>
		[Authorize(Roles = "Admins"), AcceptVerbs(HttpVerbs.Post), ValidateAntiForgeryToken]
		public JsonResult DeleteArticle(int id)
		{
            // Starts as failure (0, empty message); only a completed delete sets Status to 1, so
            // the client should test Status.
            ControllerStatus status = new ControllerStatus(0, "");

            Article article = articleRep.GetById(id);
            if (article == null)
                status.Message = "Article not found";
            else
            {
                articleRep.Delete(article);
                // Save follows Delete on the same repository to commit the removal.
                articleRep.Save();
                status.Status = 1;
            }

            return Json(status);
        }
    }
}
