-- 1. Summary of the user's invitations; nothing stores reminders, ratings or recommendations yet, so they are NULL.
SELECT MAX(AcceptedDate) AS Datelastagreed,
       SUM(Status = 'InReview') AS ReviewInProgress,
       SUM(Status = 'Invitation') AS OutstandingInvitations,
       COUNT(*) AS TotalInvitation,
       SUM(AcceptedDate IS NOT NULL) AS AgreedToReview,
       SUM(Status = 'Declined') AS DeclineToReview,
       SUM(Status = 'Completed') AS TotalCompletedreview,
       SUM(Status = 'Completed' AND date(CompletedDate) <= date(DueDate)) AS SubmittedOnTime,
       MAX(CASE WHEN Status = 'Completed' THEN CompletedDate END) AS LastReviewSubmitted,
       CAST(round(AVG(julianday(date(COALESCE(AcceptedDate, declineDate))) - julianday(date(InviteDate)))) AS INTEGER) AS DaysToRespondInvitation,
       CAST(round(AVG(CASE WHEN Status = 'Completed' THEN julianday(date(CompletedDate)) - julianday(date(AcceptedDate)) END)) AS INTEGER) AS DaystoCompleteReview,
       CAST(round(AVG(CASE WHEN Status = 'Completed' AND date(CompletedDate) > date(DueDate)
                           THEN julianday(date(CompletedDate)) - julianday(date(DueDate)) END)) AS INTEGER) AS DaysLate,
       NULL AS NoofReminders, NULL AS ManuscriptRating,
       NULL AS Accept, NULL AS MajorRevision, NULL AS MinorRevision, NULL AS Reject, NULL AS Revision
FROM Invitations
WHERE UserId = @UserId;

-- 2. Completed reviews.
SELECT Publishername, ManuscriptId, InviteDate, AcceptedDate, CompletedDate,
       CAST(MAX(0, julianday(date(CompletedDate)) - julianday(date(DueDate))) AS INTEGER) AS DayLate,
       NULL AS NoofReminder, NULL AS Recommendation, NULL AS ManuscriptRating
FROM Invitations
WHERE UserId = @UserId AND Status = 'Completed'
ORDER BY CompletedDate DESC, Id;

-- 3. Declined invitations.
SELECT Publishername, ManuscriptId, InviteDate, declineDate AS DeclineDate
FROM Invitations
WHERE UserId = @UserId AND Status = 'Declined'
ORDER BY Id;

-- 4. The user's co-reviewers, with their status and the date of it.
SELECT Publishername, ManuaScriptId, name AS Name, Status,
       COALESCE(CompletedDate, DeclineDate, AcceptanceDate, InviteDate) AS StatusDate
FROM CoReviewerList
WHERE UserId = @UserId
ORDER BY Id;
