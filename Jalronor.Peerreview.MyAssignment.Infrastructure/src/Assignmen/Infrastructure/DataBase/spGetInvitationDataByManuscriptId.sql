SELECT *
FROM Invitations
WHERE Status = @status AND UserId = @UserId AND ManuscriptId = @ManuscriptId
ORDER BY Id;
