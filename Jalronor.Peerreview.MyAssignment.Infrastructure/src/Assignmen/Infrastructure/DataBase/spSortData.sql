-- The user's invitations in that status, ordered by the named column; column and order pick among fixed choices.
SELECT *
FROM (
    SELECT i.*,
           CASE lower(@Column)
               WHEN 'title' THEN Title
               WHEN 'duedate' THEN DueDate
               WHEN 'invitedate' THEN InviteDate
               WHEN 'journal' THEN Journal
               WHEN 'manuscriptid' THEN ManuscriptId
               WHEN 'editorname' THEN EditorName
               WHEN 'publishername' THEN Publishername
               WHEN 'submissiontype' THEN SubmissionType
               WHEN 'impactfactor' THEN ImpactFactor
           END AS SortKey
    FROM Invitations i
    WHERE Status = @Status AND UserId = @UserId
)
ORDER BY CASE WHEN lower(@Order) = 'desc' THEN NULL ELSE SortKey END ASC,
         CASE WHEN lower(@Order) = 'desc' THEN SortKey END DESC,
         Id;
