/*
 * View-model types passed between controllers and views. MyProfileModel holds a membership user
 * with its service mappings and the chosen service id. WatchPointCollection holds lists of
 * candidate URLs, tags and rejected URLs. UriStatusResponse carries a Success flag together with a
 * single UriStatus and a list of them.
 */
using System;
using System.Collections.Generic;
using System.Web.Security;

namespace BELROREN.CrawlerWeb2.Models
{
    public class MyProfileModel
    {
        public MembershipUser User { get; set; }
        public List<UserToServiceMapping> Mappings { get; set; }
        public int SelectedServiceApi { get; set; }
    }

    /// <summary>
    /// Watch point candidates: URLs and tags to add, and the URLs that are no absolute URI.
    /// </summary>
    public class WatchPointCollection
    {
        public List<string> Urls { get; set; }
        public List<string> Tags { get; set; }
        public List<string> ErrorUrls { get; set; }
    }

    public class UriStatus
    {
        public DateTime Created { get; set; }
        /// <summary>
        /// This is nullable, so a status need not belong to an entity.
        /// </summary>
        public int? EntityId { get; set; }
        public string FromUri { get; set; }
        public DateTime Modified { get; set; }
        public string ToUri { get; set; }
        public UriStateTypes Value { get; set; }
    }

    public class UriStatusResponse
    {
        public bool Success { get; set; }
        public List<UriStatus> UriStates { get; set; }
        public UriStatus Status { get; set; }
    }
}
