/*
 * Builds the scheme-and-authority prefix of the current request, and turns seven days of crawler
 * status counts into a compact text series for views. GetHostAuthority reads either a passed
 * controller context or the one given to the constructor. GetStatistics asks ServiceHelper for
 * facet groups once per day. StatisticsToString flattens those days into one string, and returns
 * an empty string if any step throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using BELROREN.CrawlerWeb2.Models;

namespace BELROREN.CrawlerWeb2.Helpers
{
    public class ViewHelper
    {
        private readonly ControllerContext _controllerContext;

        public ViewHelper(ControllerContext controllerContext)
        {
            _controllerContext = controllerContext;
        }

        public string GetHostAuthority(ControllerContext controllerContext = null)
        {
            if (controllerContext == null)
                controllerContext = _controllerContext;

            var httpContext = controllerContext.RequestContext.HttpContext;
            if (httpContext == null) return null;
            if (httpContext.Request == null) return null;
            if (httpContext.Request.Url == null) return null;

            var scheme = httpContext.Request.Url.Scheme;
            var authority = httpContext.Request.Url.Authority;

            var result = string.Format("{0}://{1}", scheme, authority);
            return result;
        }

        private static IEnumerable<StatisticsModel> GetStatistics()
        {
            // i runs from -6 through 0, so there are seven entries, oldest first, ending with
            // today.
            for (int i = -6; i < 1; i++)
            {
                var currentDate = DateTime.Now.Date.AddDays(i);
                var facetGroups = ServiceHelper.GetUserStatus(currentDate);
                
                // When the service returns null, both sequences are empty, so all five counts for
                // that day become zero.
                var siteState = (facetGroups != null
                                    ? facetGroups.Where(x => x.Fields.Any(y => y == "State"))
                                    : new CrawlerSystemApi.FacetGroup[] { });
                var siteStatusCode = (facetGroups != null
                                        ? facetGroups.Where(x => x.Fields.Any(y => y == "StatusCode"))
                                        : new CrawlerSystemApi.FacetGroup[] { });

                // Each count sums matching facets over every group that has the field, and the
                // value must match exactly.
                long vNew = siteState.Sum(x => x.Facets.Where(y => y.Value == "new").Sum(y => y.Count));
                long vReady = siteState.Sum(x => x.Facets.Where(y => y.Value == "ready").Sum(y => y.Count));
                long vDisabled = siteState.Sum(x => x.Facets.Where(y => y.Value == "disabled").Sum(y => y.Count));
                long vMissingRules = siteState.Sum(x => x.Facets.Where(y => y.Value == "missingrule").Sum(y => y.Count));
                long vOk = siteStatusCode.Sum(x => x.Facets.Where(y => y.Value == "ok").Sum(y => y.Count));

                yield return new StatisticsModel
                {
                    XValue = currentDate.ToString("dd.MM.yyyy"),
                    YValues = new object[]
                    {
                        vNew, vReady, vDisabled, vMissingRules, vOk
                    }
                };
            }
        }

        /// <summary>
        /// Each day becomes "dd.MM.yyyy,new,ready,disabled,missingrule,ok", and the days are joined
        /// by semicolons.
        /// </summary>
        public static string StatisticsToString()
        {
            try
            {
                // ToList runs every daily service call inside the try, so a failure on any day
                // drops the whole series.
                return string.Join(";",
                    GetStatistics().ToList()
                        .Select(x => string.Format("{0},{1}", x.XValue, string.Join(",", x.YValues))));
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
