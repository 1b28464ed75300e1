-- The repository hands the manuscript id in as @Status.
SELECT * FROM CoReviewerList WHERE UserId = @UserId AND ManuaScriptId = @Status ORDER BY Id;
