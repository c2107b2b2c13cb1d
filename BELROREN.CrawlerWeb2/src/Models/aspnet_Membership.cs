/*
 * Entity row with one user's membership data. It holds the password with its format and salt, and
 * the email with its lowered copy. It also holds the approval and lockout flags, and the counters
 * and window start times for failed password attempts and failed answer attempts. ServiceApiId can
 * tie the user to a ServiceApis entry. The navigation properties reach the application, the user
 * and that service.
 */
using System;

namespace BELROREN.CrawlerWeb2.Models
{
    public  class aspnet_Membership
    {
        public  Guid ApplicationId { get; set; }
        public  Guid UserId { get; set; }
        public  string Password { get; set; }
        public  int PasswordFormat { get; set; }
        public  string PasswordSalt { get; set; }
        public  string MobilePIN { get; set; }
        public  string Email { get; set; }
        /// <summary>
        /// This is the email in lower case, for case-insensitive lookups, as in the standard
        /// ASP.NET membership schema.
        /// </summary>
        public  string LoweredEmail { get; set; }
        public  string PasswordQuestion { get; set; }
        public  string PasswordAnswer { get; set; }
        public  bool IsApproved { get; set; }
        public  bool IsLockedOut { get; set; }
        public  DateTime CreateDate { get; set; }
        public  DateTime LastLoginDate { get; set; }
        public  DateTime LastPasswordChangedDate { get; set; }
        public  DateTime LastLockoutDate { get; set; }
        public  int FailedPasswordAttemptCount { get; set; }
        public  DateTime FailedPasswordAttemptWindowStart { get; set; }
        public  int FailedPasswordAnswerAttemptCount { get; set; }
        public  DateTime FailedPasswordAnswerAttemptWindowStart { get; set; }
        public  string Comment { get; set; }
        /// <summary>
        /// This is nullable, so a membership row need not be tied to any service.
        /// </summary>
        public  Nullable<int> ServiceApiId { get; set; }

        /// <summary>
        /// The user's role on the edit form (not a column; the role is kept in aspnet_UsersInRoles).
        /// </summary>
        public  Guid RoleId { get; set; }
    
        public  virtual aspnet_Applications aspnet_Applications { get; set; }
        public  virtual aspnet_Users aspnet_Users { get; set; }
        public  virtual ServiceApis ServiceApis { get; set; }
    }
}
