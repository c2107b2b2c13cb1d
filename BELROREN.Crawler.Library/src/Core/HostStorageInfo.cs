/*
 * Holds a single settable integer counter, IdGenerator.
 */
using System.Xml.Serialization;

namespace BELROREN.Crawler.Library.Core
{
    public class HostStorageInfo
    {
        public int IdGenerator
        {
            get;set;
        }
    }
}
