namespace BELROREN.Crawler.Library.Core
{
    /// <summary>
    /// IDentifies different types of "matchings" of link filters against uris
    /// </summary>
    public enum MatchType
    {
        /// <summary>
        /// True and False give a result for one filter. End, documented below, stops any further
        /// matching.
        /// </summary>
        True,
        False,
        /// <summary>
        /// Stop matching, the match is valid
        /// </summary>
        End
    }
}
