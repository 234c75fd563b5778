/*
 * Hands a request for the default page to the MVC pipeline, so MVC routing serves the site root.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.Mvc;


namespace Dalrovio
{
    public class _Default : System.Web.UI.Page
    {

        public void Page_Load(object sender, EventArgs e)
        {
            // ASPX in MVC: Inject the MVC handler

            string strPath = Request.Path; // backup Path
            // Routing then sees the application root rather than this page's path, so the default
            // route matches.
            HttpContext.Current.RewritePath(Request.ApplicationPath, false);
            IHttpHandler httpHandler = new MvcHttpHandler();
            httpHandler.ProcessRequest(HttpContext.Current);
            HttpContext.Current.RewritePath(strPath, false); // restore Path
        }
    }
}
