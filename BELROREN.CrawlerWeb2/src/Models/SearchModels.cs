namespace BELROREN.CrawlerWeb2.Models
{
    /// <summary>
    /// Search settings of a search page, kept in the "Search" cookie under the short name of the
    /// page's own subclass.
    /// </summary>
    public class BaseSearchModel
    {
        public string SearchTerm { get; set; }
        public int PageSize { get; set; }
        public int PageId { get; set; }
        public string Field { get; set; }
        public bool Ascending { get; set; }
    }

    public class HostBaseSearchModel : BaseSearchModel { }

    public class WatchPointBaseSearchModel : BaseSearchModel { }

    public class EntityBaseSearchModel : BaseSearchModel { }

    public class UnkownBaseSearchModel : BaseSearchModel { }
}
