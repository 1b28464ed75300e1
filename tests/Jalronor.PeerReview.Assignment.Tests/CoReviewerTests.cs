/*
 * Integration tests of the co-reviewer and manuscript endpoints, run over HTTP against the
 * in-process app from ApiFactory. Each test keeps its data apart from rows left by earlier runs in
 * the shared database, either by a fresh user id or by a random tag in names. Data is seeded
 * through the same API the tests check, then read back and compared field by field.
 */
using System.Net.Http.Json;
using Jalronor.PeerReview.Assignment.Domain.Model;

namespace Jalronor.PeerReview.Assignment.Tests
{
    public class CoReviewerTests : IClassFixture<ApiFactory>
    {
        private readonly HttpClient client;

        public CoReviewerTests(ApiFactory factory)
        {
            client = factory.Client();
        }

        [Fact]
        public async Task GetCoReviewerListsSuggestedColleaguesWithTheirAvailability()
        {
            // The random number serves as a first name. All colleagues here are filed under user
            // 1, so the list is filtered by this tag to skip other runs' rows.
            string tag = ApiFactory.NewUserId().ToString();
            // Free is inserted before Busy, which is why the last assert expects Busy to have the
            // larger crUserId.
            foreach (var last in new[] { "Free", "Busy" })
            {
                var suggested = await client.PostAsJsonAsync("api/Invitation/InsertSuggestCollegue", new suggestcollegue
                { UserId = 1, FirstName = tag, LastName = last, Email = $"{last}{tag}@example.org", Institution = "Uni " + last, Keywords = "graphs,proofs" });
                Assert.True(await suggested.Content.ReadFromJsonAsync<bool>());
            }
            // Today's date among Busy's unavailable dates is what should make Busy unavailable
            // now, while Free, with no dates, stays available. This response is not checked.
            await client.PostAsJsonAsync("api/Invitation/InsertCalenderUnvailableDates", new calender
            { userId = 1, EmailId = $"Busy{tag}@example.org", UnavailableDates = $"2020-01-01,{DateTime.Today:yyyy-MM-dd}" });

            var colleagues = (await client.GetFromJsonAsync<List<CoReviewerDTO>>("api/CoReviewer/GetCoReviewer")).Where(c => c.name.StartsWith(tag)).ToList();
            Assert.Equal(new[] { tag + " Free", tag + " Busy" }, colleagues.Select(c => c.name));
            Assert.Equal(new[] { true, false }, colleagues.Select(c => c.Availability));
            Assert.Equal("Uni Free", colleagues[0].Affiliation);
            Assert.Equal("graphs,proofs", colleagues[0].Keywords);
            Assert.True(colleagues[1].crUserId > colleagues[0].crUserId);
        }

        [Fact]
        public async Task AddedCoReviewersComeBackWithTheirInvitationAndByManuscript()
        {
            int userId = ApiFactory.NewUserId();
            // Two invitations give the co-reviewers something to join to. The asserted "Title M1"
            // and "Journal M2" come from the names ApiFactory.Invitation derives from each id.
            await ApiFactory.Insert(client, userId, ApiFactory.Invitation(userId, "M1"), ApiFactory.Invitation(userId, "M2"));
            var added = await client.PostAsJsonAsync("api/CoReviewer/AddCoReviewer", new[]
            {
                new CoReviewerDTO { UserId = userId, name = "Grace", Email = "grace@example.org", Manuscript = "M1", Status = "Invited", InviteDate = "2026-12-01" },
                new CoReviewerDTO { UserId = userId, name = "Alan", Email = "alan@example.org", Manuscript = "M2", Status = "Accepted", IsManual = true },
            });
            Assert.True(await added.Content.ReadFromJsonAsync<bool>());

            var all = await client.GetFromJsonAsync<List<dtoCoreviewerList>>($"api/CoReviewer/ReviewerList?UserId={userId}");
            // The list is expected in the order posted, each row carrying the Title or Journal of
            // its manuscript's invitation.
            Assert.Equal(new[] { "Grace", "Alan" }, all.Select(c => c.name));
            Assert.Equal("Title M1", all[0].Title);
            Assert.Equal("Journal M2", all[1].Journal);
            Assert.True(all[1].IsManual);

            // Filtering by M2 should leave only Alan, whose manuscript id comes back in the
            // ManuaScriptId field.
            var second = await client.GetFromJsonAsync<List<dtoCoreviewerList>>($"api/CoReviewer/ReviewerListByManuscriptId?UserId={userId}&ManuscriptId=M2");
            var only = Assert.Single(second);
            Assert.Equal("Alan", only.name);
            Assert.Equal("M2", only.ManuaScriptId);
        }

        [Fact]
        public async Task HistoryReportSummarisesTheInvitations()
        {
            int userId = ApiFactory.NewUserId();
            // Make fills only the dates a status needs and names the publisher "P" plus the id, so
            // each part of the report can be traced to one invitation.
            InvitationDto Make(string id, string status, string invite, string accepted = null, string due = null, string completed = null, string declined = null) =>
                new InvitationDto { UserId = userId, ManuscriptId = id, Status = status, InviteDate = invite, AcceptedDate = accepted, DueDate = due, CompletedDate = completed, declineDate = declined, Publishername = "P" + id };
            await ApiFactory.Insert(client, userId,
                Make("Open", "Invitation", "2026-12-01"),
                Make("Busy", "InReview", "2026-12-01", "2026-12-03", "2027-01-01"),
                Make("Late", "Completed", "2026-11-01", "2026-11-02", "2026-11-20", "2026-11-25"),
                Make("OnTime", "Completed", "2026-10-01", "2026-10-05", "2026-10-30", "2026-10-20"),
                Make("No", "Declined", "2026-12-01", declined: "2026-12-02"));
            await client.PostAsJsonAsync("api/CoReviewer/AddCoReviewer", new[] { new CoReviewerDTO { UserId = userId, name = "Grace", Manuscript = "Busy", Status = "Accepted", InviteDate = "2026-12-04", AcceptanceDate = "2026-12-05" } });

            var report = await client.GetFromJsonAsync<ReviewerDashboardDto>($"api/CoReviewer/HistoryReport?userId={userId}");
            var s = report.Summary;
            // Expected from the five invitations: one InReview (Busy), one Invitation (Open), five
            // in all, three with an accepted date (Busy, Late, OnTime), one Declined, two
            // Completed, and one finished by its due date (OnTime, done 2026-10-20, due
            // 2026-10-30).
            Assert.Equal((1, 1, 5, 3, 1, 2, 1), (s.ReviewInProgress, s.OutstandingInvitations, s.TotalInvitation, s.AgreedToReview, s.DeclineToReview, s.TotalCompletedreview, s.SubmittedOnTime));
            // Acceptance took 2, 1 and 4 days for Busy, Late and OnTime, and the decline took 1.
            // Completion took 23 days for Late (11-02 to 11-25) and 15 for OnTime (10-05 to
            // 10-20), averaging 19. Late finished 5 days after its 11-20 due date.
            Assert.Equal((2, 19, 5), (s.DaysToRespondInvitation, s.DaystoCompleteReview, s.DaysLate));
            // The latest accepted date is Busy's 2026-12-03 and the latest completion is Late's
            // 2026-11-25. StartsWith lets a time part follow the date.
            Assert.StartsWith("2026-12-03", s.Datelastagreed);
            Assert.StartsWith("2026-11-25", s.LastReviewSubmitted);

            // Only the two completed reviews are listed, with OnTime counting 0 days late.
            Assert.Equal(new[] { ("Late", 5), ("OnTime", 0) }, report.Reviewers.Select(r => (r.ManuscriptId, r.DayLate)));
            Assert.Equal("PNo", Assert.Single(report.Declines).Publishername);
            var coReview = Assert.Single(report.CoReviews);
            // The publisher comes from Grace's manuscript Busy, and StatusDate is her
            // AcceptanceDate, not her InviteDate of 2026-12-04.
            Assert.Equal(("PBusy", "Grace", "Accepted", "2026-12-05"), (coReview.Publishername, coReview.Name, coReview.Status, coReview.StatusDate));
        }

        [Fact]
        public async Task PostedManuscriptComesBackWhole()
        {
            int userId = ApiFactory.NewUserId();
            // The post carries the whole manuscript, with nested authors, review dates and
            // attachments, in the DTO types that IDemoRepo's Add methods take.
            var posted = await client.PostAsJsonAsync("api/DummyAPI/DummyAPI", new DummyAPIDto
            {
                UserId = userId, ManuscriptId = "MS-9", Title = "On graphs", Journal = "J", DueDate = "2027-01-10", DayLeft = 23, Keyword = "graphs,proofs",
                Abstract = "Abstract", EditorName = "Ed", Type = "Research", SubmissionType = "New", Url = "http://journal.example/ms9", PublisherName = "Pub", InviteDate = "2026-12-01",
                Author = new List<DtoAuthors> { new DtoAuthors { Name = "Ann", Affiliation = "Uni A" }, new DtoAuthors { Name = "Bob", Affiliation = "Uni B" } },
                dtoReviewScript = new List<DToManualscriptReviewDeatils> { new DToManualscriptReviewDeatils { Invitation = "2026-12-01", Deadline = "2027-01-10", EstimatedTime = "2026-12-20" } },
                dtoScriptAssignment = new List<DToManualscriptAttachmentDeatils>
                {
                    new DToManualscriptAttachmentDeatils { Name = "paper.pdf", Size = "2 MB", Icon = "pdf", path = "files/paper.pdf" },
                    new DToManualscriptAttachmentDeatils { Name = "data.csv", Size = "1 KB", Icon = "csv", path = "files/data.csv" },
                },
            });
            Assert.True(await posted.Content.ReadFromJsonAsync<bool>());

            var manuscript = await client.GetFromJsonAsync<ManuscriptDto>($"api/DummyAPI/GetManualScriptData?MaunalScripId=MS-9&UserId={userId}");
            Assert.Equal(("On graphs", "J", 23, "Ed", "Research", "Pub"), (manuscript.Title, manuscript.Journal, manuscript.DaysLeft, manuscript.Editor, manuscript.Type, manuscript.PublisherName));
            // The comma-separated Keyword comes back split into Keywords, and the posted DayLeft
            // returns unchanged as DaysLeft.
            Assert.Equal(new[] { "graphs", "proofs" }, manuscript.Keywords);
            Assert.Equal(new[] { ("Ann", "Uni A"), ("Bob", "Uni B") }, manuscript.Authors.Select(a => (a.Name, a.Affiliation)));
            // Attachments are expected in posted order, with the posted path read back through the
            // Path property.
            Assert.Equal(new[] { ("paper.pdf", "files/paper.pdf"), ("data.csv", "files/data.csv") }, manuscript.Attachments.Select(a => (a.Name, a.Path)));
            Assert.StartsWith("2027-01-10", Assert.Single(manuscript.Review).Deadline);
        }

        [Fact]
        public async Task ManuscriptThatFailsToPostLeavesNoAuthorsBehind()
        {
            int userId = ApiFactory.NewUserId();
            // "next week" is not a date, so this post is expected to fail. Reusing MS-9 does no
            // harm because the user id is new.
            var posted = await client.PostAsJsonAsync("api/DummyAPI/DummyAPI", new DummyAPIDto
            {
                UserId = userId, ManuscriptId = "MS-9", Title = "On graphs", DueDate = "next week",
                Author = new List<DtoAuthors> { new DtoAuthors { Name = "Ann", Affiliation = "Uni A" } },
                dtoReviewScript = new List<DToManualscriptReviewDeatils>(), dtoScriptAssignment = new List<DToManualscriptAttachmentDeatils>(),
            });
            Assert.False(posted.IsSuccessStatusCode);

            var manuscript = await client.GetFromJsonAsync<ManuscriptDto>($"api/DummyAPI/GetManualScriptData?MaunalScripId=MS-9&UserId={userId}");
            // The test expects the failed post to leave no author rows, so any authors it wrote
            // must be rolled back along with the rest.
            Assert.Empty(manuscript.Authors);
        }
    }
}
