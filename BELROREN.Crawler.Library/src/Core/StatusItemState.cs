namespace BELROREN.Crawler.Library.Core
{
    /// <summary>
    /// States of a status item
    /// </summary>
    public enum StatusItemState
    {
        /// <summary>
        /// Started is declared after Finished, so comparing these by numeric order does not follow
        /// their lifecycle.
        /// </summary>
        New,
        Finished,
        Started,
        Exception,
    }
}
