/*
 * Serves paged, sortable searches over crawler URI states and keeps each user's last search
 * settings in a cookie. The POST search reads the form, saves the settings to the cookie and then
 * queries. The GET search reloads those settings, lets the query-string values PageId, field and
 * orderBy override them, and queries again, so paging and sorting links only need to carry those
 * three values. Both search routes fill the same ViewBag keys and pass the settings to DoSearch,
 * which opens a service client for a single SearchUriState call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using BELROREN.CrawlerWeb2.CrawlerSystemApi;
using BELROREN.CrawlerWeb2.Helpers;
using BELROREN.CrawlerWeb2.Models;

namespace BELROREN.CrawlerWeb2.Controllers
{
    public class UnkownController : Controller
    {

        #region private members

        /// <summary>
        /// Holds "Search", which is both the cookie name and, in every RedirectToAction call here,
        /// the action name, so changing it changes both.
        /// </summary>
        private const string CookieName = "Search";
        /// <summary>
        /// Fallback settings when no cookie loads: first page, ten results, sorted by Created,
        /// newest first. They also supply Field and Ascending whenever a GET request omits them.
        /// </summary>
        private readonly UnkownBaseSearchModel _defaultBaseSearch = new UnkownBaseSearchModel { SearchTerm = String.Empty, PageSize = 10, PageId = 0, Field = "Created", Ascending = false };

        #endregion

        //
        // POST: /Unkown/Delete/5

        [HttpPost]
        public ActionResult Delete(int id, FormCollection collection)
        {
            // Any failure while building the client leads to the default view rather than a
            // redirect.
            try
            {
                using (var client =
                    new CrawlerSystemContractClient(
                        new WSHttpBinding("WSHttpBinding_ICrawlerSystemContract"),
                        new System.ServiceModel.EndpointAddress(
                            ConfigHelper.GetServiceApiUrl())))
                {
                   
                }

                // Goes to the Search action, because CookieName is "Search".
                return RedirectToAction(CookieName);
            }
            catch
            {
                return View();
            }
        }

        //
        // GET: /Unkown/DeleteSearchHistory

        public ActionResult DeleteSearchHistory()
        {
            // Uses the same cookie name as Search, so this removes the saved search settings.
            var cookieHelper = new CookieHelper<HostBaseSearchModel>(CookieName, null);
            cookieHelper.DeleteCookie();
            return RedirectToAction(CookieName);
        }

        //
        // GET: /Unkown/Search

        public ActionResult Search()
        {
            var cookieHelper = new CookieHelper<UnkownBaseSearchModel>(CookieName, null);
            var baseSearchSettings = cookieHelper.LoadCookie(_defaultBaseSearch);

            // PageId carries over from the cookie unless it is supplied, while field and orderBy
            // reset to the defaults when absent, so a custom sort lasts only while links keep
            // passing it.
            if (Request["PageId"] != null) { baseSearchSettings.PageId = Int32.Parse(Request["PageId"]); }
            if (Request["field"] != null) { baseSearchSettings.Field = Request["field"]; } else { baseSearchSettings.Field = _defaultBaseSearch.Field; }
            // Only the exact string "Ascending" gives ascending order; for example, "ascending" or
            // "Asc" both give descending.
            if (Request["orderBy"] != null) { baseSearchSettings.Ascending = Request["orderBy"] == "Ascending"; } else { baseSearchSettings.Ascending = _defaultBaseSearch.Ascending; }

            // The view reads the same ViewBag keys from both Search actions, so these assignments
            // must stay in step.
            ViewBag.PageSizeList = new List<int> { 5, 10, 25 };
            // The trim affects only the displayed term; DoSearch still sends the untrimmed value.
            ViewBag.SearchTerm = baseSearchSettings.SearchTerm.Trim();
            ViewBag.PageSize = baseSearchSettings.PageSize;
            ViewBag.PageId = baseSearchSettings.PageId;
            ViewBag.Field = baseSearchSettings.Field;
            ViewBag.Ascending = baseSearchSettings.Ascending;

            var uriSearchResponse = DoSearch(baseSearchSettings);
            return View(uriSearchResponse);
        }

        //
        // POST: /Unkown/Search

        [HttpPost]
        public ActionResult Search(FormCollection collection)
        {
            try
            {
                var searchTerm = collection["SearchTerm"];
                var pageSize = Int32.Parse(collection["PageSize"]);
                // A new search always restarts at the first page.
                const int pageId = 0;
                var field = collection["Field"];
                // Boolean.Parse accepts "True" or "False" in any letter case; a missing or other
                // value throws, and the catch redirects to the GET search.
                var ascending = Boolean.Parse(collection["Ascending"]);

                var baseSearchSettings = new UnkownBaseSearchModel { SearchTerm = searchTerm, PageSize = pageSize, PageId = pageId, Field = field, Ascending = ascending };

                //save cookie
                var cookieHelper = new CookieHelper<UnkownBaseSearchModel>(CookieName, null);
                // The settings are saved before the query runs, so they persist even when the
                // search then fails.
                cookieHelper.SaveCookie(baseSearchSettings);

                ViewBag.PageSizeList = new List<int> { 5, 10, 25 };
                ViewBag.SearchTerm = searchTerm;
                ViewBag.PageSize = pageSize;
                ViewBag.PageId = pageId;
                ViewBag.Field = baseSearchSettings.Field;
                ViewBag.Ascending = baseSearchSettings.Ascending;

                var uriSearchResponse = DoSearch(baseSearchSettings);
                return View(uriSearchResponse);
            }
            catch (Exception)
            {
                // Any parse or service failure sends the user to the GET search, which rebuilds
                // the page from the last saved cookie.
                return RedirectToAction(CookieName);
            }
        }

        /// <summary>
        /// Maps the settings to one page of PageSize matches at PageId, sorted by Field, with a
        /// facet group over "Value". Exceptions from the service call propagate to the calling
        /// action.
        /// </summary>
        private static UriStateSearchResponse DoSearch(UnkownBaseSearchModel baseSearchSettings)
        {
            var uriSearchResponse = new UriStateSearchResponse();

            using (var client =
                new CrawlerSystemContractClient(
                    new WSHttpBinding("WSHttpBinding_ICrawlerSystemContract"),
                    new System.ServiceModel.EndpointAddress(
                        ConfigHelper.GetServiceApiUrl())))
            {
                var searchRequest = new SearchRequest()
                {
                    PageNumber = baseSearchSettings.PageId,
                    PageSize = baseSearchSettings.PageSize,
                    Query = baseSearchSettings.SearchTerm,
                                        SortOrder = new Sort()
                                        {
                                            SortType = SortTypes.Field,
                                            Field = baseSearchSettings.Field,
                                            OrderBy = baseSearchSettings.Ascending ? SortOrderTypes.Ascending : SortOrderTypes.Descending
                                        },
                                        FacetGroups = new[]
                {
                    new FacetGroup()
                    {
                        Fields = new[]
                        {
                            "Value"
                        }
                    }
                },
                };
                uriSearchResponse = client.SearchUriState(UserHelper.GetWebServiceUser, searchRequest);
            }

            return uriSearchResponse;
        }

        /// <summary>
        /// Asks for one result with a query such as "Id: 42" and returns an empty match when
        /// nothing is found. It builds the client with its parameterless constructor, not with the
        /// binding and URL that DoSearch uses.
        /// </summary>
        private static UriStateSearchMatch GetSingleHostFromSearch(int id)
        {
            var uriMatch = new UriStateSearchMatch();
            using (var client = new CrawlerSystemContractClient())
            {
                var searchRequest = new SearchRequest()
                {
                    PageNumber = 0,
                    PageSize = 1,
                    Query = "Id: " + id
                };
                var searchResponse = client.SearchUriState(UserHelper.GetWebServiceUser, searchRequest);

                // Only the first match is kept.
                if (searchResponse.Matches.Any()) uriMatch = searchResponse.Matches.First();
            }
            return uriMatch;
        }
    }
}
