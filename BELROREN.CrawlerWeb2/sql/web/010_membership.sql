-- The web's tables (model WelreRiaModel, 008): the ASP.NET membership subset, UserToServiceMapping and SiteDefaults,
-- in PostgreSQL for the SQL Server stand-in (unquoted names, README "Databases"). ServiceApis comes from 003's
-- schema, loaded before this file. A user's roles, mappings and profile go with the user; a deleted service API leaves
-- the users and applications that used it without a service (they fall back to the application's, or are sent to the
-- mapping page) and takes its mappings.
CREATE TABLE aspnet_Applications (
    ApplicationName varchar(256) NOT NULL,
    LoweredApplicationName varchar(256) NOT NULL UNIQUE,
    ApplicationId uuid PRIMARY KEY,
    Description varchar(256) NULL,
    ServiceApiId int NULL REFERENCES ServiceApis (Id) ON DELETE SET NULL
);

CREATE TABLE aspnet_Users (
    ApplicationId uuid NOT NULL REFERENCES aspnet_Applications (ApplicationId),
    UserId uuid PRIMARY KEY,
    UserName varchar(256) NOT NULL,
    LoweredUserName varchar(256) NOT NULL,
    MobileAlias varchar(16) NULL,
    IsAnonymous boolean NOT NULL DEFAULT false,
    LastActivityDate timestamp NOT NULL,
    UNIQUE (ApplicationId, LoweredUserName)
);

CREATE TABLE aspnet_Membership (
    ApplicationId uuid NOT NULL REFERENCES aspnet_Applications (ApplicationId),
    UserId uuid PRIMARY KEY REFERENCES aspnet_Users (UserId),
    Password varchar(128) NOT NULL,
    PasswordFormat int NOT NULL DEFAULT 0,
    PasswordSalt varchar(128) NOT NULL,
    MobilePIN varchar(16) NULL,
    Email varchar(256) NULL,
    LoweredEmail varchar(256) NULL,
    PasswordQuestion varchar(256) NULL,
    PasswordAnswer varchar(128) NULL,
    IsApproved boolean NOT NULL,
    IsLockedOut boolean NOT NULL,
    CreateDate timestamp NOT NULL,
    LastLoginDate timestamp NOT NULL,
    LastPasswordChangedDate timestamp NOT NULL,
    LastLockoutDate timestamp NOT NULL,
    FailedPasswordAttemptCount int NOT NULL,
    FailedPasswordAttemptWindowStart timestamp NOT NULL,
    FailedPasswordAnswerAttemptCount int NOT NULL,
    FailedPasswordAnswerAttemptWindowStart timestamp NOT NULL,
    Comment text NULL,
    ServiceApiId int NULL REFERENCES ServiceApis (Id) ON DELETE SET NULL
);

CREATE TABLE aspnet_Roles (
    ApplicationId uuid NOT NULL REFERENCES aspnet_Applications (ApplicationId),
    RoleId uuid PRIMARY KEY,
    RoleName varchar(256) NOT NULL,
    LoweredRoleName varchar(256) NOT NULL,
    Description varchar(256) NULL,
    UNIQUE (ApplicationId, LoweredRoleName)
);

CREATE TABLE aspnet_UsersInRoles (
    UserId uuid NOT NULL REFERENCES aspnet_Users (UserId) ON DELETE CASCADE,
    RoleId uuid NOT NULL REFERENCES aspnet_Roles (RoleId),
    PRIMARY KEY (UserId, RoleId)
);

CREATE TABLE aspnet_Paths (
    ApplicationId uuid NOT NULL REFERENCES aspnet_Applications (ApplicationId),
    PathId uuid PRIMARY KEY,
    Path varchar(256) NOT NULL,
    LoweredPath varchar(256) NOT NULL
);

CREATE TABLE aspnet_Profile (
    UserId uuid PRIMARY KEY REFERENCES aspnet_Users (UserId) ON DELETE CASCADE,
    PropertyNames text NOT NULL,
    PropertyValuesString text NOT NULL,
    PropertyValuesBinary bytea NOT NULL,
    LastUpdatedDate timestamp NOT NULL
);

CREATE TABLE UserToServiceMapping (
    ApiKey varchar(64) PRIMARY KEY,
    UserId uuid NOT NULL REFERENCES aspnet_Users (UserId) ON DELETE CASCADE,
    RoleId uuid NOT NULL REFERENCES aspnet_Roles (RoleId),
    ServiceApiId int NOT NULL REFERENCES ServiceApis (Id) ON DELETE CASCADE,
    CreatedDate timestamp NOT NULL
);

CREATE TABLE SiteDefaults (
    Id serial PRIMARY KEY,
    Name varchar(256) NOT NULL,
    Value text NULL
);
