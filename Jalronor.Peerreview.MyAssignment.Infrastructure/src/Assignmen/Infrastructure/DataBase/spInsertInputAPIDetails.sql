INSERT INTO InputApiDetails (ReferenceNo, ManuscriptId, UserId, Status) VALUES (@ReferenceNo, @ManuscriptId, @UserId, @Status);
