-- The user's invitations, not completed or declined, due today or later, soonest first.
SELECT Title, DueDate, ManuscriptId, Journal, Publishername, Status
FROM Invitations
WHERE UserId = @UserId
  AND COALESCE(Status, '') NOT IN ('Completed', 'Declined')
  AND date(DueDate) >= date('now', 'localtime')
ORDER BY DueDate, Id;
