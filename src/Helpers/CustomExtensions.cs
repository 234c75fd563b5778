/*
 * Adds an HtmlHelper extension that renders a stored user name as encoded text or as an author
 * link, and a route-mapping extension that records each route's name on the route itself.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Configuration;

using Dalrovio.Models;


namespace Dalrovio.Helpers
{ // Extension methods
    public static class CustomExtensions
    {
        /// <summary>
        /// When userName holds the configured marker, as in the ID, marker and name form built for
        /// Facebook users, only the name is shown, while the link path keeps the full value so it
        /// still identifies the author.
        /// </summary>
        public static string FormatUserName(this HtmlHelper helper, string userName, bool link)
        {
            string newUserName = userName;
            string ident = ConfigurationManager.AppSettings["FBIdent"];
            string[] separator = new string[] { ident };

            if (userName.IndexOf(ident) != -1)
            {
                // Keeps the text after the first marker, so a display name containing the marker
                // stays whole.
                newUserName = userName.Split(separator, 2, StringSplitOptions.None).Last();
            }

            // Länk till författare
            if (link)
                return string.Format("<a href=\"{0}\">{1}</a>",
                    HttpUtility.HtmlAttributeEncode(HttpUtility.UrlPathEncode("/Authors/" + userName)),
                    HttpUtility.HtmlEncode(newUserName));
            else
                return HttpUtility.HtmlEncode(newUserName);
        }


        public static Route MapRouteWithName(this RouteCollection routes, string name, string url, object defaults, object constraints = null)
        {
            Route route = routes.MapRoute(name, url, defaults, constraints);

            // Replaces any data tokens with a single entry, so code holding only the Route can
            // read the name it was registered under.
            route.DataTokens = new RouteValueDictionary();
            route.DataTokens.Add("RouteName", name);
            return route;
        }
    }
}
