/*
 * Registers the site's URL routes when the application starts. Routes are tried in the order added
 * and the first match wins. The specific author, article, category and blog patterns therefore
 * come before the general Default route, which would otherwise claim URLs such as
 * "Articles/Page/2" as action "Page" with id "2".
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.Security;
using System.Web.SessionState;

using Dalrovio.Helpers;

namespace Dalrovio
{
    public class MvcApplication : System.Web.HttpApplication
    {
        public static void RegisterRoutes(RouteCollection routes)
        {
            // Keeps requests for .axd handler resources out of MVC routing.
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");

            // blogger's blog paged, set this first before blog name url is set for authors
            routes.MapRouteWithName("AuthorsPopularAndPaged",
                                    "Authors/{id}/Popular/Page/{page}",
                                    new { controller = "Authors", action = "Popular", page=""});

            // Must come before Default. A three-segment URL could never match "Authors/{id}"
            // itself, but four segments like "Authors/x/Page/1" need this pattern.
            routes.MapRouteWithName("AuthorsPaged",
                                    "Authors/{id}/Page/{page}",
                                    new { controller = "Authors", action = "Index", page = "" });

            // Without this route, "Authors/x" would match Default as controller Authors and action
            // "x".
            routes.MapRouteWithName("Authors",
                                    "Authors/{id}",
                                    new { controller = "Authors", action = "Index", page = "" });


            // latest articles
            routes.MapRouteWithName("Paged",
                                    "Articles/Page/{page}",
                                    new { controller = "Articles", action = "Index" });

        

            // popular articles
            routes.MapRouteWithName("PagedAndPopular",
                                    "Articles/Popular/Page/{page}", 
                                    new { controller = "Articles", action = "Popular" });

            // categories
            routes.MapRouteWithName("PagedCategories",
                                    "Articles/Category/{id}/Page/{page}",
                                    new { controller = "Articles", action = "Category", page = "" });

            // The literal "Popular" segment keeps this route distinct from
            // "Articles/Popular/Page/{page}", which has one segment fewer.
            routes.MapRouteWithName("PagedAndPopularCategories",
                                    "Articles/Popular/Category/{id}/Page/{page}",
                                    new { controller = "Articles", action = "CategoryAndPopular", page = "" });
            
            // blogger's blog

            routes.MapRouteWithName("PagedBlogs",
                                    "Blogs/Page/{page}",
                                    new { controller = "Blogs", action = "Index" });

            // Default
            routes.MapRouteWithName("Default",
                                "{controller}/{action}/{id}",
                                new { controller = "Articles", action = "Index", id = "" });
        }

        protected void Application_Start()
        {
            // Fills the global route table once, before any request is routed.
            RegisterRoutes(RouteTable.Routes);


        }
    }
}
