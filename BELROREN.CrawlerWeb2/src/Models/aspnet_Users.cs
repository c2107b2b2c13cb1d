/*
 * Entity row for a user within an application. It reaches the user's membership row, roles and
 * service mappings through virtual navigation properties.
 */
using System;
using System.Collections.Generic;

namespace BELROREN.CrawlerWeb2.Models
{
    public  class aspnet_Users
    {
        public aspnet_Users()
        {
            // Both collections start empty, so callers can add roles or mappings to a new user
            // without a null check. HashSet also ignores a second add of the same instance.
            this.aspnet_Roles = new HashSet<aspnet_Roles>();
            this.UserToServiceMapping = new HashSet<UserToServiceMapping>();
        }
    
        public  Guid ApplicationId { get; set; }
        public  Guid UserId { get; set; }
        public  string UserName { get; set; }
        public  string LoweredUserName { get; set; }
        public  string MobileAlias { get; set; }
        public  bool IsAnonymous { get; set; }
        public  DateTime LastActivityDate { get; set; }
    
        public  virtual aspnet_Applications aspnet_Applications { get; set; }
        public  virtual aspnet_Membership aspnet_Membership { get; set; }
        public  virtual ICollection<aspnet_Roles> aspnet_Roles { get; set; }
        public  virtual ICollection<UserToServiceMapping> UserToServiceMapping { get; set; }
    }
}
