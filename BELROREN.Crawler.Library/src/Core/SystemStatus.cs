/*
 * Holds a list of status items, which the constructor creates empty so items can be added straight
 * away.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace BELROREN.Crawler.Library.Core
{
    [ServiceContract]
    public class  SystemStatus
    {
        public SystemStatus()
        {
            StatusItems = new List<StatusItem>();
        }

        public List<StatusItem> StatusItems { get; set; }
    }
}
