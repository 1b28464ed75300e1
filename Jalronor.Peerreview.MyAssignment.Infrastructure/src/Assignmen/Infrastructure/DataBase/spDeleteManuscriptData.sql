DELETE FROM Invitations WHERE ManuscriptId = @ManuscriptId AND UserId = @userId;
