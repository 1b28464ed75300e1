SELECT Status AS status, COUNT(*) AS Count
FROM Invitations
WHERE UserId = @UserId
GROUP BY Status;
