/*
 * Entity row for a service API: an id, a name and a Uri, an optional ApplicationId, and creation
 * and modification times.
 */
using System;

namespace BELROREN.CrawlerWeb2.Models
{
    public  class ServiceApis
    {
        public  int Id { get; set; }
        public  string Name { get; set; }
        public  string Uri { get; set; }
        public  Nullable<int> ApplicationId { get; set; }
        public  DateTime CreatedDate { get; set; }
        public  DateTime ModifiedDate { get; set; }
    }
}
