INSERT INTO SuggestedColleagues (UserId, UserEmail, FirstName, LastName, Email, MobileNumber, degree, Institution, Expertise, Keywords, Description)
VALUES (@UserId, @UserEmail, @FirstName, @LastName, @Email, @MobileNumber, @degree, @Institution, @Expertise, @Keywords, @Description);
