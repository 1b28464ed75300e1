INSERT INTO ManuscriptAttachments (Icon, ManuscriptId, UserId, Size, Name, Field, Path) VALUES (@Icon, @ManualscriptId, @UserId, @Size, @Name, @Field, @Path);
