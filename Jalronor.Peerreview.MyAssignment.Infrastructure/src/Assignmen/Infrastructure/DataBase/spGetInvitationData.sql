-- The user's invitations in that status; UserId 0 with status 'Invitation' gives every user's.
SELECT *
FROM Invitations
WHERE Status = @status
  AND (UserId = @UserId OR (@UserId = 0 AND @status = 'Invitation'))
ORDER BY Id;
