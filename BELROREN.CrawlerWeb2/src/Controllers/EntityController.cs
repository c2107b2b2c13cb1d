/*
 * Serves a paged, sortable entity search whose settings persist in a cookie, plus detail, preview
 * and METS views of one entity. The GET Search starts from cookie or default settings, can add a
 * WatchPointId filter, takes page and sort overrides from the request, copies them into ViewBag
 * and runs DoSearch. The POST Search builds fresh settings from the form at page 0, saves them to
 * the cookie, then searches the same way. DoSearch turns the settings into a SearchRequest for the
 * crawler service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Web;
using System.Web.Mvc;
using BELROREN.CrawlerWeb2.CrawlerSystemApi;
using BELROREN.CrawlerWeb2.Helpers;
using BELROREN.CrawlerWeb2.Models;

namespace BELROREN.CrawlerWeb2.Controllers
{
    [Authorize]
    public class EntityController : Controller
    {
        /// <summary>
        /// Names the cookie that holds the search settings; its value also matches the Search
        /// action, so it serves as the redirect target.
        /// </summary>
        private const string CookieName = "Search";
        // Initial values for the search settings

        private readonly EntityBaseSearchModel _defaultBaseSearch = new EntityBaseSearchModel
                    {
                        SearchTerm = string.Empty,
                        PageSize = 10,
                        PageId = 0,
                        Field = "Id",
                        Ascending = false,
                    };

        /// <summary>
        /// Main Search window
        /// </summary>
        /// <returns></returns>
        public ActionResult Search(int? id)
        {
            // Get the default settings
            var cookie = new CookieHelper<EntityBaseSearchModel>(CookieName);
            var baseSearch = cookie.LoadCookie(_defaultBaseSearch);

            // Set teh search term
            if (id != null)
            {
                // The id is appended to whatever term was saved: saved "river" with id 7 gives
                // "river WatchPointId:7", and an empty term gives " WatchPointId:7", whose leading
                // space is trimmed only in the ViewBag copy.
                baseSearch.SearchTerm = baseSearch.SearchTerm + " WatchPointId:" + id;
            }

            // Override with the ones from the form
            if (Request["PageId"] != null)
            {
                // PageId keeps the cookie value unless the request supplies one; a non-numeric
                // value makes int.Parse throw a FormatException.
                baseSearch.PageId = int.Parse(Request["PageId"]);
            }

            // Sort field and direction do not keep cookie values: without request values they fall
            // back to "Id" and descending.
            baseSearch.Field = Request["field"] ?? _defaultBaseSearch.Field;

            if (Request["orderBy"] != null)
                baseSearch.Ascending = Request["orderBy"] == "Ascending";
            else
                baseSearch.Ascending = _defaultBaseSearch.Ascending;

            // These are the page sizes the view offers; the GET takes the chosen size only from
            // the cookie and never from the request.
            ViewBag.PageSizeList = new List<int>() { 5, 10, 25 };
            ViewBag.SearchTerm = baseSearch.SearchTerm.Trim();
            ViewBag.PageSize = baseSearch.PageSize;
            ViewBag.PageId = baseSearch.PageId;
            ViewBag.Field = baseSearch.Field;
            ViewBag.Ascending = baseSearch.Ascending;


            // do the search
            var result = DoSearch(baseSearch);
            return View(result);
        }

        // POST: /Entity/Search/
        // Used to Post the results of the search form back to the server to do the search

        [HttpPost]
        public ActionResult Search(FormCollection collection)
        {
            // A parse failure on PageSize or Ascending, or any failure in the search, lands in the
            // catch and redirects to the GET Search.
            try
            {
                // Get the values back
                string searchTerm = collection["SearchTerm"];
                int pageSize = int.Parse(collection["PageSize"]);
                string field = collection["Field"];
                bool ascending = bool.Parse(collection["Ascending"]);

                // create data object
                var baseSearch = new EntityBaseSearchModel { SearchTerm = searchTerm, PageSize = pageSize, PageId = 0, Field = field, Ascending = ascending };
                // PageId is forced to 0 so a changed search starts on the first page; the settings
                // are saved before searching, so they persist even if the search then fails.
                var cookie = new CookieHelper<EntityBaseSearchModel>(CookieName);
                // save in cookie
                cookie.SaveCookie(baseSearch);

                ViewBag.PageSizeList = new List<int>() { 5, 10, 25 };
                ViewBag.SearchTerm = searchTerm;
                ViewBag.PageSize = pageSize;
                ViewBag.PageId = 0;
                ViewBag.Field = baseSearch.Field;
                ViewBag.Ascending = baseSearch.Ascending;

                // do the search
                var result = DoSearch(baseSearch);

                return View(result);
            }
            catch (Exception )
            {
                return RedirectToAction(CookieName);
            }
        }

        /// <summary>
        /// Search for objects
        /// </summary>
        /// <param name="baseSearchSettings"></param>
        /// <returns></returns>
        private static BlogSearchResponse DoSearch(BaseSearchModel baseSearchSettings)
        {
            using (var clientMain = ServiceHelper.GetClient())
            {
                // Sorting is always by field, and the Ascending flag chooses ascending or
                // descending order.
                var request = new SearchRequest()
                {
                    PageNumber = baseSearchSettings.PageId,
                    PageSize = baseSearchSettings.PageSize,
                    Query = baseSearchSettings.SearchTerm,
                    SortOrder = new Sort
                    {
                        SortType = SortTypes.Field,
                        Field = baseSearchSettings.Field,
                        OrderBy = baseSearchSettings.Ascending ? SortOrderTypes.Ascending : SortOrderTypes.Descending
                    }
                };
                var searchResponse = clientMain.SearchEntities(clientMain.User, request);
                return searchResponse;
            }
        }

        /// <summary>
        /// Show the entity
        /// </summary>
        /// <param name="id">Id to display</param>
        /// <returns></returns>
        public ActionResult Details(int id)
        {
            // Builds its client from a named WSHttpBinding configuration and the URL from
            // ConfigHelper, and calls as UserHelper.GetWebServiceUser, unlike the other actions,
            // which use ServiceHelper.GetClient and its User.
            using (var client = new CrawlerSystemContractClient(new WSHttpBinding("WSHttpBinding_ICrawlerSystemContract"), new EndpointAddress(ConfigHelper.GetServiceApiUrl())))
            {
                var entity = client.GetEntity(UserHelper.GetWebServiceUser, id);
                return View(entity);
            }
        }

        /// <summary>
        /// Preview the entity
        /// </summary>
        /// <param name="id">Id to display</param>
        /// <returns></returns>
        public ActionResult Preview(int id)
        {
            using (var client = ServiceHelper.GetClient())
            {
                var entity = client.GetEntity(client.User, id);
                return View(entity);
            }
        }

        /// <summary>
        /// Preview the METS document of the entity
        /// </summary>
        /// <param name="id">Id to display</param>
        /// <returns></returns>
        public ActionResult PreviewMets(int id)
        {
            using (var client = ServiceHelper.GetClient())
            {
                // Fetches the entity's METS document rather than the entity itself and uses it as
                // the view model.
                var entity = client.GetMetsDocument(client.User, id);
                return View(entity);
            }
        }


        /// <summary>
        /// Delete the search history
        /// </summary>
        /// <returns>To the search action</returns>
        public ActionResult DeleteSearchHistory()
        {
            // Get the cookie
            var cookie = new CookieHelper<EntityBaseSearchModel>(CookieName);
            //delete it
            cookie.DeleteCookie();

            // Redirects to the GET Search, which now runs without saved settings.
            return RedirectToAction(CookieName);
        }
    }
}
