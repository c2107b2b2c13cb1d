/*
 * Renders admin status pages by asking a crawler service for its status on behalf of the logged-in
 * membership user. Both actions build the same UserInfo from the user's provider key and name.
 * Index queries the default client and renders a full view, while TestWebService first checks the
 * URL and then queries that address for a partial view.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using BELROREN.CrawlerWeb2.CrawlerSystemApi;
using BELROREN.CrawlerWeb2.Helpers;
using BELROREN.CrawlerWeb2.Models;

namespace BELROREN.CrawlerWeb2.Areas.Admin.Controllers
{
    public class StatusController : Controller
    {
        // GET: /Admin/Status/
        public ActionResult Index()
        {
            var user = Membership.GetUser();
            // With no logged-in user, the action returns null, which MVC sends as an empty
            // response.
            if (user == null)
            {
                return null;
            }
            var us = new UserInfo() { Id = user.ProviderUserKey.ToString(), DisplayName = user.UserName };

            using (var crawlerServiceClient = ServiceHelper.GetClient())
            {
                // GetStatus completes before the using block disposes the client, so the view
                // receives the finished result.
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

            // Only the address of a registered service API is tested.
            using (var db = new Entities(ConfigHelper.EntityConnectionString))
            {
                // The URL must exactly match a stored Uri. Any other address returns 404 before a
                // client is ever created for it.
                if (!db.ServiceApis.Any(c => c.Uri == webserviceUrl))
                {
                    return HttpNotFound();
                }
            }

            using (var crawlerServiceClient = ServiceHelper.GetClient(webserviceUrl))
            {
                return PartialView(crawlerServiceClient.GetStatus(us));
            }
        }
    }
}
