namespace BELROREN.Crawler.Library.Core
{
    /// <summary>
    /// What happened when queuing an item
    /// </summary>
    public enum EnqueueResult
    {
        /// <summary>
        /// The item is new, it has been added
        /// </summary>
        NewPriority,
        /// <summary>
        /// The item already exists, no change made
        /// </summary>
        ExistingPriority
    }
}
