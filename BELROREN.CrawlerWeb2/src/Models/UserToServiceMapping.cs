/*
 * Entity row linking a user and a role to one ServiceApis entry under an ApiKey. The virtual
 * navigation properties let Entity Framework proxies load the related role, user and service.
 */
using System;

namespace BELROREN.CrawlerWeb2.Models
{
    public  class UserToServiceMapping
    {
        public  string ApiKey { get; set; }
        public  Guid UserId { get; set; }
        public  Guid RoleId { get; set; }
        public  int ServiceApiId { get; set; }
        public  DateTime CreatedDate { get; set; }
    
        public  virtual aspnet_Roles aspnet_Roles { get; set; }
        public  virtual aspnet_Users aspnet_Users { get; set; }
        public  virtual ServiceApis ServiceApis { get; set; }
    }
}
