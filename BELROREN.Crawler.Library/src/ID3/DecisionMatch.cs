namespace BELROREN.Crawler.Library.ID3
{
    /// <summary>
    /// Match
    /// </summary>
    public enum DecisionMatch
    {
        /// <summary>
        /// Decision matched to be "valid"
        /// </summary>
        Valid,
        /// <summary>
        /// Decision is "invalid" 
        /// </summary>
        Invalid,
        /// <summary>
        /// No match was found
        /// </summary>
        NotFound
    }
}
