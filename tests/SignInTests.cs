/*
 * Signs users in through the web's LoginInfo action against real membership rows. Before each test
 * (xUnit builds a new instance for each), every test- user and the test-api row are deleted, and
 * three users are inserted: approved, locked out and unapproved, all with the password secret.
 * Dispose deletes them again. Calls that touch System.Web run inside WebHost.Run, while seeding
 * and the final checks go straight to the database through Run.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Transactions;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using BELROREN.CrawlerWeb2.Controllers;
using SqlServerStandIn;
using Xunit;

namespace BELROREN.Tests
{
    // Signing in on Info/LoginInfo (ValidateUser of the membership stand-in), with users of the seeded application "/" in the web
    // database (scripts/db.sh, loaded by scripts/test.sh).
    public class SignInTests : IDisposable
    {
        const string Database = "Data Source=127.0.0.1;Initial Catalog=belroren;User ID=belroren;Password=belroren";
        const string Salt = "AAECAwQFBgcICQoLDA0ODw==";

        /// <summary>
        /// Membership rows are deleted first because they reference the users; the pattern also
        /// catches test-later.
        /// </summary>
        const string Remove = "DELETE FROM aspnet_Membership WHERE UserId IN (SELECT UserId FROM aspnet_Users WHERE UserName LIKE 'test-%'); " +
            "DELETE FROM aspnet_Users WHERE UserName LIKE 'test-%'; DELETE FROM ServiceApis WHERE Name = 'test-api'";

        public SignInTests()
        {
            Run(Remove);
            AddUser("test-approved", true, false);
            AddUser("test-locked", true, true);
            AddUser("test-unapproved", false, false);
        }

        public void Dispose()
        {
            Run(Remove);
        }

        /// <summary>
        /// Returns ExecuteScalar's value, the first column of the first row, so one helper serves
        /// both inserts and one-value queries; each call opens and closes its own connection.
        /// </summary>
        static object Run(string sql)
        {
            using (var connection = new StandInConnection(Database))
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = sql;
                return command.ExecuteScalar();
            }
        }

        static void AddUser(string name, bool approved, bool lockedOut)
        {
            // The stored hash is Base64 of SHA-1 over the salt bytes followed by the UTF-16 bytes
            // of the password; PasswordFormat 1 marks it as hashed.
            var salt = Convert.FromBase64String(Salt);
            var password = Encoding.Unicode.GetBytes("secret");
            var bytes = new byte[salt.Length + password.Length];
            salt.CopyTo(bytes, 0);
            password.CopyTo(bytes, salt.Length);
            string hash;
            using (var sha1 = SHA1.Create())
                hash = Convert.ToBase64String(sha1.ComputeHash(bytes));
            var id = Guid.NewGuid();
            // Both inserts take ApplicationId from the application named /, so without that row
            // nothing is added. The name fills UserName and LoweredUserName unchanged, so callers
            // pass lower-case names.
            Run(string.Format(
                "INSERT INTO aspnet_Users (ApplicationId, UserId, UserName, LoweredUserName, IsAnonymous, LastActivityDate) " +
                "SELECT ApplicationId, '{0}', '{1}', '{1}', false, LOCALTIMESTAMP FROM aspnet_Applications WHERE LoweredApplicationName = '/'; " +
                "INSERT INTO aspnet_Membership (ApplicationId, UserId, Password, PasswordFormat, PasswordSalt, IsApproved, IsLockedOut, " +
                "CreateDate, LastLoginDate, LastPasswordChangedDate, LastLockoutDate, FailedPasswordAttemptCount, " +
                "FailedPasswordAttemptWindowStart, FailedPasswordAnswerAttemptCount, FailedPasswordAnswerAttemptWindowStart) " +
                "SELECT ApplicationId, '{0}', '{2}', 1, '{3}', {4}, {5}, LOCALTIMESTAMP, LOCALTIMESTAMP, LOCALTIMESTAMP, " +
                "'1754-01-01', 0, '1754-01-01', 0, '1754-01-01' FROM aspnet_Applications WHERE LoweredApplicationName = '/'",
                id, name, hash, Salt, approved, lockedOut));
        }

        /// <summary>
        /// Builds a fresh request with no signed-in user and /Host/Search as the return URL. It
        /// names System.Web types, so call it only inside WebHost.Run.
        /// </summary>
        private static ActionResult SignIn(string name, string password)
        {
            return WebRequest.Controller<InfoController>("/Info/LoginInfo").LoginInfo(name, password, "/Host/Search");
        }

        [Fact]
        public void OnlyAnApprovedUserWhoIsNotLockedOutSignsInWithTheRightPassword()
        {
            WebHost.Run(() =>
            {
                // A successful sign-in redirects to the return URL and sets the
                // forms-authentication cookie; each refusal below shows the view again.
                var signedIn = Assert.IsType<RedirectResult>(SignIn("test-approved", "secret"));
                Assert.Equal("/Host/Search", signedIn.Url);
                Assert.Contains(FormsAuthentication.FormsCookieName, HttpContext.Current.Response.Cookies.AllKeys);

                Assert.IsType<ViewResult>(SignIn("test-locked", "secret"));
                Assert.IsType<ViewResult>(SignIn("test-unapproved", "secret"));
                Assert.IsType<ViewResult>(SignIn("test-approved", "wrong"));
            });
            // Of the four sign-ins, only the wrong password counts against test-approved, so its
            // counter reads 1.
            Assert.Equal(1, Convert.ToInt32(Run("SELECT FailedPasswordAttemptCount FROM aspnet_Membership m JOIN aspnet_Users u ON u.UserId = m.UserId WHERE u.UserName = 'test-approved'")));
        }

        [Fact]
        public void FiveWrongPasswordsLockTheUserOut()
        {
            WebHost.Run(() =>
            {
                // After five failures, even the right password is refused.
                for (int i = 0; i < 5; i++)
                    Assert.IsType<ViewResult>(SignIn("test-approved", "wrong"));
                Assert.IsType<ViewResult>(SignIn("test-approved", "secret"));
            });
            Assert.True((bool)Run("SELECT IsLockedOut FROM aspnet_Membership m JOIN aspnet_Users u ON u.UserId = m.UserId WHERE u.UserName = 'test-approved'"));
        }

        // Under Mono a service client's channel opens a transaction on the thread (Unkown/Delete makes a client of the
        // user's service and no call): what the web reads afterwards must still see what others committed meanwhile.
        [Fact]
        public void ASignInAfterAServiceClientSeesAUserAddedMeanwhile()
        {
            // Links test-approved to a service API on this machine, so Delete below makes a client
            // for it.
            Run("INSERT INTO ServiceApis (Name, Uri, CreatedDate, ModifiedDate) VALUES ('test-api', 'http://127.0.0.1:9/CrawlerSystem', LOCALTIMESTAMP, LOCALTIMESTAMP); " +
                "UPDATE aspnet_Membership SET ServiceApiId = (SELECT Id FROM ServiceApis WHERE Name = 'test-api') " +
                "WHERE UserId = (SELECT UserId FROM aspnet_Users WHERE UserName = 'test-approved')");
            // The lambda uses only static members and returns one string, so it can cross to the
            // web's domain. The expected string means: Delete redirected, test-later was refused
            // before it existed and accepted after, and no transaction is left on the thread.
            Assert.Equal("RedirectToRouteResult ViewResult RedirectResult none", WebHost.Run(_ =>
            {
                var deleted = WebRequest.Controller<UnkownController>("/Unkown/Delete", "", "test-approved").Delete(1, new FormCollection());
                var before = SignIn("test-later", "secret");
                // Runs on another thread with its own connection, so the row is committed outside
                // anything open on the web's thread.
                Task.Run(() => AddUser("test-later", true, false)).Wait();
                var after = SignIn("test-later", "secret");
                return deleted.GetType().Name + " " + before.GetType().Name + " " + after.GetType().Name + " " +
                    (Transaction.Current == null ? "none" : Transaction.Current.IsolationLevel.ToString());
            }, null));
        }
    }
}
