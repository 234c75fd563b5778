-- Tables of Mono's SQLite membership and role providers (App_Data/aspnetdb.sqlite), which Mono does not create.
CREATE TABLE Users (pId UNIQUEIDENTIFIER PRIMARY KEY, Username NVARCHAR(255) NOT NULL, ApplicationName NVARCHAR(255) NOT NULL,
  Email NVARCHAR(128), Comment NVARCHAR(128), Password NVARCHAR(255) NOT NULL, PasswordQuestion NVARCHAR(255),
  PasswordAnswer NVARCHAR(255), IsApproved BOOLEAN, LastActivityDate DATETIME, LastLoginDate DATETIME,
  LastPasswordChangedDate DATETIME, CreationDate DATETIME, IsOnLine BOOLEAN, IsLockedOut BOOLEAN,
  LastLockedOutDate DATETIME, FailedPasswordAttemptCount INTEGER, FailedPasswordAttemptWindowStart DATETIME,
  FailedPasswordAnswerAttemptCount INTEGER, FailedPasswordAnswerAttemptWindowStart DATETIME,
  UNIQUE (Username, ApplicationName));
CREATE TABLE Roles (Rolename NVARCHAR(255) NOT NULL, ApplicationName NVARCHAR(255) NOT NULL, PRIMARY KEY (Rolename, ApplicationName));
CREATE TABLE UsersInRoles (Username NVARCHAR(255) NOT NULL, Rolename NVARCHAR(255) NOT NULL, ApplicationName NVARCHAR(255) NOT NULL,
  PRIMARY KEY (Username, Rolename, ApplicationName));
