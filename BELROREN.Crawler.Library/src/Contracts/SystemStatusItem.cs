/*
 * One named status value, where both name and value are strings.
 */
namespace BELROREN.Crawler.Library.Contracts
{
    public class SystemStatusItem
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
