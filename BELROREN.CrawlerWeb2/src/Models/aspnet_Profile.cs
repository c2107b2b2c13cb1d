/*
 * Entity row with one user's stored profile: the property names, their values as a string and as
 * bytes, and the last update time.
 */
using System;

namespace BELROREN.CrawlerWeb2.Models
{
    public  class aspnet_Profile
    {
        public  Guid UserId { get; set; }
        public  string PropertyNames { get; set; }
        public  string PropertyValuesString { get; set; }
        public  byte[] PropertyValuesBinary { get; set; }
        public  DateTime LastUpdatedDate { get; set; }
    }
}
