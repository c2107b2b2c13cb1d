// Stands in for System.Web.Security.SqlMembershipProvider and SqlRoleProvider (they run SQL Server's aspnet_*
// procedures): the members the web calls, over the aspnet_* tables of the web database through the stand-in's
// connection. Passwords are kept as SqlMembershipProvider keeps them: format 0 clear, 1 hashed (base64 of
// Membership.HashAlgorithmType over the salt bytes and the UTF-16 password).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Configuration.Provider;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Text;
using System.Web.Security;

namespace SqlServerStandIn.Membership
{
    static class AspNetDb
    {
        public static string ConnectionString(NameValueCollection config)
        {
            var name = config["connectionStringName"];
            var setting = ConfigurationManager.ConnectionStrings[name];
            if (setting == null)
                throw new ProviderException("Connection string '" + name + "' is not configured.");
            return setting.ConnectionString;
        }

        public static DbCommand Command(DbConnection connection, string sql, params object[] nameValues)
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < nameValues.Length; i += 2)
            {
                var value = nameValues[i + 1];
                var parameter = new SqlParameter((string)nameValues[i], value ?? DBNull.Value);
                if (value is Guid) parameter.SqlDbType = SqlDbType.UniqueIdentifier;
                command.Parameters.Add(parameter);
            }
            return command;
        }

        public static DbConnection Open(string connectionString)
        {
            var connection = new StandInConnection(connectionString);
            connection.Open();
            return connection;
        }
    }

    public class AspNetMembershipProvider : MembershipProvider
    {
        private string _connectionString;
        private string _applicationName;
        private int _maxInvalidPasswordAttempts;
        private int _passwordAttemptWindow;

        public override void Initialize(string name, NameValueCollection config)
        {
            base.Initialize(name, config);
            _connectionString = AspNetDb.ConnectionString(config);
            // A missing applicationName gives "/" here, while SqlMembershipProvider defaults to
            // the application's virtual path; config keys it does not know are ignored here, where
            // the real provider throws ProviderException.
            _applicationName = config["applicationName"] ?? "/";
            _maxInvalidPasswordAttempts = int.Parse(config["maxInvalidPasswordAttempts"] ?? "5");
            _passwordAttemptWindow = int.Parse(config["passwordAttemptWindow"] ?? "10");
        }

        public override string ApplicationName { get { return _applicationName; } set { _applicationName = value; } }
        public override int MaxInvalidPasswordAttempts { get { return _maxInvalidPasswordAttempts; } }
        public override int PasswordAttemptWindow { get { return _passwordAttemptWindow; } }

        private const string SelectUser =
            "SELECT u.UserId, u.UserName, m.Email, m.PasswordQuestion, m.Comment, m.IsApproved, m.IsLockedOut, " +
            "m.CreateDate, m.LastLoginDate, u.LastActivityDate, m.LastPasswordChangedDate, m.LastLockoutDate " +
            "FROM aspnet_Users u JOIN aspnet_Membership m ON m.UserId = u.UserId " +
            "JOIN aspnet_Applications a ON a.ApplicationId = u.ApplicationId " +
            "WHERE a.LoweredApplicationName = @app AND ";

        public override MembershipUser GetUser(string username, bool userIsOnline)
        {
            // A null username is looked up as an empty name and yields null here;
            // SqlMembershipProvider throws ArgumentNullException for it.
            return ReadUser(SelectUser + "u.LoweredUserName = @key", (username ?? "").ToLowerInvariant(), userIsOnline);
        }

        public override MembershipUser GetUser(object providerUserKey, bool userIsOnline)
        {
            if (!(providerUserKey is Guid))
                throw new ArgumentException("The provider user key is no Guid.", "providerUserKey");
            return ReadUser(SelectUser + "u.UserId = @key", providerUserKey, userIsOnline);
        }

        private MembershipUser ReadUser(string sql, object key, bool userIsOnline)
        {
            using (var connection = AspNetDb.Open(_connectionString))
            {
                MembershipUser user = null;
                using (var reader = AspNetDb.Command(connection, sql, "@app", _applicationName.ToLowerInvariant(), "@key", key).ExecuteReader())
                {
                    if (reader.Read())
                        user = new MembershipUser(Name, reader.GetString(1), reader.GetGuid(0),
                            reader.IsDBNull(2) ? null : reader.GetString(2), reader.IsDBNull(3) ? null : reader.GetString(3),
                            reader.IsDBNull(4) ? null : reader.GetString(4), reader.GetBoolean(5), reader.GetBoolean(6),
                            reader.GetDateTime(7), reader.GetDateTime(8), reader.GetDateTime(9), reader.GetDateTime(10),
                            reader.GetDateTime(11));
                }
                if (user != null && userIsOnline)
                    AspNetDb.Command(connection, "UPDATE aspnet_Users SET LastActivityDate = @now WHERE UserId = @id",
                        "@now", DateTime.Now, "@id", user.ProviderUserKey).ExecuteNonQuery();
                return user;
            }
        }

        /// <summary>
        /// True for an approved, not locked-out user with this password; a wrong password counts towards the
        /// lock-out (MaxInvalidPasswordAttempts within PasswordAttemptWindow minutes).
        /// </summary>
        public override bool ValidateUser(string username, string password)
        {
            using (var connection = AspNetDb.Open(_connectionString))
            {
                Guid userId;
                string stored, salt;
                int format, failures;
                bool approved, lockedOut;
                DateTime windowStart, lockoutDate;
                using (var reader = AspNetDb.Command(connection,
                    "SELECT u.UserId, m.Password, m.PasswordSalt, m.PasswordFormat, m.IsApproved, m.IsLockedOut, " +
                    "m.FailedPasswordAttemptCount, m.FailedPasswordAttemptWindowStart, m.LastLockoutDate " +
                    "FROM aspnet_Users u JOIN aspnet_Membership m ON m.UserId = u.UserId " +
                    "JOIN aspnet_Applications a ON a.ApplicationId = u.ApplicationId " +
                    "WHERE a.LoweredApplicationName = @app AND u.LoweredUserName = @name",
                    "@app", _applicationName.ToLowerInvariant(), "@name", (username ?? "").ToLowerInvariant()).ExecuteReader())
                {
                    if (!reader.Read())
                        return false;
                    userId = reader.GetGuid(0);
                    stored = reader.GetString(1);
                    salt = reader.GetString(2);
                    format = reader.GetInt32(3);
                    approved = reader.GetBoolean(4);
                    lockedOut = reader.GetBoolean(5);
                    failures = reader.GetInt32(6);
                    windowStart = reader.GetDateTime(7);
                    lockoutDate = reader.GetDateTime(8);
                }
                if (!approved || lockedOut)
                    return false;

                var now = DateTime.Now;
                if (EncodePassword(password ?? "", format, salt) == stored)
                {
                    AspNetDb.Command(connection,
                        "UPDATE aspnet_Membership SET LastLoginDate = @now, FailedPasswordAttemptCount = 0 WHERE UserId = @id",
                        "@now", now, "@id", userId).ExecuteNonQuery();
                    AspNetDb.Command(connection, "UPDATE aspnet_Users SET LastActivityDate = @now WHERE UserId = @id",
                        "@now", now, "@id", userId).ExecuteNonQuery();
                    return true;
                }

                if (windowStart.AddMinutes(_passwordAttemptWindow) < now)
                {
                    failures = 0;
                    windowStart = now;
                }
                failures++;
                lockedOut = failures >= _maxInvalidPasswordAttempts;
                AspNetDb.Command(connection,
                    "UPDATE aspnet_Membership SET FailedPasswordAttemptCount = @failures, " +
                    "FailedPasswordAttemptWindowStart = @start, IsLockedOut = @locked, LastLockoutDate = @lockout " +
                    "WHERE UserId = @id",
                    "@failures", failures, "@start", windowStart, "@locked", lockedOut,
                    "@lockout", lockedOut ? now : lockoutDate, "@id", userId).ExecuteNonQuery();
                return false;
            }
        }

        private static string EncodePassword(string password, int format, string salt)
        {
            if (format == 0)
                return password;
            // Format 2 (encrypted) throws here, whereas SqlMembershipProvider decrypts such
            // passwords with the machine key.
            if (format != 1)
                throw new ProviderException("Encrypted passwords (format " + format + ") are not supported.");
            var saltBytes = Convert.FromBase64String(salt);
            var passwordBytes = Encoding.Unicode.GetBytes(password);
            var all = new byte[saltBytes.Length + passwordBytes.Length];
            Buffer.BlockCopy(saltBytes, 0, all, 0, saltBytes.Length);
            Buffer.BlockCopy(passwordBytes, 0, all, saltBytes.Length, passwordBytes.Length);
            using (var hash = HashAlgorithm.Create(System.Web.Security.Membership.HashAlgorithmType))
                return Convert.ToBase64String(hash.ComputeHash(all));
        }

        // Not called by the web.
        public override bool EnablePasswordRetrieval { get { return false; } }
        /// <summary>
        /// These settings return fixed values and ignore the config, unlike SqlMembershipProvider,
        /// which reads enablePasswordReset, requiresQuestionAndAnswer, requiresUniqueEmail,
        /// passwordFormat, minRequiredPasswordLength and the others from it.
        /// </summary>
        public override bool EnablePasswordReset { get { return false; } }
        public override bool RequiresQuestionAndAnswer { get { return false; } }
        public override bool RequiresUniqueEmail { get { return false; } }
        public override MembershipPasswordFormat PasswordFormat { get { return MembershipPasswordFormat.Hashed; } }
        public override int MinRequiredPasswordLength { get { return 1; } }
        public override int MinRequiredNonAlphanumericCharacters { get { return 0; } }
        public override string PasswordStrengthRegularExpression { get { return ""; } }
        /// <summary>
        /// These members only throw NotSupportedException here; SqlMembershipProvider runs its
        /// aspnet_* procedures for each of them.
        /// </summary>
        public override MembershipUser CreateUser(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status) { throw new NotSupportedException(); }
        public override bool ChangePasswordQuestionAndAnswer(string username, string password, string newPasswordQuestion, string newPasswordAnswer) { throw new NotSupportedException(); }
        public override string GetPassword(string username, string answer) { throw new NotSupportedException(); }
        public override bool ChangePassword(string username, string oldPassword, string newPassword) { throw new NotSupportedException(); }
        public override string ResetPassword(string username, string answer) { throw new NotSupportedException(); }
        public override void UpdateUser(MembershipUser user) { throw new NotSupportedException(); }
        public override bool UnlockUser(string userName) { throw new NotSupportedException(); }
        public override string GetUserNameByEmail(string email) { throw new NotSupportedException(); }
        public override bool DeleteUser(string username, bool deleteAllRelatedData) { throw new NotSupportedException(); }
        public override MembershipUserCollection GetAllUsers(int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override int GetNumberOfUsersOnline() { throw new NotSupportedException(); }
        public override MembershipUserCollection FindUsersByName(string usernameToMatch, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override MembershipUserCollection FindUsersByEmail(string emailToMatch, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
    }

    public class AspNetRoleProvider : RoleProvider
    {
        private string _connectionString;

        public override void Initialize(string name, NameValueCollection config)
        {
            base.Initialize(name, config);
            _connectionString = AspNetDb.ConnectionString(config);
            // As in the membership provider, a missing applicationName gives "/" here instead of
            // SqlRoleProvider's default of the application's virtual path.
            ApplicationName = config["applicationName"] ?? "/";
        }

        public override string ApplicationName { get; set; }

        public override string[] GetRolesForUser(string username)
        {
            using (var connection = AspNetDb.Open(_connectionString))
            using (var reader = AspNetDb.Command(connection,
                "SELECT r.RoleName FROM aspnet_Roles r JOIN aspnet_UsersInRoles ur ON ur.RoleId = r.RoleId " +
                "JOIN aspnet_Users u ON u.UserId = ur.UserId JOIN aspnet_Applications a ON a.ApplicationId = u.ApplicationId " +
                "WHERE a.LoweredApplicationName = @app AND u.LoweredUserName = @name ORDER BY r.RoleName",
                "@app", ApplicationName.ToLowerInvariant(), "@name", (username ?? "").ToLowerInvariant()).ExecuteReader())
            {
                var roles = new List<string>();
                while (reader.Read())
                    roles.Add(reader.GetString(0));
                return roles.ToArray();
            }
        }

        public override bool IsUserInRole(string username, string roleName)
        {
            return Array.Exists(GetRolesForUser(username), r => string.Equals(r, roleName, StringComparison.OrdinalIgnoreCase));
        }

        // Not called by the web.
        public override void CreateRole(string roleName) { throw new NotSupportedException(); }
        /// <summary>
        /// These members only throw NotSupportedException here, where SqlRoleProvider runs its
        /// aspnet_Roles and aspnet_UsersInRoles procedures.
        /// </summary>
        public override bool DeleteRole(string roleName, bool throwOnPopulatedRole) { throw new NotSupportedException(); }
        public override bool RoleExists(string roleName) { throw new NotSupportedException(); }
        public override void AddUsersToRoles(string[] usernames, string[] roleNames) { throw new NotSupportedException(); }
        public override void RemoveUsersFromRoles(string[] usernames, string[] roleNames) { throw new NotSupportedException(); }
        public override string[] GetUsersInRole(string roleName) { throw new NotSupportedException(); }
        public override string[] GetAllRoles() { throw new NotSupportedException(); }
        public override string[] FindUsersInRole(string roleName, string usernameToMatch) { throw new NotSupportedException(); }
    }
}
