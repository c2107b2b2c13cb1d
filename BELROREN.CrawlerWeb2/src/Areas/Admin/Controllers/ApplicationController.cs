/*
 * Lists, shows, creates and edits application records through Entity Framework, each linked to a
 * service API. One context per controller instance serves every action and is released when the
 * controller is disposed. GET actions fill a service API drop-down for the view. POST actions save
 * only when model binding validated the input; otherwise they rebuild that drop-down and redisplay
 * the form for correction.
 */
using System;
using System.Data;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BELROREN.CrawlerWeb2.Models;
using System.Data.Entity;
using System.Web.Security;
using BELROREN.CrawlerWeb2.Helpers;

namespace BELROREN.CrawlerWeb2.Areas.Admin.Controllers
{
    /// <summary>
    /// Only authenticated users in the Administrator role reach any action here.
    /// </summary>
    [System.Web.Mvc.Authorize(Roles = "Administrator")]
    public class ApplicationController : Controller
    {
        private Entities db = new Entities(ConfigHelper.EntityConnectionString);

        //
        // GET: /Admin/Application/

        public ViewResult Index()
        {
            // Include eager-loads each application's ServiceApis navigation, so the list view can
            // show it without a query per row.
            var aspnet_applications = db.aspnet_Applications.Include(a => a.ServiceApis);
            return View(aspnet_applications.ToList());
        }

        //
        // GET: /Admin/Application/Details/5

        public ViewResult Details(Guid id)
        {
            var aspnet_applications = db.aspnet_Applications.Find(id);
            return View(aspnet_applications);
        }

        //
        // GET: /Admin/Application/Create

        public ActionResult Create()
        {
            ViewBag.ServiceApiId = new SelectList(db.ServiceApis, "Id", "Name");
            return View();
        }

        //
        // POST: /Admin/Application/Create

        [HttpPost]
        public ActionResult Create(aspnet_Applications aspnet_applications)
        {
            if (ModelState.IsValid)
            {
                // The key is generated here rather than taken from the posted form, so each
                // created application gets a fresh Guid.
                aspnet_applications.ApplicationId = Guid.NewGuid();
                db.aspnet_Applications.Add(aspnet_applications);
                db.SaveChanges();
                return RedirectToAction("Index");  
            }

            ViewBag.ServiceApiId = new SelectList(db.ServiceApis, "Id", "Name", aspnet_applications.ServiceApiId);
            return View(aspnet_applications);
        }
        
        //
        // GET: /Admin/Application/Edit/5
        public ActionResult Edit(Guid id)
        {
            aspnet_Applications aspnet_applications = db.aspnet_Applications.Find(id);
            ViewBag.ServiceApiId = new SelectList(db.ServiceApis, "Id", "Name", aspnet_applications.ServiceApiId);
            return View(aspnet_applications);
        }

        //
        // POST: /Admin/Application/Edit/5

        [HttpPost]
        public ActionResult Edit(aspnet_Applications aspnet_applications)
        {
            if (ModelState.IsValid)
            {
                // Marking the detached, form-bound entity Modified makes SaveChanges write all its
                // columns, so fields absent from the post are saved as their defaults.
                db.Entry(aspnet_applications).State = EntityState.Modified;
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            ViewBag.ServiceApiId = new SelectList(db.ServiceApis, "Id", "Name", aspnet_applications.ServiceApiId);
            return View(aspnet_applications);
        }

        protected override void Dispose(bool disposing)
        {
            db.Dispose();
            base.Dispose(disposing);
        }
    }
}
