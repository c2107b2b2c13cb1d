/*
 * Serves the watch point pages: a paged, sortable, faceted search list plus details, edit and
 * delete views, all backed by a remote crawler service. Search settings live in a browser cookie;
 * the POST search saves them, and the GET search loads them and then applies query-string
 * overrides for page, sort field and sort order. Each service call opens its own client, acting as
 * the current web service user, against the endpoint address that ConfigHelper resolves for that
 * user. Edit and delete end by redirecting to the search list filtered to the entry's host.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using System.ServiceModel;
using BELROREN.CrawlerWeb2.CrawlerSystemApi;
using BELROREN.CrawlerWeb2.Helpers;
using BELROREN.CrawlerWeb2.Models;

namespace BELROREN.CrawlerWeb2.Controllers
{
    [Authorize]
    public class WatchPointController : Controller
    {
        /// <summary>
        /// Settings used when no cookie exists: empty term, 10 rows, first page, sorted by Id
        /// descending. Search also falls back to its Field and Ascending whenever the query string
        /// omits them.
        /// </summary>
        private readonly WatchPointBaseSearchModel _defaultBaseSearch = new WatchPointBaseSearchModel
                                                   {
                                                       SearchTerm = string.Empty,
                                                       PageSize = 10,
                                                       PageId = 0,
                                                       Field = "Id",
                                                       Ascending = false
                                                   };

        /// <summary>
        /// Also used as the action name in every RedirectToAction here, so "Search" names both the
        /// cookie and the list action.
        /// </summary>
        private const string CookieName = "Search";
        /// <summary>
        /// The optional id appends a "filterField:id" filter, e.g. id 7 gives " HostId:7"; the leading
        /// space is trimmed only for display. The query key "field" is the sort field.
        /// </summary>
        public ActionResult Search(int? id, string filterField = "HostId")
        {
            var cookieHelper = new CookieHelper<WatchPointBaseSearchModel>(CookieName);
            // LoadCookie deserializes a fresh object from the cookie value, so the changes made
            // below apply to this request only and never reach the cookie or the default field.
            var baseSearchSettings = cookieHelper.LoadCookie(_defaultBaseSearch);
            if (id != null)
                baseSearchSettings.SearchTerm += string.Format(" {0}:{1}", filterField, id); 

            // A page id from the query string replaces the stored one; int.Parse throws if it is
            // not a number.
            if (Request["PageId"] != null)
                baseSearchSettings.PageId = int.Parse(Request["PageId"]);

            if (Request["field"] != null)
            {
                baseSearchSettings.Field = Request["field"];
            }
            else
            {
                // A missing "field" key resets the sort to "Id" rather than keeping the cookie's
                // stored field.
                baseSearchSettings.Field = _defaultBaseSearch.Field;
            }

            if (Request["orderBy"] != null)
            {
                // Only the exact text "Ascending" sorts ascending; any other value sorts
                // descending.
                baseSearchSettings.Ascending = Request["orderBy"] == "Ascending";
            }
            else
            {
                baseSearchSettings.Ascending = _defaultBaseSearch.Ascending;
            }


            ViewBag.PageSizeList = new List<int>() { 5, 10, 25 };
            // Trim drops the leading space that the host filter adds when the stored term was
            // empty, e.g. " HostId:7" shows as "HostId:7".
            ViewBag.SearchTerm = baseSearchSettings.SearchTerm.Trim();
            ViewBag.PageSize = baseSearchSettings.PageSize;
            ViewBag.PageId = baseSearchSettings.PageId;
            ViewBag.Field = baseSearchSettings.Field;
            ViewBag.Ascending = baseSearchSettings.Ascending;
       
            var responce = DoSearch(baseSearchSettings);
            return View(responce);
        }

        [HttpPost]
        public ActionResult Search(FormCollection collection)
        {
            // Any failure, whether from parsing the form or from the service call, redirects to
            // the GET Search, which reloads the last saved settings.
            try
            {
                var term = collection["SearchTerm"];
                var pageSize = int.Parse(collection["PageSize"]);
                // A new search always starts on the first page.
                var pageId = 0;
                var field = collection["Field"];
                var ascending = bool.Parse(collection["Ascending"]);

                var baseSearch = new WatchPointBaseSearchModel { SearchTerm = term, PageSize = pageSize, PageId = pageId, Field = field, Ascending = ascending};
                var cookieHelper = new CookieHelper<WatchPointBaseSearchModel>(CookieName);
                // Saved before searching, so these settings persist for the next GET Search even
                // if the service call then fails.
                cookieHelper.SaveCookie(baseSearch);

                ViewBag.PageSizeList = new List<int>() { 5, 10, 25 };
                ViewBag.SearchTerm = term;
                ViewBag.PageSize = pageSize;
                ViewBag.PageId = pageId;
                ViewBag.Field = baseSearch.Field;
                ViewBag.Ascending = baseSearch.Ascending;


                var responce = DoSearch(baseSearch);
                return View(responce);
            }
            catch (Exception)
            {
                return RedirectToAction(CookieName);
            }
        }


        public ActionResult Details(int id)
        {
            using (var client = new CrawlerSystemContractClient(new WSHttpBinding("WSHttpBinding_ICrawlerSystemContract"), 
                new EndpointAddress(ConfigHelper.GetServiceApiUrl())))
            {
                return View(client.GetWatchPoint(UserHelper.GetWebServiceUser, id));
            }
        } 

        public ActionResult Edit(int id)
        {
            using (var client = new CrawlerSystemContractClient(new WSHttpBinding("WSHttpBinding_ICrawlerSystemContract"),
                   new EndpointAddress(ConfigHelper.GetServiceApiUrl())))
            {
                return View(client.GetWatchPoint(UserHelper.GetWebServiceUser, id));
            }
        }

        [HttpPost]
        public ActionResult Edit(int id, FormCollection collection)
        {
            try
            {
                using (var client = new CrawlerSystemContractClient(new WSHttpBinding("WSHttpBinding_ICrawlerSystemContract"), 
                    new EndpointAddress(ConfigHelper.GetServiceApiUrl())))
                {
                    // The entry is fetched and the posted form values are applied to it.
                    var watchPoint = client.GetWatchPoint(UserHelper.GetWebServiceUser, id);
                    // UpdateModel copies the matching posted fields onto the fetched entry, so
                    // fields absent from the form keep their stored values.
                    UpdateModel(watchPoint, collection);
                    client.UpdateWatchPoint(UserHelper.GetWebServiceUser, watchPoint);
                    // Redirects to Search with id set to the host, giving the filtered list "
                    // HostId:<host>".
                    return RedirectToAction(CookieName, new { id = watchPoint.HostId });
                }
            }
            catch
            {
                // The view is returned without a model.
                return View();
            }
        }
        

        public ActionResult Delete(int id)
        {
            using (var client = new CrawlerSystemContractClient(new WSHttpBinding("WSHttpBinding_ICrawlerSystemContract"), 
                new EndpointAddress(ConfigHelper.GetServiceApiUrl())))
            {
                return View(client.GetWatchPoint(UserHelper.GetWebServiceUser, id));
            }
        }

        [HttpPost]
        public ActionResult Delete(int id, FormCollection collection)
        {
            try
            {
                int hostId;
                using (var client = new CrawlerSystemContractClient(new WSHttpBinding("WSHttpBinding_ICrawlerSystemContract"), 
                    new EndpointAddress(ConfigHelper.GetServiceApiUrl())))
                {
                    var watchPoint = client.GetWatchPoint(UserHelper.GetWebServiceUser, id);
                    // The host id is read before the delete because the entry is gone afterwards
                    // and the redirect needs it.
                    hostId = watchPoint.HostId;
                    client.DeleteWatchPoint(UserHelper.GetWebServiceUser, id);
                }

                return RedirectToAction(CookieName, new { id = hostId });
            }
            catch
            {
                return View();
            }
        }

        /// <summary>
        /// Static and independent of request state; it maps the settings onto a service query and
        /// closes the client before returning the response.
        /// </summary>
        public static WatchpointSearchResponse DoSearch(WatchPointBaseSearchModel baseSearchSettings)
        {
            SearchRequest searchRequest;
            WatchpointSearchResponse responce;
            using (var client = new CrawlerSystemContractClient(new WSHttpBinding("WSHttpBinding_ICrawlerSystemContract"),
                new EndpointAddress(ConfigHelper.GetServiceApiUrl())))
            {
                searchRequest = new SearchRequest
                {
                    PageNumber = baseSearchSettings.PageId,
                    PageSize = baseSearchSettings.PageSize,
                    Query = baseSearchSettings.SearchTerm,
                    SortOrder = new Sort
                        {
                            SortType = SortTypes.Field,
                            Field = baseSearchSettings.Field,
                            OrderBy = baseSearchSettings.Ascending ? SortOrderTypes.Ascending : SortOrderTypes.Descending
                        },
                    FacetGroups = new[] 
                            {
                                new FacetGroup()
                                {
                                    Fields = new[] {"State"}
                                },
                                new FacetGroup()
                                {
                                    Fields = new[] {"StatusCode"}
                                },
                                new FacetGroup()
                                {
                                    Fields = new[] {"LastExceptionType"}
                                }
                            }
                };


                responce = client.SearchWatchPoints(UserHelper.GetWebServiceUser, searchRequest);
            }
            return responce;
        }


        public ActionResult DeleteSearchHistory()
        {
            var cookieHelper = new CookieHelper<WatchPointBaseSearchModel>(CookieName);
            // Expires the whole cookie; the redirected Search then finds no cookie and starts
            // again from the defaults.
            cookieHelper.DeleteCookie();
            return RedirectToAction(CookieName);
        }
    }
}
