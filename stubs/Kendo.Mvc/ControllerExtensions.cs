// Stand-in for Kendo.Mvc, a commercial library that no registry here serves: only the GridRouteValues
// extension that CustomerController calls, written from its caller.
using System.Linq;
using System.Web.Mvc;
using System.Web.Routing;

namespace Kendo.Mvc.Extensions
{
    public static class ControllerExtensions
    {
        // The grid keeps its state in the query string under these names, each alone or after the
        // grid's name and a dash ("Customers-page").
        private static readonly string[] GridStateKeys = { "page", "pageSize", "sort", "filter", "group" };

        /// <summary>
        /// The grid's paging, sorting, filtering and grouping values from the current request's query
        /// string, to be handed on to a redirect.
        /// </summary>
        public static RouteValueDictionary GridRouteValues(this Controller controller)
        {
            var query = controller.Request.QueryString;
            var routeValues = new RouteValueDictionary();
            foreach (var key in query.AllKeys.Where(k => k != null && GridStateKeys.Any(s => k == s || k.EndsWith("-" + s))))
            {
                routeValues[key] = query[key];
            }
            return routeValues;
        }
    }
}
