/*
 * Carries a user's id, display name and a Created flag.
 */
namespace BELROREN.Crawler.Library.Contracts
{
    public class UserInfo
    {
        public bool Created { get; set; }
        public string Id { get; set; }
        public string DisplayName { get; set; }

        /// <summary>
        /// Two UserInfo objects are equal when their Id strings match, whatever Created and
        /// DisplayName hold; GetHashCode also uses Id, so sets and dictionaries treat them the same
        /// way.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is UserInfo)
            {
                return (obj as UserInfo).Id == Id;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("Userinfo({0}:{1}:{2})", Created, Id, DisplayName);
        }
    }
}
