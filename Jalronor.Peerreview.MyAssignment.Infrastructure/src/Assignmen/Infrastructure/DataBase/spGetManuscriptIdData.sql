SELECT ManuscriptId
FROM Invitations
WHERE UserId = @UserId
GROUP BY ManuscriptId
ORDER BY MIN(Id);
