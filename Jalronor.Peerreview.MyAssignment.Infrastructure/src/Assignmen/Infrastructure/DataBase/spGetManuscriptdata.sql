-- Four result sets: attachments, review details, authors, details.
SELECT Name, Size, Icon, Path FROM ManuscriptAttachments WHERE ManuscriptId = @ManuscriptId AND UserId = @UserId ORDER BY Id;
SELECT Invitation, Deadline, EstimatedTime FROM ManuscriptReviews WHERE ManuscriptId = @ManuscriptId AND UserId = @UserId ORDER BY Id;
SELECT Name, Affiliation FROM ManuscriptAuthors WHERE ManuscriptId = @ManuscriptId AND UserId = @UserId ORDER BY Id;
SELECT * FROM ManuscriptDetails WHERE ManuscriptId = @ManuscriptId AND UserId = @UserId ORDER BY Id DESC LIMIT 1;
