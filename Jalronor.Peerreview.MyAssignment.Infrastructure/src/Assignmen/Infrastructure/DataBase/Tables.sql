-- The service's tables, in SQLite's SQL (run once, when the database file is made).

CREATE TABLE Invitations (
    Id               INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId           INTEGER NOT NULL,
    Title            TEXT,
    DueDate          TEXT,
    ManuscriptId     TEXT NOT NULL,
    InviteDate       TEXT,
    SubmissionType   TEXT,
    EditorName       TEXT,
    Journal          TEXT,
    Publishername    TEXT,
    Url              TEXT,
    PublisherLogo    TEXT,
    ArticleImage     TEXT,
    DueLabel         TEXT,
    ImpactFactor     NUMERIC,
    AcceptanceRate   TEXT,
    AccessType       TEXT,
    Issn             TEXT,
    Predatory        TEXT,
    ArticleType      TEXT,
    WebsiteLinkImage TEXT,
    MailImage        TEXT,
    IproofUrl        TEXT,
    AcceptedDate     TEXT,
    CompletedDate    TEXT,
    Submission       TEXT,
    declineDate      TEXT,
    Status           TEXT,
    IsManual         TEXT,
    IsStatus         TEXT,
    Acronym          TEXT,
    EditorNote       TEXT,
    PrintIssn        TEXT,
    OnlineIssn       TEXT,
    ReviewType       TEXT,
    NotificationSent INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE SuggestedColleagues (
    Id           INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId       INTEGER NOT NULL,
    UserEmail    TEXT,
    FirstName    TEXT,
    LastName     TEXT,
    Email        TEXT,
    MobileNumber TEXT,
    degree       TEXT,
    Institution  TEXT,
    Expertise    TEXT,
    Keywords     TEXT,
    Description  TEXT
);

CREATE TABLE CalendarUnavailableDates (
    Id               INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId           INTEGER NOT NULL,
    UserEmail        TEXT,
    UnavailableDates TEXT
);

CREATE TABLE CoReviewers (
    Id             INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId         INTEGER NOT NULL,
    CRUserId       INTEGER,
    Name           TEXT,
    Orcid          TEXT,
    Email          TEXT,
    Manuscript     TEXT,
    IsManual       INTEGER NOT NULL DEFAULT 0,
    DueDate        TEXT,
    InviteDate     TEXT,
    AcceptanceDate TEXT,
    CompletedDate  TEXT,
    DeclineDate    TEXT,
    Submission     TEXT,
    Status         TEXT
);

-- A user's co-reviewers, with the title, publisher and journal of the user's invitation of that manuscript.
CREATE VIEW CoReviewerList AS
SELECT c.Id, c.UserId, i.Title, i.Publishername, i.Journal, c.Manuscript AS ManuaScriptId, c.Name AS name, c.IsManual,
       c.DueDate, c.InviteDate, c.AcceptanceDate, c.CompletedDate, c.Submission, c.DeclineDate, c.Status
FROM CoReviewers c
LEFT JOIN Invitations i ON i.Id = (SELECT MAX(Id) FROM Invitations WHERE UserId = c.UserId AND ManuscriptId = c.Manuscript);

CREATE TABLE ManuscriptDetails (
    Id             INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId         INTEGER NOT NULL,
    ManuscriptId   TEXT,
    Title          TEXT,
    Journal        TEXT,
    DueDate        TEXT,
    DayLeft        INTEGER,
    Abstract       TEXT,
    Keyword        TEXT,
    EditorNote     TEXT,
    SpecialIssue   TEXT,
    url            TEXT,
    PublisherName  TEXT,
    InviteDate     TEXT,
    EditorName     TEXT,
    Type           TEXT,
    SubmissionType TEXT
);

CREATE TABLE ManuscriptAuthors (
    Id           INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId       INTEGER NOT NULL,
    ManuscriptId TEXT,
    Name         TEXT,
    Affiliation  TEXT
);

CREATE TABLE ManuscriptReviews (
    Id            INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId        INTEGER NOT NULL,
    ManuscriptId  TEXT,
    Invitation    TEXT,
    Deadline      TEXT,
    EstimatedTime TEXT
);

CREATE TABLE ManuscriptAttachments (
    Id           INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId       INTEGER NOT NULL,
    ManuscriptId TEXT,
    Name         TEXT,
    Size         TEXT,
    Icon         TEXT,
    Field        INTEGER,
    Path         TEXT
);

CREATE TABLE UploadedFiles (
    Id           INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId       INTEGER NOT NULL,
    ManuscriptId TEXT NOT NULL,
    FileNames    TEXT
);

CREATE TABLE ManuscriptFileNames (
    Id           INTEGER PRIMARY KEY AUTOINCREMENT,
    ManuscriptId TEXT NOT NULL,
    FileNames    TEXT
);

-- Each upload to the UCC API; Payload holds the UCC side's result once it fills it.
CREATE TABLE InputApiDetails (
    Id           INTEGER PRIMARY KEY AUTOINCREMENT,
    ReferenceNo  TEXT,
    ManuscriptId TEXT,
    UserId       INTEGER,
    Status       TEXT,
    Payload      TEXT,
    CreatedAt    TEXT NOT NULL DEFAULT (datetime('now', 'localtime'))
);
