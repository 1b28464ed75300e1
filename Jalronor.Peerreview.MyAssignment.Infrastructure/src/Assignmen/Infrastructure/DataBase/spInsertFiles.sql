-- Stores the uploaded file names in place of earlier ones; Result is 0 when the user has no invitation of that manuscript.
DELETE FROM UploadedFiles
WHERE UserId = @UserId AND ManuscriptId = @ManuscriptId
  AND EXISTS (SELECT 1 FROM Invitations WHERE UserId = @UserId AND ManuscriptId = @ManuscriptId);
INSERT INTO UploadedFiles (UserId, ManuscriptId, FileNames)
SELECT @UserId, @ManuscriptId, @filesName
WHERE EXISTS (SELECT 1 FROM Invitations WHERE UserId = @UserId AND ManuscriptId = @ManuscriptId);
SELECT changes() AS Result;
