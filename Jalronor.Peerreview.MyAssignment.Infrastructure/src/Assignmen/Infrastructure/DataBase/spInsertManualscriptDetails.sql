INSERT INTO ManuscriptDetails (Title, Journal, DueDate, DayLeft, Abstract, Keyword, EditorNote, UserId, SpecialIssue, url, PublisherName, InviteDate, ManuscriptId, EditorName, Type, SubmissionType)
VALUES (@Title, @Journal, @DueDate, @DayLeft, @Abstract, @Keyword, @EditorNote, @UserId, @SpecialIssue, @url, @PublisherName, @InviteDate, @ManuscriptId, @EditorName, @Type, @SubmissionType);
