-- The user's invitation of that manuscript, its day counts, uploaded file names and the UCC side's payload ('{}' when none).
SELECT i.InviteDate, i.DueDate,
       CAST(julianday(date(i.DueDate)) - julianday(date('now', 'localtime')) AS INTEGER) AS DueDateDiff,
       i.EditorName, i.ReviewType,
       CAST(julianday(date(i.DueDate)) - julianday(date(i.InviteDate)) AS INTEGER) AS EstimatedDurationDays,
       i.CompletedDate,
       CAST(julianday(COALESCE(date(i.CompletedDate), date('now', 'localtime'))) - julianday(date(i.AcceptedDate)) AS INTEGER) AS TimeInReview,
       i.AcceptedDate,
       (SELECT FileNames FROM UploadedFiles WHERE UserId = @UserId AND ManuscriptId = @ManuscriptId ORDER BY Id DESC LIMIT 1) AS UploadedFileNames,
       COALESCE((SELECT Payload FROM InputApiDetails WHERE UserId = @UserId AND ManuscriptId = @ManuscriptId ORDER BY Id DESC LIMIT 1), '{}') AS Payload
FROM Invitations i
WHERE i.UserId = @UserId AND i.ManuscriptId = @ManuscriptId
ORDER BY i.Id DESC
LIMIT 1;
