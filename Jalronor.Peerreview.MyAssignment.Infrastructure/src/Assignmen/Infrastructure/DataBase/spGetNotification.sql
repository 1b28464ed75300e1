SELECT Title, DueDate, ManuscriptId, InviteDate, Journal, CompletedDate, AcceptedDate, Status, NotificationSent
FROM Invitations
WHERE UserId = @UserId
ORDER BY InviteDate DESC, Id DESC;
