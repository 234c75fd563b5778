/*
 * Action filter that sends visitors whose UserAuth in ViewData isn't authenticated to the forms
 * login page, carrying the current path as ReturnUrl.
 */
using System.Web;
using System.Web.UI;
using System.Web.Mvc;
using System.Web.Security;

using facebook;

using FBConnectAuth;
using Dalrovio.Helpers;
using Dalrovio.Models;


namespace Dalrovio.Controllers.Filters
{
    public class AuthorizeFBOK : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            UserAuth UserAuth =
                    (UserAuth)filterContext.Controller.ViewData["UserAuth"];
            if (!UserAuth.Authenticated)
            {
                string path = filterContext.HttpContext.Request.Url.AbsolutePath;
                string returnUrl = string.Format("?ReturnUrl={0}",path);
                string url = FormsAuthentication.LoginUrl + returnUrl;
                // Passing true ends the response at once, so the action never runs; e.g. a request
                // to /Articles/New is sent to the LoginUrl plus ?ReturnUrl=/Articles/New.
                filterContext.HttpContext.Response.Redirect(url, true);
            }
            base.OnActionExecuting(filterContext);
        }
    }
}
