INSERT INTO ManuscriptAuthors (Name, UserId, ManuscriptId, Affiliation) VALUES (@Name, @UserId, @ManuasccriptId, @Affiliation);
