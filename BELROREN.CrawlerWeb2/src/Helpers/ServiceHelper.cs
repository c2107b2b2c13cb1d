using System;
using BELROREN.CrawlerWeb2.CrawlerSystemApi;
using BELROREN.CrawlerWeb2.Controllers;
using BELROREN.CrawlerWeb2.Models;
using BELROREN.CrawlerWeb2.Properties;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Web.Security;

namespace BELROREN.CrawlerWeb2.Helpers
{
    /// <summary>
    /// Handles all related WCF tasks
    /// </summary>
    public static class ServiceHelper
    {
        /// <summary>
        /// Create a client based on the current user
        /// </summary>
        /// <returns>WCF client</returns>
        public static CrawlerSystemContractClient GetClient()
        {
            //	Get the user's service API
            var serviceApi = ConfigHelper.GetServiceApiUrl();

            // The URL comes from configuration for the current user, so an empty result fails the
            // check in the overload.
            return (GetClient(serviceApi));
        }

        /// <summary>
        /// Create a client based on the current user
        /// </summary>
        /// <param name="webserviceUrl">User webservice URL</param>
        /// <returns>WCF client</returns>
        public static CrawlerSystemContractClient GetClient(string webserviceUrl)
        {
            //	Check for a valid value
            if (string.IsNullOrWhiteSpace(webserviceUrl))
            {
                // A blank URL raises the same exception type as a bad key, so callers handle both
                // as access denied.
                throw new SecurityAccessDeniedException("API Key is not valid!");
            }

            var binding = new WSHttpBinding("WSHttpBinding_ICrawlerSystemContract");
            var endpoint = new EndpointAddress(webserviceUrl);

            // This reads the user of the current request context, so it needs a signed-in user.
            var user = Membership.GetUser();

            if (user == null)
            {
                throw new SecurityAccessDeniedException("User is not valid!");
            }

            // The client carries its own UserInfo. ProviderUserKey may be null, and the Id then
            // becomes an empty string.
            return new CrawlerSystemContractClient(binding, endpoint)
            {
                User = new CrawlerSystemApi.UserInfo
                {
                    Id = user.ProviderUserKey == null ? string.Empty : user.ProviderUserKey.ToString(),
                    DisplayName = user.UserName
                }
            };
        }

		/// <summary>
		/// Create a client based on the specified API key
		/// </summary>
		/// <param name="apiKey">API key</param>
		/// <returns>WCF Client</returns>
		public static CrawlerSystemContractClient GetClientByApiKey(string apiKey)
		{
			//	Use the helper to retrieve the API Url
			var mapping = ConfigHelper.GetServiceApiUrl(apiKey);

			// A null mapping means the key resolved to no service, which is reported as access
			// denied.
			if (mapping == null)
			{
				throw new SecurityAccessDeniedException("API Key is not valid!");
			}

			var binding = new WSHttpBinding("WSHttpBinding_ICrawlerSystemContract");
			var endpoint = new EndpointAddress(mapping.ServiceApis.Uri);


			// The identity comes from the key's mapped user, not from any signed-in user.
			return new CrawlerSystemContractClient(binding, endpoint)
			{
				User = new CrawlerSystemApi.UserInfo
				{
					Id = mapping.aspnet_Users.UserId.ToString(),
					DisplayName = mapping.aspnet_Users.UserName
				}
			};
		}

        /// <summary>
        /// Loads the status of the watchpoints (Active, Failed, Deactivated)
        /// </summary>
        /// <param name="filterDate">Optionally filter the results by the specified date, null = all objects)</param>
        /// <returns>FacetGroup array (null if failed or no results)</returns>
        public static FacetGroup[] GetUserStatus(DateTime? filterDate = null)
        {
	        // Page size 1 keeps the result list small, since only the facet counts are used.
	        var search = new WatchPointBaseSearchModel
		    {
			    PageId = 0,
			    PageSize = 1,
			    Field = "Id",
			    Ascending = false,
			    SearchTerm = string.Empty
		    };

            if(filterDate.HasValue)
	        {
                // The range runs from the given day to the next day, for example 5 March gives
                // "Created:[2024-03-05 TO 2024-03-06]". The crawler parses the bounds in its own
                // culture, which reads the yyyy-MM-dd form the same in any.
                search.SearchTerm = string.Format("Created:[{0} TO {1}]", filterDate.Value.Date.ToString("yyyy-MM-dd"), filterDate.Value.Date.AddDays(1).ToString("yyyy-MM-dd"));
			}
            

            var response = WatchPointController.DoSearch(search);

			// This may be null when the search yields no facets.
			return response.Facets;
        }
    }
}
