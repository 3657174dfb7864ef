/*
 * Serves the home, about and contact pages; each action sets a short ViewBag.Message string and
 * renders the view that has the action's own name.
 */
using System.Web.Mvc;

namespace KendoUIMvcApplication6.Controllers
{
    public class HomeController : Controller
    {
        public ActionResult Index()
        {
            ViewBag.Message = "Welcome to ASP.NET MVC!";

            return View();
        }

        public ActionResult About()
        {
            ViewBag.Message = "Your app description page.";

            return View();
        }

        public ActionResult Contact()
        {
            ViewBag.Message = "Your contact page.";

            return View();
        }
    }
}
