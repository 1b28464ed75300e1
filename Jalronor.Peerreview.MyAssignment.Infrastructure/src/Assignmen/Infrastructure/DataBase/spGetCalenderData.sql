SELECT UserId, UserEmail, UnavailableDates
FROM CalendarUnavailableDates
WHERE UserId = @UserId AND UserEmail = @EmailId;
