/*
 * Lets signed-in users page, sort and search hosts through the crawler WCF service, and view, edit
 * and delete single hosts. The search settings (term, page size, page, sort field and direction)
 * are kept in a cookie. The POST search writes that cookie, the GET search reads it and applies
 * link parameters on top, and DeleteSearchHistory removes it. Both search actions pass the
 * settings to DoSearch, which turns them into a SearchRequest. Details, Edit and Delete each fetch
 * one host by running a search for "Id: " plus the id with a page size of one.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Web.Mvc;
using BELROREN.CrawlerWeb2.CrawlerSystemApi;
using BELROREN.CrawlerWeb2.Helpers;
using BELROREN.CrawlerWeb2.Models;

#endregion

namespace BELROREN.CrawlerWeb2.Controllers
{
    /// <summary>
    /// Every action in this controller needs an authenticated user.
    /// </summary>
    [Authorize]
    public class HostController : Controller
    {
        /// <summary>
        /// Names the cookie that holds the saved search settings. Because its value matches the
        /// action name, it is also used as the redirect target for RedirectToAction.
        /// </summary>
        private const string CookieName = "Search";

        //Default search object.
        private readonly HostBaseSearchModel _defaultBaseSearch = new HostBaseSearchModel
            {
                SearchTerm = string.Empty,
                PageSize = 10,
                PageId = 0,
                Field = "Id",
                Ascending = false
            };

        /// <summary>
        /// Cookie settings are loaded first and query-string values then override them. Field and
        /// orderBy fall back to the defaults whenever they are absent, so a saved sort does not
        /// carry over into a plain GET.
        /// </summary>
        public ActionResult Search()
        {
            var helper = new CookieHelper<HostBaseSearchModel>(CookieName);

            HostBaseSearchModel baseSearchSettings = helper.LoadCookie(_defaultBaseSearch);

            //override certain settings if user has submitted the page using an anchor tag.
            if (Request["PageId"] != null)
            {
                // The value must be an integer string, because int.Parse throws on anything else
                // and this action has no catch.
                baseSearchSettings.PageId = int.Parse(Request["PageId"]);
            }

            // Example: a cookie holding Field "Name" and a link of ?PageId=2&orderBy=Ascending
            // give PageId 2, Field "Id" from the defaults, and Ascending true.
            if (Request["field"] != null)
            {
                baseSearchSettings.Field = Request["field"];
            }
            else
            {
                baseSearchSettings.Field = _defaultBaseSearch.Field;
            }

            if (Request["orderBy"] != null)
            {
                // Any orderBy value other than the exact string "Ascending", including
                // "ascending", gives a descending sort.
                baseSearchSettings.Ascending = (Request["orderBy"] == "Ascending");
            }
            else
            {
                baseSearchSettings.Ascending = _defaultBaseSearch.Ascending;
            }


            // Page sizes offered by the view's selector.
            ViewBag.PageSizeList = new List<int> {5, 10, 25};

            // Only the displayed term is trimmed, and DoSearch still sends the untrimmed
            // SearchTerm as the query.
            ViewBag.SearchTerm = baseSearchSettings.SearchTerm.Trim();
            ViewBag.PageSize = baseSearchSettings.PageSize;
            ViewBag.PageId = baseSearchSettings.PageId;
            ViewBag.Field = baseSearchSettings.Field;
            ViewBag.Ascending = baseSearchSettings.Ascending;

            HostSearchResponse result = DoSearch(baseSearchSettings);

            return View(result);
        }

        [HttpPost]
        public ActionResult Search(FormCollection collection)
        {
            // A missing or non-numeric PageSize, or a non-boolean Ascending, throws here. The
            // catch then sends the user back to the GET Search, which uses whatever cookie was
            // saved before.
            try
            {
                //save any / all search criteria submitted to next stage.
                string searchTerm = collection["SearchTerm"];
                int pageSize = int.Parse(collection["PageSize"]);
                // A new search always starts from the first page, whatever page was showing
                // before.
                var pageId = 0;
                string field = collection["Field"];
                bool ascending = bool.Parse(collection["Ascending"]);

                var baseSearchSettings = new HostBaseSearchModel
                    {
                        SearchTerm = searchTerm,
                        PageSize = pageSize,
                        PageId = pageId,
                        Field = field,
                        Ascending = ascending
                    };

                //save to cookie
                var helper = new CookieHelper<HostBaseSearchModel>(CookieName);
                // The cookie is saved before the search runs, so the new settings persist even if
                // the service call then throws and the catch redirects.
                helper.SaveCookie(baseSearchSettings);
                ViewBag.PageSizeList = new List<int> {5, 10, 25};
                ViewBag.SearchTerm = searchTerm;
                ViewBag.PageSize = pageSize;
                ViewBag.PageId = pageId;
                ViewBag.Field = baseSearchSettings.Field;
                ViewBag.Ascending = baseSearchSettings.Ascending;

                HostSearchResponse result = DoSearch(baseSearchSettings);

                return View(result);
            }
            catch (Exception)
            {
                return RedirectToAction(CookieName);
            }
        }

        /// <summary>
        /// Opens a new client for each call, using the named binding configuration and the address
        /// from ConfigHelper, and disposes it when the using block ends. PageId is passed straight
        /// through as PageNumber, so the first page goes out as 0.
        /// </summary>
        private static HostSearchResponse DoSearch(HostBaseSearchModel baseSearchSettings)
        {
            using (var client = new CrawlerSystemContractClient(
                new WSHttpBinding("WSHttpBinding_ICrawlerSystemContract"),
                new EndpointAddress(ConfigHelper.GetServiceApiUrl())))
            {
                // Besides the matches, the request also asks for facets on the State field.
                var request = new SearchRequest
                    {
                        PageNumber = baseSearchSettings.PageId,
                        PageSize = baseSearchSettings.PageSize,
                        Query = baseSearchSettings.SearchTerm,
                        SortOrder = new Sort
                            {
                                SortType = SortTypes.Field,
                                Field = baseSearchSettings.Field,
                                OrderBy =
                                    baseSearchSettings.Ascending ? SortOrderTypes.Ascending : SortOrderTypes.Descending
                            },
                        FacetGroups = new[] {new FacetGroup {Fields = new[] {"State"}}}
                    };
                return client.SearchHosts(UserHelper.GetWebServiceUser, request);
            }
        }


        /// <summary>
        /// Goes back to Search when the service returns no response, a null match list or an empty
        /// one. Otherwise it shows the first match.
        /// </summary>
        public ActionResult Details(int id)
        {
            HostSearchMatch result = null;

            using (var client = new CrawlerSystemContractClient(
                new WSHttpBinding("WSHttpBinding_ICrawlerSystemContract"),
                new EndpointAddress(ConfigHelper.GetServiceApiUrl())))
            {
                // The host is found through a search query with one result per page, not by a
                // direct fetch.
                var request = new SearchRequest
                {
                    PageNumber = 0,
                    PageSize = 1,
                    Query = "Id: " + id
                };
                HostSearchResponse response = client.SearchHosts(UserHelper.GetWebServiceUser, request);
                if (response != null && response.Matches != null && response.Matches.Any())
                {
                    result = response.Matches.First();
                }
            }

            if (result == null)
            {
                return RedirectToAction(CookieName);
            }
            return View(result);
        }


        /// <summary>
        /// Shows whatever GetSingleHostFromSearch returns, which is an empty HostSearchMatch when
        /// no host matches the id.
        /// </summary>
        public ActionResult Edit(int id)
        {
            HostSearchMatch host = GetSingleHostFromSearch(id);

            return View(host);
        }


        //
        // POST: /Host/Edit/5

        [HttpPost]
        public ActionResult Edit(int id, FormCollection collection)
        {
            // The host's current data is fetched first. UpdateModel then binds the form values
            // onto its Object, and the whole object is sent to UpdateHost.
            try
            {
                using (var client = new CrawlerSystemContractClient(
                    new WSHttpBinding("WSHttpBinding_ICrawlerSystemContract"),
                    new EndpointAddress(ConfigHelper.GetServiceApiUrl())))
                {
                    var host = GetSingleHostFromSearch(id).Object;
                    UpdateModel(host, collection);
                    client.UpdateHost(UserHelper.GetWebServiceUser, host);
                }
                return RedirectToAction(CookieName);
            }
            catch
            {
                // Any failure in fetching, binding or updating renders the view with no model.
                return View();
            }
        }

        //
        // GET: /Host/Delete/5

        public ActionResult Delete(int id)
        {
            // Loads the host so the confirmation view can show it, and changes nothing.
            HostSearchMatch host = GetSingleHostFromSearch(id);

            return View(host);
        }

        //
        // POST: /Host/Delete/5

        [HttpPost]
        public ActionResult Delete(int id, FormCollection collection)
        {
            try
            {
                using (var client = new CrawlerSystemContractClient(
                    new WSHttpBinding("WSHttpBinding_ICrawlerSystemContract"),
                    new EndpointAddress(ConfigHelper.GetServiceApiUrl())))
                {
                    // Deletes by id directly, without first looking the host up.
                    client.DeleteHost(UserHelper.GetWebServiceUser, id);
                }
                return RedirectToAction(CookieName);
            }
            catch
            {
                return View();
            }
        }

        //Deletes search history
        public ActionResult DeleteSearchHistory()
        {
            var helper = new CookieHelper<HostBaseSearchModel>(CookieName);
            helper.DeleteCookie();
            return RedirectToAction(CookieName);
        }

        /// <summary>
        /// Uses the client's parameterless constructor, so the binding and address come from the
        /// client's default endpoint configuration rather than from ConfigHelper. It starts from a
        /// new empty HostSearchMatch and returns that unchanged when the match list is empty.
        /// </summary>
        private static HostSearchMatch GetSingleHostFromSearch(int id)
        {
            var result = new HostSearchMatch();

            using (var client = new CrawlerSystemContractClient())
            {
                var request = new SearchRequest
                    {
                        PageNumber = 0,
                        PageSize = 1,
                        Query = "Id: " + id
                    };
                HostSearchResponse response = client.SearchHosts(UserHelper.GetWebServiceUser, request);
                if (response.Matches.Any())
                {
                    result = response.Matches.First();
                }
            }
            return result;
        }
    }
}
