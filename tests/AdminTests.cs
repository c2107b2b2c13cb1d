/*
 * Runs the Admin area controllers and the MyProfile controller end to end against a live database,
 * using a test user, role and service API that the tests own. The constructor first deletes
 * leftovers with Remove and then inserts the service, role, user, membership and role link.
 * Dispose runs Remove again, so each test starts from the same rows whichever test ran before it.
 * Controllers come from WebRequest.Controller for a path and a user name, and Admin<T> fixes that
 * user to admin. Actions run inside WebHost.Run, and results are checked through the returned view
 * model or by reading the tables directly with Scalar.
 */
using System;
using System.Linq;
using System.Text;
using System.Web.Mvc;
using BELROREN.CrawlerWeb2.Areas.Admin.Controllers;
using BELROREN.CrawlerWeb2.Controllers;
using BELROREN.CrawlerWeb2.Models;
using SqlServerStandIn;
using Xunit;

namespace BELROREN.Tests
{
    // The Admin area's and My profile's jobs through their controllers on the web database, with a user admin-test-user
    // (in the role admin-test-role) and a service API admin-test-service of their own.
    public class AdminTests : IDisposable
    {
        /// <summary>
        /// Scalar opens a new connection with this string for every statement the tests run
        /// directly.
        /// </summary>
        const string Database = "Data Source=127.0.0.1;Initial Catalog=belroren;User ID=belroren;Password=belroren";
        /// <summary>
        /// Fixed ids let Remove find this user and role again, even after a run that ended before
        /// Dispose.
        /// </summary>
        const string UserId = "7e57a11d-0000-4000-8000-000000000001";
        const string RoleId = "7e57a11d-0000-4000-8000-000000000002";
        /// <summary>
        /// Used only as the new role posted in the membership edit test, whose final query expects
        /// it to be the member's one remaining role.
        /// </summary>
        const string AdministratorRoleId = "0f1e2d3c-4b5a-4697-8877-665544332211";

        /// <summary>
        /// Children are deleted before the rows they point at: mappings, role links, membership,
        /// user, role, then applications and services. The LIKE 'admin-test%' patterns also catch
        /// rows that tests create under other names, such as admin-test-app, admin-test-new and its
        /// renamed form admin-test-edited.
        /// </summary>
        const string Remove =
            "DELETE FROM UserToServiceMapping WHERE UserId = '" + UserId + "' OR ServiceApiId IN (SELECT Id FROM ServiceApis WHERE Name LIKE 'admin-test%'); " +
            "DELETE FROM aspnet_UsersInRoles WHERE UserId = '" + UserId + "' OR RoleId = '" + RoleId + "'; " +
            "DELETE FROM aspnet_Membership WHERE UserId = '" + UserId + "'; DELETE FROM aspnet_Users WHERE UserId = '" + UserId + "'; " +
            "DELETE FROM aspnet_Roles WHERE RoleId = '" + RoleId + "'; " +
            "DELETE FROM aspnet_Applications WHERE ApplicationName LIKE 'admin-test%'; DELETE FROM ServiceApis WHERE Name LIKE 'admin-test%'";

        /// <summary>
        /// Running Remove before the inserts keeps an earlier aborted run's rows from colliding
        /// with the fixed ids.
        /// </summary>
        public AdminTests()
        {
            Scalar(Remove);
            // The role and the user are attached to the application whose lowered name is '/'. The
            // membership row starts unapproved and unlocked, with password 'secret', salt 'salt'
            // and a fixed CreateDate. The edit test checks these values survive, and the toggle
            // test flips the two flags from this starting point. The statements use PostgreSQL
            // syntax, such as LOCALTIMESTAMP and the boolean literals.
            Scalar("INSERT INTO ServiceApis (Name, Uri, CreatedDate, ModifiedDate) VALUES ('admin-test-service', 'http://127.0.0.1:1/CrawlerSystem', LOCALTIMESTAMP, LOCALTIMESTAMP); " +
                "INSERT INTO aspnet_Roles (ApplicationId, RoleId, RoleName, LoweredRoleName) " +
                "SELECT ApplicationId, '" + RoleId + "', 'admin-test-role', 'admin-test-role' FROM aspnet_Applications WHERE LoweredApplicationName = '/'; " +
                "INSERT INTO aspnet_Users (ApplicationId, UserId, UserName, LoweredUserName, IsAnonymous, LastActivityDate) " +
                "SELECT ApplicationId, '" + UserId + "', 'admin-test-user', 'admin-test-user', false, LOCALTIMESTAMP FROM aspnet_Applications WHERE LoweredApplicationName = '/'; " +
                "INSERT INTO aspnet_Membership (ApplicationId, UserId, Password, PasswordFormat, PasswordSalt, Email, IsApproved, IsLockedOut, " +
                "CreateDate, LastLoginDate, LastPasswordChangedDate, LastLockoutDate, FailedPasswordAttemptCount, " +
                "FailedPasswordAttemptWindowStart, FailedPasswordAnswerAttemptCount, FailedPasswordAnswerAttemptWindowStart) " +
                "SELECT ApplicationId, UserId, 'secret', 0, 'salt', 'admin-test@localhost', false, false, '2020-01-02 03:04:05', LOCALTIMESTAMP, " +
                "LOCALTIMESTAMP, '1754-01-01', 0, '1754-01-01', 0, '1754-01-01' FROM aspnet_Users WHERE UserId = '" + UserId + "'; " +
                "INSERT INTO aspnet_UsersInRoles (UserId, RoleId) VALUES ('" + UserId + "', '" + RoleId + "')");
        }

        /// <summary>
        /// xUnit creates a new instance for each test and disposes it afterwards, so this cleanup
        /// runs once per test.
        /// </summary>
        public void Dispose()
        {
            Scalar(Remove);
        }

        /// <summary>
        /// Returns ExecuteScalar's value, which is null when the batch yields no row; the mapping
        /// test relies on this to assert that a row is gone.
        /// </summary>
        static object Scalar(string sql)
        {
            using (var connection = new StandInConnection(Database))
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = sql;
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// The Id is read on each access because the database assigns it at insert, so it differs
        /// from run to run.
        /// </summary>
        static int ServiceId
        {
            get { return Convert.ToInt32(Scalar("SELECT Id FROM ServiceApis WHERE Name = 'admin-test-service'")); }
        }

        static T Admin<T>(string path, string query = "") where T : Controller, new()
        {
            return WebRequest.Controller<T>(path, query, "admin");
        }

        /// <summary>
        /// The cast throws InvalidCastException if the action redirects instead of rendering a
        /// view, so a test fails at this point when an action does not show its model.
        /// </summary>
        static object Model(ActionResult result)
        {
            return ((ViewResult)result).Model;
        }

        [Fact]
        public void AnApplicationIsCreatedAndEditedWithItsService()
        {
            WebHost.Run(() =>
            {
                // Create returns only a redirect, so the new application's id is read back from
                // the table by name on the next line.
                Assert.IsType<RedirectToRouteResult>(Admin<ApplicationController>("/Admin/Application/Create")
                    .Create(new aspnet_Applications { ApplicationName = "admin-test-app", LoweredApplicationName = "admin-test-app", Description = "one" }));
                var id = (Guid)Scalar("SELECT ApplicationId FROM aspnet_Applications WHERE ApplicationName = 'admin-test-app'");

                var shown = (aspnet_Applications)Model(Admin<ApplicationController>("/Admin/Application/Edit").Edit(id));
                // The edit posts the shown values with a new description and the test service.
                // Details must then return the changed description and resolve the ServiceApis
                // reference to that service's name.
                Admin<ApplicationController>("/Admin/Application/Edit").Edit(new aspnet_Applications
                {
                    ApplicationId = shown.ApplicationId, ApplicationName = shown.ApplicationName,
                    LoweredApplicationName = shown.LoweredApplicationName, Description = "two", ServiceApiId = ServiceId
                });
                var details = (aspnet_Applications)Model(Admin<ApplicationController>("/Admin/Application/Details").Details(id));
                Assert.Equal("two", details.Description);
                Assert.Equal("admin-test-service", details.ServiceApis.Name);
            });
        }

        [Fact]
        public void AServiceApiIsCreatedEditedAndDeleted()
        {
            WebHost.Run(() =>
            {
                // The new service is renamed below; Remove still deletes it afterwards through its
                // admin-test prefix.
                Admin<ServiceApiController>("/Admin/ServiceApi/Create").Create(new ServiceApis { Name = "admin-test-new", Uri = "http://127.0.0.1:2/CrawlerSystem" });
                var id = Convert.ToInt32(Scalar("SELECT Id FROM ServiceApis WHERE Name = 'admin-test-new'"));

                var shown = (ServiceApis)Model(Admin<ServiceApiController>("/Admin/ServiceApi/Edit").Edit(id));
                // CreatedDate is posted back unchanged, and the assertion below checks that the
                // edit keeps it.
                Admin<ServiceApiController>("/Admin/ServiceApi/Edit").Edit(new ServiceApis
                {
                    Id = id, Name = "admin-test-edited", Uri = shown.Uri, ApplicationId = shown.ApplicationId, CreatedDate = shown.CreatedDate
                });
                var edited = (ServiceApis)Model(Admin<ServiceApiController>("/Admin/ServiceApi/Details").Details(id));
                Assert.Equal("admin-test-edited", edited.Name);
                Assert.Equal(shown.CreatedDate, edited.CreatedDate);
                // Its Test link tests a registered address only.
                Assert.IsType<HttpNotFoundResult>(Admin<StatusController>("/Admin/Status/TestWebService").TestWebService("http://127.0.0.1:3/Elsewhere"));

                // A service in use: the user who chose it is left without one, its mappings go with it.
                Admin<UserToServiceMappingController>("/Admin/UserToServiceMapping/Select").Select(id, UserId);
                // The mapping is inserted directly, so the delete below has a dependent row to
                // remove.
                Scalar("INSERT INTO UserToServiceMapping (ApiKey, UserId, RoleId, ServiceApiId, CreatedDate) " +
                    "VALUES ('admin-test-key', '" + UserId + "', '" + RoleId + "', " + id + ", LOCALTIMESTAMP)");
                Admin<ServiceApiController>("/Admin/ServiceApi/Delete").DeleteConfirmed(id);
                // The three parts are joined with spaces: the service count, the user's mapping
                // count, and the membership's ServiceApiId as text, or an empty string when it is
                // null. After the delete, 0, 0 and null give exactly "0 0 ", with its trailing
                // space.
                Assert.Equal("0 0 ", Scalar("SELECT (SELECT count(*) FROM ServiceApis WHERE Id = " + id + ") || ' ' || " +
                    "(SELECT count(*) FROM UserToServiceMapping WHERE UserId = '" + UserId + "') || ' ' || " +
                    "coalesce((SELECT ServiceApiId FROM aspnet_Membership WHERE UserId = '" + UserId + "')::text, '')"));
            });
        }

        [Fact]
        public void AMappingIsCreatedEditedSelectedAndDeleted()
        {
            WebHost.Run(() =>
            {
                // Create without arguments renders a new mapping with a generated API key, which
                // the test then posts back.
                var created = (UserToServiceMapping)Model(Admin<UserToServiceMappingController>("/Admin/UserToServiceMapping/Create").Create());
                Assert.Equal(44, created.ApiKey.Length);
                // Picks an existing service found by its Uri, which this test did not create. The
                // mapping therefore starts on a different service than the one the edit switches
                // it to.
                var localCrawler = Convert.ToInt32(Scalar("SELECT Id FROM ServiceApis WHERE Uri = 'http://127.0.0.1:47004/CrawlerSystem'"));
                Admin<UserToServiceMappingController>("/Admin/UserToServiceMapping/Create").Create(new UserToServiceMapping
                {
                    ApiKey = created.ApiKey, UserId = new Guid(UserId), RoleId = new Guid(RoleId), ServiceApiId = localCrawler
                });
                // Details and Delete take the mapping's key as Base64 of its ASCII bytes, not the
                // raw key.
                var id = Convert.ToBase64String(Encoding.ASCII.GetBytes(created.ApiKey));

                var shown = (UserToServiceMapping)Model(Admin<UserToServiceMappingController>("/Admin/UserToServiceMapping/Details").Details(id));
                Assert.Equal("admin-test-user", shown.aspnet_Users.UserName);
                Assert.Equal("admin-test-role", shown.aspnet_Roles.RoleName);
                // Switches the mapping to the test service. The non-admin Index below then shows
                // exactly one mapping, naming admin-test-service.
                Admin<UserToServiceMappingController>("/Admin/UserToServiceMapping/Edit").Edit(new UserToServiceMapping
                {
                    ApiKey = shown.ApiKey, UserId = shown.UserId, RoleId = shown.RoleId, ServiceApiId = ServiceId, CreatedDate = shown.CreatedDate
                });
                // A user who is no administrator sees only the own mappings.
                var own = (System.Collections.Generic.List<UserToServiceMapping>)Model(
                    WebRequest.Controller<UserToServiceMappingController>("/Admin/UserToServiceMapping", "", "admin-test-user").Index());
                Assert.Equal("admin-test-service", own.Single().ServiceApis.Name);

                // Select writes the chosen service into the user's membership row, which the next
                // assertion reads back.
                Admin<UserToServiceMappingController>("/Admin/UserToServiceMapping/Select").Select(ServiceId, UserId);
                Assert.Equal(ServiceId, Convert.ToInt32(Scalar("SELECT ServiceApiId FROM aspnet_Membership WHERE UserId = '" + UserId + "'")));

                Admin<UserToServiceMappingController>("/Admin/UserToServiceMapping/Delete").DeleteConfirmed(id);
                // The user's only mapping is gone, so the query returns no row and Scalar gives
                // null.
                Assert.Null(Scalar("SELECT ApiKey FROM UserToServiceMapping WHERE UserId = '" + UserId + "'"));

                // A user who is no administrator maps a service to no one but themselves.
                WebRequest.Controller<UserToServiceMappingController>("/Admin/UserToServiceMapping/Create", "", "admin-test-user").Create(new UserToServiceMapping
                {
                    ApiKey = "admin-test-key", UserId = (Guid)Scalar("SELECT UserId FROM aspnet_Users WHERE UserName = 'admin'"), RoleId = new Guid(RoleId), ServiceApiId = ServiceId
                });
                // The posted UserId was the admin user's, yet the stored row belongs to
                // admin-test-user.
                Assert.Equal(UserId, Scalar("SELECT UserId::text FROM UserToServiceMapping WHERE ApiKey = 'admin-test-key'"));
            });
        }

        [Fact]
        public void EditingAMemberKeepsItsCredentialsAndReplacesItsRole()
        {
            WebHost.Run(() =>
            {
                // The edit view fills RoleId from the user's role link, which is the test role set
                // up in the constructor.
                var shown = (aspnet_Membership)Model(Admin<MembershipController>("/Admin/Membership/Edit").Edit(new Guid(UserId)));
                Assert.Equal(new Guid(RoleId), shown.RoleId);
                Assert.Equal("admin-test-user", shown.aspnet_Users.UserName);

                // The form posts every column back (the view's hidden inputs), with the changes.
                var posted = new aspnet_Membership();
                // Copies every non-virtual property of the shown model into a fresh object, the
                // way hidden inputs would post the columns back.
                foreach (var property in typeof(aspnet_Membership).GetProperties().Where(p => !p.GetGetMethod().IsVirtual))
                    property.SetValue(posted, property.GetValue(shown));
                posted.Email = "admin-test-edited@localhost";
                posted.RoleId = new Guid(AdministratorRoleId);
                Assert.IsType<RedirectToRouteResult>(Admin<MembershipController>("/Admin/Membership/Edit").Edit(posted));
            });
            // Checked after the request has finished. The email has changed, but password, salt
            // and CreateDate keep their seeded values. string_agg yields only the administrator
            // role, so the edit replaced the old role rather than adding a second one.
            Assert.Equal("admin-test-edited@localhost secret salt 2020-01-02 03:04:05 " + AdministratorRoleId, Scalar(
                "SELECT m.Email || ' ' || m.Password || ' ' || m.PasswordSalt || ' ' || m.CreateDate || ' ' || string_agg(r.RoleId::text, ',') " +
                "FROM aspnet_Membership m JOIN aspnet_UsersInRoles r ON r.UserId = m.UserId WHERE m.UserId = '" + UserId + "' " +
                "GROUP BY m.Email, m.Password, m.PasswordSalt, m.CreateDate"));
        }

        [Fact]
        public void ApprovalAndLockOutAreToggled()
        {
            WebHost.Run(() =>
            {
                // The mail goes to the MailServer setting's SMTP server; where none listens, the send error is swallowed.
                Assert.IsType<RedirectToRouteResult>(Admin<MembershipController>("/Admin/Membership/ToggleApproveUser").ToggleApproveUser(new Guid(UserId)));
                // Both toggles start from the seeded false values.
                Admin<MembershipController>("/Admin/Membership/ToggleLockedOutUser").ToggleLockedOutUser(new Guid(UserId));
            });
            // After one toggle each, the test expects the member approved and locked out, with a
            // failed-attempt count of 5.
            Assert.Equal("true true 5", Scalar("SELECT IsApproved || ' ' || IsLockedOut || ' ' || FailedPasswordAttemptCount FROM aspnet_Membership WHERE UserId = '" + UserId + "'"));
            // A second lock toggle unlocks the member and must reset the failed-attempt count to
            // 0.
            WebHost.Run(() => Admin<MembershipController>("/Admin/Membership/ToggleLockedOutUser").ToggleLockedOutUser(new Guid(UserId)));
            Assert.Equal("false 0", Scalar("SELECT IsLockedOut || ' ' || FailedPasswordAttemptCount FROM aspnet_Membership WHERE UserId = '" + UserId + "'"));
        }

        [Fact]
        public void DeletingAMemberTakesItsRolesAndMappings()
        {
            // Adds a mapping first, so the delete must remove mappings as well as the role link.
            Scalar("INSERT INTO UserToServiceMapping (ApiKey, UserId, RoleId, ServiceApiId, CreatedDate) " +
                "SELECT 'admin-test-key', '" + UserId + "', '" + RoleId + "', Id, LOCALTIMESTAMP FROM ServiceApis WHERE Name = 'admin-test-service'");
            WebHost.Run(() => Admin<MembershipController>("/Admin/Membership/Delete").DeleteConfirmed(new Guid(UserId)));
            // count(*) in PostgreSQL returns bigint, so the summed result arrives as a long, hence
            // 0L.
            Assert.Equal(0L, Scalar("SELECT (SELECT count(*) FROM aspnet_Users WHERE UserId = '" + UserId + "') + " +
                "(SELECT count(*) FROM aspnet_UsersInRoles WHERE UserId = '" + UserId + "') + (SELECT count(*) FROM UserToServiceMapping WHERE UserId = '" + UserId + "')"));
        }

        [Fact]
        public void MyProfileChoosesTheUsersOwnService()
        {
            Scalar("INSERT INTO UserToServiceMapping (ApiKey, UserId, RoleId, ServiceApiId, CreatedDate) " +
                "SELECT 'admin-test-key', '" + UserId + "', '" + RoleId + "', Id, LOCALTIMESTAMP FROM ServiceApis WHERE Name = 'admin-test-service'");
            WebHost.Run(() =>
            {
                // The mapping inserted above makes the test service one that this user may choose.
                WebRequest.Controller<MyProfileController>("/MyProfile/Select", "", "admin-test-user").Select(ServiceId, null);
                var profile = (MyProfileModel)Model(WebRequest.Controller<MyProfileController>("/MyProfile", "", "admin-test-user").Index());
                Assert.Equal("admin-test-user", profile.User.UserName);
                Assert.Equal(ServiceId, profile.SelectedServiceApi);

                // A service that is not mapped to the user is not taken.
                var localCrawler = Convert.ToInt32(Scalar("SELECT Id FROM ServiceApis WHERE Uri = 'http://127.0.0.1:47004/CrawlerSystem'"));
                // The other service has no mapping for this user, so the Index below still reports
                // the earlier choice.
                WebRequest.Controller<MyProfileController>("/MyProfile/Select", "", "admin-test-user").Select(localCrawler, null);
                profile = (MyProfileModel)Model(WebRequest.Controller<MyProfileController>("/MyProfile", "", "admin-test-user").Index());
                Assert.Equal(ServiceId, profile.SelectedServiceApi);
            });
        }
    }
}
