namespace BELROREN.Crawler.Library.Core
{
    /// <summary>
    /// Values follow declaration order from 0. New is the default for an unset field.
    /// </summary>
    public enum HostRegistrationState
    {
        /// <summary>
        /// Initial state of a host
        /// </summary>
        New,
        /// <summary>
        /// Ready to crawl uris
        /// </summary>
        Ready,
        /// <summary>
        /// The crawler have been stopped from processing this host
        /// </summary>
        Stopped,
        /// <summary>
        /// The crawler does not have access to rules yet
        /// </summary>
        MissingRules
    }
}
