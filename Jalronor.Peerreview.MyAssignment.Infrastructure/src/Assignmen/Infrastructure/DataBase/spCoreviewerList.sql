SELECT * FROM CoReviewerList WHERE UserId = @UserId ORDER BY Id;
