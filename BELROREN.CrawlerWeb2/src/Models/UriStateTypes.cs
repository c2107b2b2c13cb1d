namespace BELROREN.CrawlerWeb2.Models
{
    using BELROREN.CrawlerWeb2.CrawlerSystemApi;

    /// <summary>
    /// Mirrors UriStates by numeric value so casts between the two enums keep meaning.
    /// </summary>
    public enum UriStateTypes
    {
        New = (int)UriStates.New,
        Unkown = (int)UriStates.Unkown,
        Processing = (int)UriStates.Processing,
        Invalid = (int)UriStates.Invalid,
        Entity = (int)UriStates.Entity,
        Forward = (int)UriStates.Forward,
        Queued = (int)UriStates.Queued,
        Finished = (int)UriStates.Finished,
        Failed = (int)UriStates.Failed,
    }
}
