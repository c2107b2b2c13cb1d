/*
 * Entity row for a role within an application. Roles are linked many-to-many with aspnet_Users
 * through the matching collections on both classes.
 */
using System;
using System.Collections.Generic;

namespace BELROREN.CrawlerWeb2.Models
{
    public  class aspnet_Roles
    {
        public aspnet_Roles()
        {
            // The set starts empty, so users can be added before Entity Framework has loaded any.
            this.aspnet_Users = new HashSet<aspnet_Users>();
        }
    
        public  Guid ApplicationId { get; set; }
        public  Guid RoleId { get; set; }
        public  string RoleName { get; set; }
        public  string LoweredRoleName { get; set; }
        public  string Description { get; set; }
    
        public  virtual aspnet_Applications aspnet_Applications { get; set; }
        public  virtual ICollection<aspnet_Users> aspnet_Users { get; set; }
    }
}
