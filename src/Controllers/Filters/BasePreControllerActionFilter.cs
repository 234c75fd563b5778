using System.Web.Mvc;

using Dalrovio.Models;

namespace Dalrovio.Controllers.Filters
{
    /// <summary>
    /// Authenticates the visitor before any action runs and hands the result on in
    /// ViewData["UserAuth"].
    /// </summary>
    public class BasePreControllerActionFilter : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            UserAuth userAuth = new UserAuth();
            userAuth.Authenticate();
            filterContext.Controller.ViewData["UserAuth"] = userAuth;
            base.OnActionExecuting(filterContext);
        }
    }
}
