using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using BELROREN.CrawlerWeb2.CrawlerSystemApi;
using BELROREN.CrawlerWeb2.Helpers;

namespace BELROREN.CrawlerWeb2.Areas.Admin.Controllers
{
    public class StatusController : Controller
    {
        // GET: /Admin/Status/
        public ActionResult Index()
        {
            var user = Membership.GetUser();
            if (user == null)
            {
                // With no membership user, a null result renders an empty response, since the
                // status call needs the user's key.
                return null;
            }
            var us = new UserInfo() { Id = user.ProviderUserKey.ToString(), DisplayName = user.UserName };

            // The client is disposed as soon as GetStatus returns.
            using (var crawlerServiceClient = ServiceHelper.GetClient())
            {
                return View(crawlerServiceClient.GetStatus(us));
            }

        }

        public ActionResult TestWebService(string webserviceUrl)
        {

            var user = Membership.GetUser();
            if (user == null)
            {
                return null;
            }
            var us = new UserInfo() { Id = user.ProviderUserKey.ToString(), DisplayName = user.UserName };

            // Same status query against the service at webserviceUrl, rendered as a partial view.
            using (var crawlerServiceClient = ServiceHelper.GetClient(webserviceUrl))
            {
                return PartialView(crawlerServiceClient.GetStatus(us));
            }
        }
    }
}
