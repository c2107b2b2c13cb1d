/*
 * Admin MVC controller for records that link a user, a role and a service API to an API key.
 * Non-administrators see only their own records and may edit or delete only their own, matched
 * against the membership ProviderUserKey. Details, Edit and Delete take the key Base64-encoded in
 * the id segment, decode it with ParseApiKeyFromBase64Encoding and load the first record with that
 * key. One Entities context serves all actions of a controller instance and is released in
 * Dispose, while Select opens its own context to set the chosen service on a membership row.
 */
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Web.Mvc;
using System.Web.Security;
using BELROREN.CrawlerWeb2.Helpers;
using BELROREN.CrawlerWeb2.Models;

namespace BELROREN.CrawlerWeb2.Areas.Admin.Controllers
{
	[Authorize]
	public class UserToServiceMappingController : Controller
	{
		/// <summary>
		/// Shared by every action of this controller instance, so entities loaded in one step stay
		/// tracked for the later SaveChanges.
		/// </summary>
		private Entities db = new Entities(ConfigHelper.EntityConnectionString);

		//
		// GET: /Admin/UserToServiceMapping/

		public ViewResult Index()
		{
			// Include loads the role, user and service rows in the same query, so the view can
			// show their names.
			IQueryable<UserToServiceMapping> usertoservicemapping = db.UserToServiceMapping.Include(u => u.aspnet_Roles).Include(u => u.aspnet_Users).Include(u => u.ServiceApis);
			if (!User.IsInRole("Administrator"))
			{
				// The cast assumes the membership provider keys users by Guid.
				var userId = (System.Guid)Membership.GetUser().ProviderUserKey;
				usertoservicemapping = usertoservicemapping.Where(x => x.UserId == userId);
			}

			return View(usertoservicemapping.ToList());
		}

		//
		// GET: /Admin/UserToServiceMapping/Details/5

		public ViewResult Details(string id)
		{
			string apiKey = ParseApiKeyFromBase64Encoding(id);
			// First throws InvalidOperationException when no record has the decoded key.
			UserToServiceMapping usertoservicemapping = db.UserToServiceMapping.First(x => x.ApiKey == apiKey);
			return View(usertoservicemapping);
		}

		//
		// GET: /Admin/UserToServiceMapping/Create

		public ActionResult Create()
		{
			// Each ViewBag key matches a model property name, which lets the view's drop-down
			// helpers bind to it.
			ViewBag.RoleId = new SelectList(db.aspnet_Roles, "RoleId", "RoleName");
			ViewBag.UserId = new SelectList(db.aspnet_Users, "UserId", "UserName");
			ViewBag.ServiceApiId = new SelectList(db.ServiceApis, "Id", "Name");

			// The key is generated before the form is shown, so the posted model already carries
			// it.
			var usertoservicemapping = new UserToServiceMapping
					{
						ApiKey = SecurityHelper.CreateUniqueId(32)
					};
			return View(usertoservicemapping);
		}

		//
		// POST: /Admin/UserToServiceMapping/Create

		[HttpPost]
		public ActionResult Create(UserToServiceMapping usertoservicemapping)
		{
			if (ModelState.IsValid) {
				usertoservicemapping.CreatedDate = System.DateTime.Now;
				// A non-administrator's posted UserId is overwritten, so they can create records
				// only for themselves.
				if (!User.IsInRole("Administrator"))
					usertoservicemapping.UserId = (System.Guid)Membership.GetUser().ProviderUserKey;
				db.UserToServiceMapping.Add(usertoservicemapping);
				db.SaveChanges();
				return RedirectToAction("Index");  
			}

			// ViewBag does not survive the post, so the lists are rebuilt with the posted values
			// preselected.
			ViewBag.RoleId = new SelectList(db.aspnet_Roles, "RoleId", "RoleName", usertoservicemapping.RoleId);
			ViewBag.UserId = new SelectList(db.aspnet_Users, "UserId", "UserName", usertoservicemapping.UserId);
			ViewBag.ServiceApiId = new SelectList(db.ServiceApis, "Id", "Name", usertoservicemapping.ServiceApiId);
			return View(usertoservicemapping);
		}

		//
		// GET: /Admin/UserToServiceMapping/Edit/5

		public ActionResult Edit(string id)
		{
			string apiKey = ParseApiKeyFromBase64Encoding(id);
			UserToServiceMapping usertoservicemapping = db.UserToServiceMapping.First(x => x.ApiKey == apiKey);
			ViewBag.RoleId = new SelectList(db.aspnet_Roles, "RoleId", "RoleName", usertoservicemapping.RoleId);
			ViewBag.UserId = new SelectList(db.aspnet_Users, "UserId", "UserName", usertoservicemapping.UserId);
			ViewBag.ServiceApiId = new SelectList(db.ServiceApis, "Id", "Name", usertoservicemapping.ServiceApiId);
			return View(usertoservicemapping);
		}

		//
		// POST: /Admin/UserToServiceMapping/Edit/5

		[HttpPost]
		public ActionResult Edit(UserToServiceMapping usertoservicemapping)
		{
			if (ModelState.IsValid)
			{
				// Attaching as Modified makes SaveChanges update every column from the posted
				// values.
				db.Entry(usertoservicemapping).State = EntityState.Modified;
				if (!User.IsInRole("Administrator"))
				{
					var userId = (System.Guid)Membership.GetUser().ProviderUserKey;
					// The owner is read from the stored row rather than the posted one; the result
					// is null when no row with that key exists.
					var stored = db.Entry(usertoservicemapping).GetDatabaseValues();
					if (stored == null || !userId.Equals(stored["UserId"]))
						return new HttpUnauthorizedResult();
					// Pins the owner so a non-administrator cannot hand the record to another
					// user.
					usertoservicemapping.UserId = userId;
				}
				db.SaveChanges();
				return RedirectToAction("Index");
			}
			ViewBag.RoleId = new SelectList(db.aspnet_Roles, "RoleId", "RoleName", usertoservicemapping.RoleId);
			ViewBag.UserId = new SelectList(db.aspnet_Users, "UserId", "UserName", usertoservicemapping.UserId);
			ViewBag.ServiceApiId = new SelectList(db.ServiceApis, "Id", "Name", usertoservicemapping.ServiceApiId);
			return View(usertoservicemapping);
		}

		//
		// GET: /Admin/UserToServiceMapping/Delete/5

		public ActionResult Delete(string id)
		{
			string apiKey = ParseApiKeyFromBase64Encoding(id);
			UserToServiceMapping usertoservicemapping = db.UserToServiceMapping.First(x => x.ApiKey == apiKey);
			return View(usertoservicemapping);
		}

		//
		// POST: /Admin/UserToServiceMapping/Delete/5

		[HttpPost, ActionName("Delete")]
		public ActionResult DeleteConfirmed(string id)
		{
			string apiKey = ParseApiKeyFromBase64Encoding(id);
			UserToServiceMapping usertoservicemapping = db.UserToServiceMapping.First(x => x.ApiKey == apiKey);
			// Ownership is checked against the loaded record before removal.
			if (!User.IsInRole("Administrator") && usertoservicemapping.UserId != (System.Guid)Membership.GetUser().ProviderUserKey)
				return new HttpUnauthorizedResult();
			db.UserToServiceMapping.Remove(usertoservicemapping);
			db.SaveChanges();
			return RedirectToAction("Index");
		}

		protected override void Dispose(bool disposing)
		{
			db.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// new Guid throws FormatException for a malformed userId, and Single throws unless exactly
		/// one membership row matches.
		/// </summary>
		public ActionResult Select(int id, string userId)
		{
			using (var context = new Entities(ConfigHelper.EntityConnectionString))
			{
				var userGuid = new System.Guid(userId);
				if (!User.IsInRole("Administrator") && userGuid != (System.Guid)Membership.GetUser().ProviderUserKey)
					return new HttpUnauthorizedResult();
				var aspnet_Membership = context.aspnet_Membership.Single(x => x.UserId == userGuid);
				aspnet_Membership.ServiceApiId = id;
				context.SaveChanges();
			}
			return RedirectToAction("Index");
		}

		private string ParseApiKeyFromBase64Encoding(string apiKey)
		{
			// FromBase64String throws FormatException on invalid input; for example "QUJD" decodes
			// to bytes 65, 66, 67, giving "ABC", while bytes above 127 become "?".
			byte[] data = System.Convert.FromBase64String(apiKey);
			return System.Text.ASCIIEncoding.ASCII.GetString(data);
		}
	}
}
