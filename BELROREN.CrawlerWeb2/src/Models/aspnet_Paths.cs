/*
 * Entity row for a path registered under an application, with a lowered copy of the path and a
 * link to the application.
 */
using System;

namespace BELROREN.CrawlerWeb2.Models
{
    public  class aspnet_Paths
    {
        public  Guid ApplicationId { get; set; }
        public  Guid PathId { get; set; }
        public  string Path { get; set; }
        public  string LoweredPath { get; set; }
    
        public  virtual aspnet_Applications aspnet_Applications { get; set; }
    }
}
