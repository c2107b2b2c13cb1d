-- The web's first rows: the application "/" (the providers' applicationName in Web.config), the role Administrator,
-- the user admin in it (password belroren-admin, kept as SqlMembershipProvider keeps it: format 1, SHA1 of the salt
-- and the UTF-16 password), and the local crawler console's service (scripts/web.sh starts it) for the application.
INSERT INTO ServiceApis (Name, Uri, CreatedDate, ModifiedDate)
SELECT 'Local crawler', 'http://127.0.0.1:47004/CrawlerSystem', LOCALTIMESTAMP, LOCALTIMESTAMP
WHERE NOT EXISTS (SELECT 1 FROM ServiceApis WHERE Uri = 'http://127.0.0.1:47004/CrawlerSystem');

INSERT INTO aspnet_Applications (ApplicationName, LoweredApplicationName, ApplicationId, Description, ServiceApiId)
SELECT '/', '/', 'b6a0c1e2-3f4d-4a5b-8c6d-7e8f90a1b2c3', 'WelreRia crawler web', Id
FROM ServiceApis WHERE Uri = 'http://127.0.0.1:47004/CrawlerSystem';

INSERT INTO aspnet_Roles (ApplicationId, RoleId, RoleName, LoweredRoleName, Description)
VALUES ('b6a0c1e2-3f4d-4a5b-8c6d-7e8f90a1b2c3', '0f1e2d3c-4b5a-4697-8877-665544332211', 'Administrator', 'administrator', NULL);

INSERT INTO aspnet_Users (ApplicationId, UserId, UserName, LoweredUserName, IsAnonymous, LastActivityDate)
VALUES ('b6a0c1e2-3f4d-4a5b-8c6d-7e8f90a1b2c3', '5a4b3c2d-1e0f-4a9b-8c7d-6e5f4a3b2c1d', 'admin', 'admin', false, LOCALTIMESTAMP);

INSERT INTO aspnet_Membership (ApplicationId, UserId, Password, PasswordFormat, PasswordSalt, Email, LoweredEmail,
    IsApproved, IsLockedOut, CreateDate, LastLoginDate, LastPasswordChangedDate, LastLockoutDate,
    FailedPasswordAttemptCount, FailedPasswordAttemptWindowStart, FailedPasswordAnswerAttemptCount,
    FailedPasswordAnswerAttemptWindowStart, ServiceApiId)
SELECT 'b6a0c1e2-3f4d-4a5b-8c6d-7e8f90a1b2c3', '5a4b3c2d-1e0f-4a9b-8c7d-6e5f4a3b2c1d', 'bHhLTAEIamby+knlSVpDl5IikA0=', 1,
    'kS1uXh4oWJ0q0sBfJd3F7w==', 'admin@localhost', 'admin@localhost', true, false, LOCALTIMESTAMP, LOCALTIMESTAMP,
    LOCALTIMESTAMP, '1754-01-01', 0, '1754-01-01', 0, '1754-01-01', Id
FROM ServiceApis WHERE Uri = 'http://127.0.0.1:47004/CrawlerSystem';

INSERT INTO aspnet_UsersInRoles (UserId, RoleId)
VALUES ('5a4b3c2d-1e0f-4a9b-8c7d-6e5f4a3b2c1d', '0f1e2d3c-4b5a-4697-8877-665544332211');
