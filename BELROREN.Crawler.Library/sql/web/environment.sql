-- The crawler environment (003 Models/EnvironmentModel): computers, applications, events, statistics and their types,
-- and ServiceApis, the service addresses the crawler registers and the web front-end lists.
CREATE TABLE cw_Computer (
    Id serial PRIMARY KEY,
    Created timestamp NOT NULL,
    Name varchar(4000) NOT NULL,
    Guid uuid NOT NULL
);

CREATE TABLE cw_Application (
    Id serial PRIMARY KEY,
    Created timestamp NOT NULL,
    Modified timestamp NOT NULL,
    ComputerId int NULL REFERENCES cw_Computer (Id),
    Version varchar(4000) NOT NULL,
    Guid uuid NOT NULL,
    Path varchar(4000) NOT NULL,
    HeartBeat timestamp NULL,
    Name varchar(4000) NOT NULL
);

CREATE TABLE cw_EventType (
    Id serial PRIMARY KEY,
    Value varchar(4000) NOT NULL,
    ParentId int NULL REFERENCES cw_EventType (Id),
    Created timestamp NOT NULL
);

CREATE TABLE cw_Event (
    Id serial PRIMARY KEY,
    Created timestamp NOT NULL,
    ApplicationId int NULL,
    ComputerId int NULL,
    TypeId int NOT NULL REFERENCES cw_EventType (Id),
    Value text NULL,
    ExternalId int NULL
);

CREATE TABLE cw_StatisticType (
    Id serial PRIMARY KEY,
    Value varchar(4000) NOT NULL,
    ParentId int NULL REFERENCES cw_StatisticType (Id),
    Created timestamp NOT NULL
);

CREATE TABLE cw_Statistic (
    Id serial PRIMARY KEY,
    TypeId int NOT NULL REFERENCES cw_StatisticType (Id),
    Created timestamp NOT NULL,
    ExternalId int NULL,
    ApplicationId int NULL,
    ComputerId int NULL,
    Value bigint NOT NULL
);

CREATE TABLE ServiceApis (
    Id serial PRIMARY KEY,
    Name varchar(4000) NOT NULL,
    Uri varchar(4000) NOT NULL,
    ApplicationId int NULL,
    CreatedDate timestamp NOT NULL,
    ModifiedDate timestamp NOT NULL
);
