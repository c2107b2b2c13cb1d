/*
 * Gives administrators list, detail, edit, delete and approve/lock toggle actions over ASP.NET
 * membership records through an Entity Framework context. Each controller instance creates one
 * context in a field, uses it within the action that runs, and disposes it with the controller.
 * Edit copies the user's single stored role into the membership's RoleId for the form, and on post
 * replaces the user's roles with the chosen one before saving. Delete removes the profile,
 * membership and user rows that share one Guid key in a single save. The two toggle actions flip a
 * flag, save, then email the member about the new state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using System.Net.Mail;
using BELROREN.CrawlerWeb2.Helpers;
using BELROREN.CrawlerWeb2.Models;

namespace BELROREN.CrawlerWeb2.Areas.Admin.Controllers
{
    /// <summary>
    /// The attribute on the class applies to every action, so only users in the Administrator role
    /// reach any of them.
    /// </summary>
    [Authorize(Roles = "Administrator")]
    public class MembershipController : Controller
    {
        /// <summary>
        /// One context per controller instance, released in Dispose below.
        /// </summary>
        private Entities db = new Entities(ConfigHelper.EntityConnectionString);

        //
        // GET: /Admin/Membership/
        public ViewResult Index()
        {
            // Include eager-loads the application and user of each row, so the list view can show
            // their fields without a lookup per row.
            var aspnet_membership = db.aspnet_Membership.Include(a => a.aspnet_Applications).Include(a => a.aspnet_Users);
            return View(aspnet_membership.ToList());
        }

        //
        // GET: /Admin/Membership/Details/5
        public ViewResult Details(Guid id)
        {
            aspnet_Membership aspnet_membership = db.aspnet_Membership.Find(id);
            return View(aspnet_membership);
        }

        //
        // GET: /Admin/Membership/Edit/5
        public ActionResult Edit(Guid id)
        {
            var membership = db.aspnet_Membership.Find(id);
            //resolve CrawlerWeb role
            MembershipUser oUser = Membership.GetUser(membership.UserId);
            // The provider key is the user's Guid, the same value the query below matches against
            // the users table.
            Guid userId = (Guid)oUser.ProviderUserKey;
            var matchingCrawlerWebRolesWithUser = from x in db.aspnet_Users
                                                  where x.UserId == userId
                                                  select x;
            if (matchingCrawlerWebRolesWithUser.Any())  //Check for Any is also important, because matchingCrawlerWebRolesWithUser.First() will fail if there are no matches.
            {
                // RoleId is set only when the matched user has at least one role; otherwise it
                // keeps whatever value the entity already holds.
                if (matchingCrawlerWebRolesWithUser.Any(c => c.aspnet_Roles.Any()))
                {
                    //Assumption: User can only have 1 role
                    membership.RoleId = matchingCrawlerWebRolesWithUser.First().aspnet_Roles.First().RoleId;
                }
            }

            // Each SelectList takes the value column, the text column and the membership's current
            // value, which is preselected in the rendered list.
            ViewBag.ApplicationId = new SelectList(db.aspnet_Applications, "ApplicationId", "ApplicationName", membership.ApplicationId);
            ViewBag.UserId = new SelectList(db.aspnet_Users, "UserId", "UserName", membership.UserId);
            ViewBag.ServiceApiId = new SelectList(db.ServiceApis, "Id", "Name", membership.ServiceApiId);
            ViewBag.RoleId = new SelectList(db.aspnet_Roles, "RoleId", "RoleName", membership.RoleId);
            return View(membership);
        }

        //
        // POST: /Admin/Membership/Edit/5
        [HttpPost]
        public ActionResult Edit(aspnet_Membership aspnet_membership)
        {
            // The provider looks up the user by the posted UserId; if none is found, the save is
            // skipped and the form is shown again with the posted values.
            MembershipUser oUser = Membership.GetUser(aspnet_membership.UserId);
            if (oUser != null && oUser.ProviderUserKey != null)
            {
                Guid userId = (Guid)oUser.ProviderUserKey;
                if (ModelState.IsValid)
                {
                    // Marking the posted entity Modified makes SaveChanges write all its mapped
                    // columns from the posted values.
                    db.Entry(aspnet_membership).State = EntityState.Modified;

                    //change to crawlerweb role (must be a 1-1 relationship for this to work)
                    var user = db.aspnet_Users.Single(x => x.UserId == userId);
                    var role = db.aspnet_Roles.Single(x => x.RoleId == aspnet_membership.RoleId);

                    if (user != null)
                    {
                        // Clearing before adding leaves the user with exactly the one role
                        // selected on the form.
                        user.aspnet_Roles.Clear();
                        user.aspnet_Roles.Add(role);
                    }

                    try
                    {
                        // The membership update and the role change are written together by this
                        // single SaveChanges.
                        db.SaveChanges();
                        return RedirectToAction("Index");
                    }
                    catch (System.Data.Entity.Validation.DbEntityValidationException ex)
                    {
                        // Each validation error becomes a model error keyed by its property name,
                        // so the redisplayed form can show it beside that field; errors with no
                        // property fall under the empty key.
                        foreach (var validationError in ex.EntityValidationErrors.SelectMany(e => e.ValidationErrors))
                        {
                            ModelState.AddModelError(validationError.PropertyName ?? string.Empty, validationError.ErrorMessage);
                        }
                    }
                    catch (Exception ex)
                    {
                        ModelState.AddModelError(string.Empty, "Unable to save changes: " + ex.Message);
                    }
                }
                //resolve CrawlerWeb role
                var matchingCrawlerWebRolesWithUser = from x in db.aspnet_Users
                                                      where x.UserId == userId
                                                      select x;
                // Reached after an invalid model or a failed save, this reloads RoleId from the
                // user's roles as held by the context before the form is shown again.
                if (matchingCrawlerWebRolesWithUser.Any(c => c.aspnet_Roles.Any()))  //Check for Any is also important, because matchingCrawlerWebRolesWithUser.First() will fail if there are no matches.
                {
                    //Assumption: User can only have 1 role
                    aspnet_membership.RoleId = matchingCrawlerWebRolesWithUser.First().aspnet_Roles.First().RoleId;
                }
            }
            // The lists are rebuilt here because ViewBag does not carry over from the GET request;
            // this runs whenever the action does not redirect.
            ViewBag.ApplicationId = new SelectList(db.aspnet_Applications, "ApplicationId", "ApplicationName", aspnet_membership.ApplicationId);
            ViewBag.UserId = new SelectList(db.aspnet_Users, "UserId", "UserName", aspnet_membership.UserId);
            ViewBag.ServiceApiId = new SelectList(db.ServiceApis, "Id", "Name", aspnet_membership.ServiceApiId);
            ViewBag.RoleId = new SelectList(db.aspnet_Roles, "RoleId", "RoleName", aspnet_membership.RoleId);
            return View(aspnet_membership);
        }

        //
        // GET: /Admin/Membership/Delete/5
        public ActionResult Delete(Guid id)
        {
            aspnet_Membership aspnet_membership = db.aspnet_Membership.Find(id);
            return View(aspnet_membership);
        }

        //
        // POST: /Admin/Membership/Delete/5
        [HttpPost, ActionName("Delete")]
        public ActionResult DeleteConfirmed(Guid id)
        {
            // Profile, membership and user rows use the same Guid as key; the profile is removed
            // only when one exists, and all removals are applied together by the one SaveChanges
            // below.
            aspnet_Profile aspnet_Profile = db.aspnet_Profile.Find(id);
            if (aspnet_Profile != null)
            {
                db.aspnet_Profile.Remove(aspnet_Profile);
            }

            aspnet_Membership aspnet_membership = db.aspnet_Membership.Find(id);
            db.aspnet_Membership.Remove(aspnet_membership);

            aspnet_Users aspnet_Users = db.aspnet_Users.Find(id);
            db.aspnet_Users.Remove(aspnet_Users);

            db.SaveChanges();
            return RedirectToAction("Index");
        }

        protected override void Dispose(bool disposing)
        {
            // Disposing the context here ties its lifetime to the controller's.
            db.Dispose();
            base.Dispose(disposing);
        }

        public ActionResult ToggleApproveUser(System.Guid id)
        {
            try
            {
                var membership = db.aspnet_Membership.Find(id);
                // The change is saved before the email is built, so the message reflects the
                // stored state and a failed send leaves the change in place.
                membership.IsApproved = !membership.IsApproved; //toggle
                db.SaveChanges();
                string body = string.Format(membership.IsApproved
                    ? "Your account {0} has been approved. Click here to login http://portal.example"
                    : "Your account {0} has been revoked. If this is not correct please contact your administrator."
                    , membership.aspnet_Users.UserName);

                using (MailMessage mailMessage = new MailMessage()
                {
                    From = new MailAddress("noreply@portal.example"),
                    Body = body,
                    Subject = "WelreRia",
                    IsBodyHtml = true
                })
                {
                    // The recipient is the Email stored on the membership; the using block
                    // disposes the message after sending.
                    EmailHelper.SendMail(mailMessage, new List<MailAddress>() { new MailAddress(membership.Email) });
                }
            }
            catch (Exception)
            {
                throw;
            }
            return RedirectToAction("Index");
        }

        public ActionResult ToggleLockedOutUser(System.Guid id)
        {
            try
            {
                var membership = db.aspnet_Membership.Find(id);
                membership.IsLockedOut = !membership.IsLockedOut; //toggle
                // Locking sets the failed-attempt count to 5 and unlocking resets it to 0; for
                // example, toggling a locked user gives IsLockedOut false and count 0, with
                // LastLockoutDate left as it was.
                membership.FailedPasswordAttemptCount = membership.IsLockedOut ? 5 : 0;    //5 is the max
                if (membership.IsLockedOut)
                {
                    // The lockout date is stamped only when locking, using local server time.
                    membership.LastLockoutDate = DateTime.Now;
                }
                db.SaveChanges();
                // The negation picks the unlocked message when IsLockedOut is now false and the
                // locked-out message when it is true.
                string body = string.Format(!membership.IsLockedOut
                    ? "Your account \"{0}\" has been unlocked. Click here to login http://portal.example"
                    : "Your account \"{0}\" has been locked out. If this is not correct please contact your administrator."
                    , membership.aspnet_Users.UserName);

                using (MailMessage mailMessage = new MailMessage()
                {
                    From = new MailAddress("noreply@portal.example"),
                    Body = body,
                    Subject = "WelreRia",
                    IsBodyHtml = true
                })
                {
                    EmailHelper.SendMail(mailMessage, new List<MailAddress>() { new MailAddress(membership.Email) });
                }
            }
            catch (Exception)
            {
                throw;
            }
            return RedirectToAction("Index");
        }
    }
}
