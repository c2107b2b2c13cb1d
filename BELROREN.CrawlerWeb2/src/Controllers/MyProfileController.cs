/*
 * Shows the signed-in user's service API mappings and lets them choose which mapped service API is
 * their current one. Index reads the mappings and the current choice through the Entities context.
 * Select checks that the chosen id is mapped to the user before storing it on their
 * aspnet_Membership row.
 */
#region

using System;
using System.Linq;
using System.Web.Mvc;
using System.Web.Security;
using BELROREN.CrawlerWeb2.Helpers;
using BELROREN.CrawlerWeb2.Models;

#endregion

namespace BELROREN.CrawlerWeb2.Controllers
{
    [Authorize]
    public class MyProfileController : Controller
    {
        public ActionResult Index()
        {
            MembershipUser userMembership = Membership.GetUser();
            // The provider key is cast to Guid so it can be compared with the UserId columns
            // queried below.
            var userId = (Guid) userMembership.ProviderUserKey;
            var myModel = new MyProfileModel
                {
                    User = userMembership
                };

            //get mappings of selected username to endpoint mapping
            using (var context = new Entities(ConfigHelper.EntityConnectionString))
            {
                myModel.Mappings = context.UserToServiceMapping
                                          .Include("ServiceApis")
                                          .Include("aspnet_Users")
                                          .Include("aspnet_Roles")
                                          .Where(x => x.UserId == userId)
                                          .ToList();
                // Single throws unless exactly one membership row exists for the user, and a null
                // ServiceApiId is shown as 0.
                myModel.SelectedServiceApi = context.aspnet_Membership.Single(x => x.UserId == userId).ServiceApiId ?? 0;
            }
            return View(myModel);
        }

        public ActionResult Select(int id, string userId)
        {
            using (var context = new Entities(ConfigHelper.EntityConnectionString))
            {
                MembershipUser currentUser = Membership.GetUser();
                var userGuid = (Guid) currentUser.ProviderUserKey;

                // An id that is not mapped to the current user changes nothing, and the user is
                // sent back to Index.
                if (!context.UserToServiceMapping.Any(x => x.UserId == userGuid && x.ServiceApiId == id))
                {
                    return RedirectToAction("Index");
                }

                aspnet_Membership userMembership = context.aspnet_Membership.Single(x => x.UserId == userGuid);
                userMembership.ServiceApiId = id;
                
                context.SaveChanges();
            }

            return RedirectToAction("Index");
        }
    }
}
