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
