/*
 * Builds connection settings for the site: an Entity Framework connection string made from a fixed
 * model name and the "ApplicationServices" SQL connection string, and the crawler service address
 * mapped to the current user. A user with no mapped address is redirected to the mapping admin
 * page.
 */
using System.Configuration;
using System.Web;

namespace BELROREN.CrawlerWeb2.Helpers
{
    public static class ConfigHelper
    {
        private static string EntityModelString
        {
            get { return "Models.WelreRiaModel"; }
        }

        private static string SqlConnectionString
        {
            get { return ConfigurationManager.ConnectionStrings["ApplicationServices"].ConnectionString; }
        }

        private static string EntityConnectionFormat
        {
            get
            {
                return "metadata=res://*/{0}.csdl|res://*/{0}.ssdl|res://*/{0}.msl;" +
                       "provider=System.Data.SqlClient;" +
                       "provider connection string=\"{1}\"";
            }
        }

        public static string EntityConnectionString
        {
            get
            {
                var result = string.Format(EntityConnectionFormat, EntityModelString, SqlConnectionString);
                return result;
            }
        }

        public static string GetServiceApiUrl()
        {
            var serviceApiUrl = UserHelper.GetServiceApi();
            if (string.IsNullOrWhiteSpace(serviceApiUrl))
            {
                // The one-argument Redirect ends the response, so the return below is not reached
                // in this case; c=1 goes to the mapping page as a query value.
                HttpContext.Current.Response.Redirect(
                    VirtualPathUtility.ToAbsolute("~/Admin/UserToServiceMapping/Index?c=1"));
            }
            return serviceApiUrl;
        }


        /// <summary>
        /// Unlike the overload above, this returns the whole mapping record for the API key rather
        /// than a URL string, and it never redirects.
        /// </summary>
        public static BELROREN.CrawlerWeb2.Models.UserToServiceMapping GetServiceApiUrl(string apiKey)
        {
            var serviceApiUrl = UserHelper.GetApiRecord(apiKey);
            return serviceApiUrl;
        }
    }
}
