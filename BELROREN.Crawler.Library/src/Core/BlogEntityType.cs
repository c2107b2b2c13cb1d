namespace BELROREN.Crawler.Library.Core
{
    /// <summary>
    /// Different types of entitys
    /// </summary>
    public enum BlogEntityType
    {
        /// <summary>
        /// Blog
        /// </summary>
        Blog,
        /// <summary>
        /// Post on a blog
        /// </summary>
        Post,
        /// <summary>
        /// Comment
        /// </summary>
        Comment,
    }
}
