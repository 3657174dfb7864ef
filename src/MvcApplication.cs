/*
 * Sets up the web application at startup: Application_Start registers areas, adds the global error
 * filter, and then maps the URL routes.
 */
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Routing;

namespace KendoUIMvcApplication6
{
    public class MvcApplication : System.Web.HttpApplication
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            filters.Add(new HandleErrorAttribute());
        }

        public static void RegisterRoutes(RouteCollection routes)
        {
            // Keeps requests for .axd handlers out of routing, before any route below can claim
            // them.
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            // Routes are tried in the order they are added, so api/ URLs reach Web API controllers
            // before the general MVC route is tried; for example, api/items/5 selects controller
            // items with id 5.
            routes.MapHttpRoute(
                name: "DefaultApi",
                routeTemplate: "api/{controller}/{id}",
                defaults: new { id = RouteParameter.Optional }
            );
            routes.MapRoute(
                "Default",            // Route name
                "{controller}/{action}/{id}",           // URL with parameters
                new { controller = "Home", action = "Index", id = UrlParameter.Optional }  // Parameter defaults
            );
        }

        protected void Application_Start()
        {
            AreaRegistration.RegisterAllAreas();
            RegisterGlobalFilters(GlobalFilters.Filters);
            RegisterRoutes(RouteTable.Routes);
        }
    }
}
