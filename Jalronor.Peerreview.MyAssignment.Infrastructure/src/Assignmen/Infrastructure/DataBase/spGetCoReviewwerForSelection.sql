-- The suggested colleagues a reviewer can pick; one is unavailable when its email's calendar data holds today.
SELECT s.Id AS CRUserId,
       trim(COALESCE(s.FirstName, '') || ' ' || COALESCE(s.LastName, '')) AS Name,
       s.Keywords AS KeyWords,
       s.Institution AS Affiliation,
       NULL AS Rating,
       NOT EXISTS (SELECT 1 FROM CalendarUnavailableDates c
                   WHERE c.UserEmail = s.Email AND instr(c.UnavailableDates, date('now', 'localtime')) > 0) AS Availability
FROM SuggestedColleagues s
ORDER BY s.Id;
