#region

using System.Web.Mvc;

#endregion

namespace BELROREN.CrawlerWeb2.Controllers
{
    public class InfoController : Controller
    {
        public ActionResult LoginInfo()
        {
            return View();
        }
    }
}
