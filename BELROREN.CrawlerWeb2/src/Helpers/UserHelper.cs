using System;
using System.Collections.Generic;
using System.Linq;
using BELROREN.CrawlerWeb2.Models;
using BELROREN.CrawlerWeb2.CrawlerSystemApi;
using System.Web;
using System.Web.Security;

namespace BELROREN.CrawlerWeb2.Helpers
{
	/// <summary>
	/// Handle user functions (like linked ServiceApis and group identification)
	/// </summary>
	public static class UserHelper
	{
		#region Public methods
		/// <summary>
		/// Gets the service API record (UserToServiceMapping) for the specified apiKey
		/// </summary>
		/// <returns>UserToServiceMapping object</returns>
		public static UserToServiceMapping GetApiRecord(string apiKey)
		{
			try
			{
				using (var context = new Entities(ConfigHelper.EntityConnectionString))
				{
					// Single throws on zero or several matches, and either case returns null. The
					// related rows are eager-loaded because the context is disposed on return.
					return context.UserToServiceMapping.Include("ServiceApis").Include("aspnet_Users").Single(x => x.ApiKey == apiKey);
				}
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Gets the service API url for the current site
		/// </summary>
		/// <returns>Service API url</returns>
		public static string GetServiceApi()
		{
			using (var context = new Entities(ConfigHelper.EntityConnectionString))
			{
				var identity = HttpContext.Current.User.Identity.Name;

				//	Loading the aspnet_Membership table, where the aspnet_Users is the current user
				var membership = context.aspnet_Membership.Include("aspnet_Applications").Include("aspnet_Users").Include("ServiceApis").First(x => x.aspnet_Users.UserName == identity);

				if (membership == null)
				{
					throw new ApplicationException("Membership not found for user, aborting!");
				}

				// Check for user API
				if (membership.ServiceApis != null)
				{
					// A service set on the user takes precedence over the application's service.
					return membership.ServiceApis.Uri;	//	Return the Api for the User
				}

				//	Check for application API
				if (membership.aspnet_Applications.ServiceApis != null)
				{
					return membership.aspnet_Applications.ServiceApis.Uri; // Return the Api for the Application
				}

				// Null means neither the user nor the application has a service.
				return null;
			}
		}

		/// <summary>
		/// Gets the service API name for the current site
		/// </summary>
		/// <returns>Service API name</returns>
		public static string GetServiceName()
		{
			try
			{
				using (var context = new Entities(ConfigHelper.EntityConnectionString))
				{
					var identity = HttpContext.Current.User.Identity.Name;

					// Any failure here, including a missing user row, ends as "N/A".
					var membership = context.aspnet_Membership.Include("aspnet_Applications").Include("aspnet_Users").Include("ServiceApis").First(x => x.aspnet_Users.UserName == identity);

					if (membership == null)
					{
						throw new ApplicationException("Membership not found for user, aborting!");
					}

					// Check for user API
					if (membership.ServiceApis != null)
					{
						return membership.ServiceApis.Name; //	Return the Api for the User
					}

					//	Check for application API
					if (membership.aspnet_Applications.ServiceApis == null)
					{
						throw new ApplicationException("Service API url not found for site, aborting!");
					}

					return membership.aspnet_Applications.ServiceApis.Name; // Return the Api for the Application
				}
			}
			catch (Exception)
			{
				return "N/A";
			}
		}

		/// <summary>
		/// Load the site defaults for the specified setting name (optional)
		/// </summary>
		/// <param name="settingsName">Setting name</param>
		/// <returns>List of SiteDefaults</returns>
		public static List<SiteDefaults> LoadSiteDefaults(string settingsName = "")
		{
			using (var context = new Entities(ConfigHelper.EntityConnectionString))
			{
				//	Get the list of the defaults
				var defaults = context.SiteDefaults.ToList();

				//	Optionally select by name
				if (!string.IsNullOrWhiteSpace(settingsName))
				{
					// The filter runs in memory after all defaults are loaded, and the name match
					// is exact.
					defaults = defaults.Where(x => x.Name == settingsName).ToList();
				}

				//	Finally return
				return defaults.ToList();
			}
		}

		/// <summary>
		/// Load the full membership object for the current user
		/// </summary>
		/// <returns>aspnet_Membership object</returns>
		public static IEnumerable<aspnet_Membership> LoadMembership()
		{
			using (var context = new Entities(ConfigHelper.EntityConnectionString))
			{
				var identity = HttpContext.Current.User.Identity.Name;

				//	Loading the aspnet_Membership table, where the aspnet_Users is the current user
				return context.aspnet_Membership.Include("aspnet_Applications").Include("aspnet_Users").Include("ServiceApis").Where(x => x.aspnet_Users.UserName == identity).ToList();
			}
		}

		/// <summary>
		/// Load the aspnet_user record based on the specified API Key
		/// </summary>
		/// <param name="apiKey">API key</param>
		/// <returns>aspnet_Users</returns>
		public static aspnet_Users GetUser(string apiKey)
		{
			try
			{
				using (var entityConnector = new Entities(ConfigHelper.EntityConnectionString))
				{
					// The user is read while the context is still open.
					return entityConnector.UserToServiceMapping.Single(x => x.ApiKey == apiKey).aspnet_Users;
				}
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Gets the CrawlerWebService user from the user managed for the current context (for web service usage)
		/// </summary>
		/// <returns>WCF user</returns>
		public static UserInfo GetWebServiceUser
		{
			get
			{
				var userInfo = Membership.GetUser();

				if (userInfo == null)
				{
					return null;
				}

				// The Id is the provider key as text, the same form GetClient uses.
				return new UserInfo { Id = userInfo.ProviderUserKey.ToString(), DisplayName = userInfo.UserName };
			}
		}
		#endregion
	}
}
