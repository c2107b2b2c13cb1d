/*
 * A named, timestamped snapshot made of a list of name and value status entries.
 */
using System;
using System.Collections.Generic;

namespace BELROREN.Crawler.Library.Contracts
{
    public class SystemStatus
    {
        public DateTime Created { get; set; }
        public string Name { get; set; }
        public List<SystemStatusItem> StatusItems { get; set; }
    }
}
