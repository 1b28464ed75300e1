INSERT INTO Invitations (
    Title, UserId, DueDate, ManuscriptId, InviteDate, SubmissionType, EditorName, Journal, Publishername, Url,
    PublisherLogo, ArticleImage, DueLabel, ImpactFactor, AcceptanceRate, AccessType, Issn, Predatory, ArticleType,
    WebsiteLinkImage, MailImage, IproofUrl, AcceptedDate, CompletedDate, Submission, declineDate, Status, Acronym,
    EditorNote, PrintIssn, OnlineIssn, ReviewType)
VALUES (
    @Title, @UserId, @DueDate, @ManuscriptId, @InviteDate, @SubmissionType, @EditorName, @Journal, @Publishername, @Url,
    @PublisherLogo, @ArticleImage, @DueLabel, @ImpactFactor, @AcceptanceRate, @AccessType, @Issn, @Predatory, @ArticleType,
    @WebsiteLinkImage, @MailImage, @IproofUrl, @AcceptedDate, @CompletedDate, @Submission, @declineDate, @Status, @Acronym,
    @EditorNote, @PrintIssn, @OnlineIssn, @ReviewType);
