/*
 * Creates, shows, edits and deletes service API records through Entity Framework, with one context
 * per controller instance that Dispose releases. The Create form starts with a default URI. POST
 * actions write only when model binding validated the input; otherwise they redisplay the posted
 * object. Create and Edit set their timestamps from the server's local clock, not from the form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BELROREN.CrawlerWeb2.Models;
using BELROREN.CrawlerWeb2.Helpers;
using BELROREN.CrawlerWeb2.Properties;

namespace BELROREN.CrawlerWeb2.Areas.Admin.Controllers
{ 
    public class ServiceApiController : Controller
    {
        private Entities db = new Entities(ConfigHelper.EntityConnectionString);

        //
        // GET: /Admin/ServiceApi/

        public ViewResult Index()
        {
            return View(db.ServiceApis.ToList());
        }

        //
        // GET: /Admin/ServiceApi/Details/5

        public ViewResult Details(int id)
        {
            ServiceApis serviceapi = db.ServiceApis.Find(id);
            return View(serviceapi);
        }

        //
        // GET: /Admin/ServiceApi/Create

        public ActionResult Create()
        {
            // The default URI comes from Settings.Default, and the user can change it before
            // posting.
            var serviceApi = new ServiceApis() { Uri = Settings.Default.DefaultServiceApiUri };
            return View(serviceApi);
        } 

        //
        // POST: /Admin/ServiceApi/Create

        [HttpPost]
        public ActionResult Create(ServiceApis serviceapi)
        {
            if (ModelState.IsValid)
            {
                // The two dates come from separate clock reads, so they can differ slightly.
                serviceapi.CreatedDate = DateTime.Now;
                serviceapi.ModifiedDate = DateTime.Now;
                db.ServiceApis.Add(serviceapi);
                db.SaveChanges();
                return RedirectToAction("Index");  
            }

            return View(serviceapi);
        }
        
        //
        // GET: /Admin/ServiceApi/Edit/5
 
        public ActionResult Edit(int id)
        {
            ServiceApis serviceapi = db.ServiceApis.Find(id);
            return View(serviceapi);
        }

        //
        // POST: /Admin/ServiceApi/Edit/5

        [HttpPost]
        public ActionResult Edit(ServiceApis serviceapi)
        {
            if (ModelState.IsValid)
            {
                serviceapi.ModifiedDate = DateTime.Now;
                // Modified state writes every column of the bound entity, including CreatedDate,
                // which keeps whatever value the form posted back.
                db.Entry(serviceapi).State = EntityState.Modified;
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            return View(serviceapi);
        }

        //
        // GET: /Admin/ServiceApi/Delete/5
 
        public ActionResult Delete(int id)
        {
            ServiceApis serviceapi = db.ServiceApis.Find(id);
            return View(serviceapi);
        }

        //
        // POST: /Admin/ServiceApi/Delete/5

        [HttpPost, ActionName("Delete")]
        public ActionResult DeleteConfirmed(int id)
        {            
            // A POST to Delete is routed here by ActionName, because a second Delete(int) would
            // clash with the GET's signature.
            ServiceApis serviceapi = db.ServiceApis.Find(id);
            db.ServiceApis.Remove(serviceapi);
            db.SaveChanges();
            return RedirectToAction("Index");
        }

        protected override void Dispose(bool disposing)
        {
            db.Dispose();
            base.Dispose(disposing);
        }
    }
}
