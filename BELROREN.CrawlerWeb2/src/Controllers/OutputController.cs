/*
 * Returns a plain view to signed-in users, with no model or data access.
 */
#region

using System.Web.Mvc;

#endregion

namespace BELROREN.CrawlerWeb2.Controllers
{
    [Authorize]
    public class OutputController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }
    }
}
