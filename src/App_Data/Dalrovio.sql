-- The site's tables (SQLite), created by the start command when App_Data/dalrovio.sqlite is absent.
CREATE TABLE Categories (RecId INTEGER PRIMARY KEY, Title NVARCHAR(100) NOT NULL);
CREATE TABLE Articles (RecId INTEGER PRIMARY KEY, Title NVARCHAR(200) NOT NULL, Intro NTEXT NOT NULL,
  Author NVARCHAR(256) NOT NULL, CategoryId INTEGER NOT NULL REFERENCES Categories(RecId),
  CreatedDate DATETIME NOT NULL, UpdatedDate DATETIME NOT NULL, Points INTEGER NOT NULL DEFAULT 0);
CREATE TABLE ArticleSegments (RecId INTEGER PRIMARY KEY, ArticleId INTEGER NOT NULL REFERENCES Articles(RecId),
  Content NTEXT NOT NULL, Discussable BIT NOT NULL);
CREATE TABLE CommentTypes (RecId INTEGER PRIMARY KEY, Type NVARCHAR(50) NOT NULL);
CREATE TABLE Comments (RecId INTEGER PRIMARY KEY, SegmentId INTEGER NOT NULL REFERENCES ArticleSegments(RecId),
  TypeId INTEGER NOT NULL REFERENCES CommentTypes(RecId), PostedBy NVARCHAR(256) NOT NULL,
  PostedDate DATETIME NOT NULL, Content NTEXT NOT NULL);
CREATE TABLE Replies (RecId INTEGER PRIMARY KEY, CommentId INTEGER NOT NULL REFERENCES Comments(RecId),
  PostedBy NVARCHAR(256) NOT NULL, PostedDate DATETIME NOT NULL, Content NTEXT NOT NULL);
CREATE TABLE Blogs (RecId INTEGER PRIMARY KEY, Title NVARCHAR(200) NOT NULL, CreatedDate DATETIME NOT NULL);
CREATE TABLE BlogEntries (RecId INTEGER PRIMARY KEY, BlogId INTEGER NOT NULL REFERENCES Blogs(RecId),
  ArticleId INTEGER NOT NULL REFERENCES Articles(RecId));
CREATE TABLE FacebookUsers (UserId NVARCHAR(50) PRIMARY KEY, UserName NVARCHAR(256) NOT NULL,
  PermissionStatus NVARCHAR(256) NOT NULL);

INSERT INTO Categories (Title) VALUES ('News'), ('Science and Technology'), ('Culture'), ('Sports'), ('Opinion');
INSERT INTO CommentTypes (Type) VALUES ('N/A'), ('Agree'), ('Disagree'), ('Question'), ('Correction');
