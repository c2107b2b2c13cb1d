namespace BELROREN.CrawlerWeb2.Models
{
    using BELROREN.CrawlerWeb2.CrawlerSystemApi;

    /// <summary>
    /// Mirrors UriStates by numeric value so casts between the two enums keep meaning; Queued,
    /// Finished and Failed have no member here.
    /// </summary>
    public enum UriStateTypes
    {
        New = (int)UriStates.New,
        Unkown = (int)UriStates.Unkown,
        Processing = (int)UriStates.Processing,
        Invalid = (int)UriStates.Invalid,
        Entity = (int)UriStates.Entity,
        Forward = (int)UriStates.Forward,
    }
}
