-- The user's unavailable dates for that email replace the earlier ones.
DELETE FROM CalendarUnavailableDates WHERE UserId = @UserId AND UserEmail = @EmailId;
INSERT INTO CalendarUnavailableDates (UserId, UserEmail, UnavailableDates) VALUES (@UserId, @EmailId, @UnavailableDates);
