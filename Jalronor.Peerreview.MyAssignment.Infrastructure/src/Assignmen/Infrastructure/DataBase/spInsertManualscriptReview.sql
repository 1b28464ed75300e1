INSERT INTO ManuscriptReviews (Invitation, Deadline, ManuscriptId, UserId, EstimatedTime) VALUES (@Invitation, @Deadline, @ManuasccriptId, @UserId, @EstimatedTime);
