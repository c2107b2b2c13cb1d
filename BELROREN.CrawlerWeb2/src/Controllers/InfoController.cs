#region

using System.Web.Mvc;
using System.Web.Security;

#endregion

namespace BELROREN.CrawlerWeb2.Controllers
{
    public class InfoController : Controller
    {
        public ActionResult LoginInfo()
        {
            return View();
        }

        // The sign-in stand-in: the site's users signed in through an outside portal that shared the
        // forms-authentication cookie; here the login page checks the membership provider and sets it.
        [HttpPost]
        public ActionResult LoginInfo(string userName, string password, string returnUrl)
        {
            if (Membership.ValidateUser(userName, password))
            {
                FormsAuthentication.SetAuthCookie(userName, false);
                return Redirect(Url.IsLocalUrl(returnUrl) ? returnUrl : "~/");
            }
            ViewBag.Message = "The user name or password is not right, or the account is not approved or is locked out.";
            return View();
        }

        public ActionResult LogOff()
        {
            FormsAuthentication.SignOut();
            return RedirectToAction("LoginInfo");
        }
    }
}
