/*
 * An empty class with only a parameterless constructor and no other members.
 */
namespace BELROREN.Crawler.Library
{
    public class Description
    {
        #region Constructors

        public Description()
        {
        }

        #endregion
    }
}
