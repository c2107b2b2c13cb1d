/*
 * Serves the home page view to authenticated users only.
 */
using System.Web.Mvc;

namespace BELROREN.CrawlerWeb2.Controllers
{
    [Authorize]
    public class HomeController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }
    }
}
