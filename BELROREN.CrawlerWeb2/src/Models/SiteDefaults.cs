/*
 * Entity row holding one named default as a Name/Value string pair.
 */
namespace BELROREN.CrawlerWeb2.Models
{
    public  class SiteDefaults
    {
        public  int Id { get; set; }
        public  string Name { get; set; }
        public  string Value { get; set; }
    }
}
