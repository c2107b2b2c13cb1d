/*
 * Entity for one application record: its name, lowercased name, id, description and optional
 * service API id. It also holds navigation collections of memberships, paths, roles and users.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace BELROREN.CrawlerWeb2.Models
{
    public  class aspnet_Applications
    {
        /// <summary>
        /// The collections start as empty hash sets, so related items can be added without a null
        /// check.
        /// </summary>
        public aspnet_Applications()
        {
            this.aspnet_Membership = new HashSet<aspnet_Membership>();
            this.aspnet_Paths = new HashSet<aspnet_Paths>();
            this.aspnet_Roles = new HashSet<aspnet_Roles>();
            this.aspnet_Users = new HashSet<aspnet_Users>();
        }
    
        public  string ApplicationName { get; set; }
        public  string LoweredApplicationName { get; set; }
        public  Guid ApplicationId { get; set; }
        public  string Description { get; set; }
    
        /// <summary>
        /// Nullable, so an application can exist without a service API id.
        /// </summary>
        public  Nullable<int> ServiceApiId { get; set; }
    
        public  virtual ICollection<aspnet_Membership> aspnet_Membership { get; set; }
        public  virtual ICollection<aspnet_Paths> aspnet_Paths { get; set; }
        public  virtual ICollection<aspnet_Roles> aspnet_Roles { get; set; }
        public  virtual ICollection<aspnet_Users> aspnet_Users { get; set; }
        public  virtual ServiceApis ServiceApis { get; set; }
    }
}
