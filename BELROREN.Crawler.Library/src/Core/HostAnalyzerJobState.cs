namespace BELROREN.Crawler.Library.Core
{
    /// <summary>
    /// Current state of the analyzer job
    /// </summary>
    public enum HostAnalyzerJobState
    {
        /// <summary>
        /// The job is created
        /// </summary>
        Created,
        /// <summary>
        /// The job is started and is working
        /// </summary>
        Working,
        /// <summary>
        /// The job is finished, <see cref="RuleSet"/> can be ported to the <see cref="Host"/> class
        /// </summary>
        Finished,
        /// <summary>
        /// The job has failed
        /// </summary>
        Failed
    }
}
