INSERT INTO CoReviewers (Name, Orcid, UserId, CRUserId, Email, Manuscript, IsManual, DueDate, InviteDate, AcceptanceDate, CompletedDate, DeclineDate, Submission, Status)
VALUES (@Name, @Orcid, @UserId, @CRUserId, @Email, @Manuscript, @Ismanual, @DueDate, @InviteDate, @AcceptanceDate, @CompletedDate, @DeclineDate, @Submission, @Status);
