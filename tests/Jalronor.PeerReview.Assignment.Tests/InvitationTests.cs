/*
 * Integration tests drive the invitation HTTP API through clients made by a shared ApiFactory
 * fixture. Each data test takes a fresh id from ApiFactory.NewUserId, seeds rows with
 * ApiFactory.Insert, then reads them back through query endpoints filtered by that id, so each
 * test's rows are kept under their own user. The checks cover the API-key gate, input validation,
 * filtering by user and status, sorting, status counts, calendar replacement, deadline and
 * notification order, and deletion results.
 */
using System.Net;
using System.Net.Http.Json;
using Jalronor.PeerReview.Assignment.Domain.Model;

namespace Jalronor.PeerReview.Assignment.Tests
{
    public class InvitationTests : IClassFixture<ApiFactory>
    {
        private readonly ApiFactory factory;
        private readonly HttpClient client;

        public InvitationTests(ApiFactory factory)
        {
            this.factory = factory;
            // Every keyed call in the tests goes through this client; a test that needs a client
            // with no key makes its own.
            client = factory.Client();
        }

        [Fact]
        public async Task ApiKeyIsRequiredButSwaggerStaysOpen()
        {
            // The first check shows that CreateClient's client is refused with 401, while the
            // swagger document still answers 200 without a key.
            var anonymous = factory.CreateClient();
            Assert.Equal(HttpStatusCode.Unauthorized, (await anonymous.GetAsync("api/Invitation/GetInvitations?status=Invitation&UserId=1")).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await anonymous.GetAsync("swagger/v1/swagger.json")).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("api/Invitation/GetInvitations?status=Invitation&UserId=1")).StatusCode);
        }

        /// <summary>
        /// Every row expects a 400 with an exact plain-text message. The third row has a valid
        /// first item and a bad second one, so the check must cover every item and not just the
        /// first.
        /// </summary>
        [Theory]
        [InlineData("[]", 7, "No invitation data provided.")]
        [InlineData("[{\"manuscriptId\":\"M1\"}]", 0, "Invalid userId.")]
        [InlineData("[{\"manuscriptId\":\"M1\"},{\"title\":\"no id\"}]", 7, "Each InvitationDto must have a valid ManuscriptId.")]
        public async Task InsertInvitationRefusesBadInput(string body, int userId, string message)
        {
            // Posting the raw string sends items that lack a manuscriptId to the endpoint exactly
            // as written.
            var response = await client.PostAsync($"api/Invitation/InsertInvitation?userId={userId}", new StringContent(body, System.Text.Encoding.UTF8, "application/json"));
            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
            Assert.Equal(message, await response.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task InsertedInvitationsComeBackForTheirUserAndStatus()
        {
            int userId = ApiFactory.NewUserId();
            await ApiFactory.Insert(client, userId, ApiFactory.Invitation(userId, "A-" + userId), ApiFactory.Invitation(userId, "B-" + userId));
            // This row has the InReview status, so the Invitation-status query below must leave it
            // out.
            await ApiFactory.Insert(client, userId, ApiFactory.Invitation(userId, "C-" + userId, "InReview"));

            var mine = await client.GetFromJsonAsync<List<InvitationDto>>($"api/Invitation/GetInvitations?status=Invitation&UserId={userId}");
            // A comes before B, which matches their insertion order.
            Assert.Equal(new[] { "A-" + userId, "B-" + userId }, mine.Select(i => i.ManuscriptId));
            Assert.Equal("Title A-" + userId, mine[0].Title);
            Assert.Equal("Journal B-" + userId, mine[1].Journal);
            // DueDate comes back as a string, so StartsWith accepts any time part after the date.
            Assert.StartsWith("2030-01-10", mine[0].DueDate);

            // This queries the neighbouring user id, so none of this test's ids, which end in the
            // user id, may appear.
            var other = await client.GetFromJsonAsync<List<InvitationDto>>($"api/Invitation/GetInvitations?status=Invitation&UserId={userId + 1}");
            Assert.DoesNotContain(other, i => i.ManuscriptId.EndsWith("-" + userId));
        }

        [Fact]
        public async Task SortDataByDueDateDescIsTheReverseOfAsc()
        {
            int userId = ApiFactory.NewUserId();
            // The rows are inserted out of due-date order so that neither insertion order nor id
            // order happens to give the expected result.
            await ApiFactory.Insert(client, userId, ApiFactory.Invitation(userId, "M2", dueDate: "2030-02-01"),
                ApiFactory.Invitation(userId, "M1", dueDate: "2030-03-01"), ApiFactory.Invitation(userId, "M3", dueDate: "2030-01-01"));

            var asc = await client.GetFromJsonAsync<List<InvitationDto>>($"api/Invitation/SortData?column=DueDate&order=asc&status=Invitation&UserId={userId}");
            var desc = await client.GetFromJsonAsync<List<InvitationDto>>($"api/Invitation/SortData?column=DueDate&order=desc&status=Invitation&UserId={userId}");
            // Ascending order puts the earliest due date first.
            Assert.Equal(new[] { "M3", "M2", "M1" }, asc.Select(i => i.ManuscriptId));
            Assert.Equal(asc.Select(i => i.ManuscriptId).Reverse(), desc.Select(i => i.ManuscriptId));
        }

        [Fact]
        public async Task GetNumberOfStatusCountsEachStatus()
        {
            int userId = ApiFactory.NewUserId();
            await ApiFactory.Insert(client, userId, ApiFactory.Invitation(userId, "M1"), ApiFactory.Invitation(userId, "M2"), ApiFactory.Invitation(userId, "M3", "InReview"));

            var counts = await client.GetFromJsonAsync<Dictionary<string, int>>($"api/Invitation/GetNumberOfStatus?UserId={userId}");
            // The two default-status rows and the one InReview row give counts of 2 and 1.
            // Dictionary equality also rules out any extra status keys.
            Assert.Equal(new Dictionary<string, int> { ["Invitation"] = 2, ["InReview"] = 1 }, counts);
        }

        [Fact]
        public async Task CalenderDataIsReplacedForTheSameUserAndEmail()
        {
            int userId = ApiFactory.NewUserId();
            string url = $"api/Invitation/GetCalenderData?UserId={userId}&EmailId=me@example.org";
            // Before anything is stored for this user and email, the endpoint answers 204 and not
            // an empty object.
            Assert.Equal(HttpStatusCode.NoContent, (await client.GetAsync(url)).StatusCode);

            await client.PostAsJsonAsync("api/Invitation/InsertCalenderUnvailableDates", new calender { userId = userId, EmailId = "me@example.org", UnavailableDates = "2030-01-01" });
            // The second post uses the same user and email; the checks below expect only its
            // dates, so the earlier value is replaced rather than appended.
            var insert = await client.PostAsJsonAsync("api/Invitation/InsertCalenderUnvailableDates", new calender { userId = userId, EmailId = "me@example.org", UnavailableDates = "2030-02-01,2030-02-02" });
            Assert.True(await insert.Content.ReadFromJsonAsync<bool>());

            var stored = await client.GetFromJsonAsync<calender>(url);
            Assert.Equal(userId, stored.userId);
            Assert.Equal("me@example.org", stored.EmailId);
            Assert.Equal("2030-02-01,2030-02-02", stored.UnavailableDates);
        }

        [Fact]
        public async Task UpcomingDeadlinesLeaveOutPastCompletedAndDeclined()
        {
            int userId = ApiFactory.NewUserId();
            // Today's date, in the same format, puts one row exactly on the boundary of what
            // counts as upcoming.
            string today = DateTime.Today.ToString("yyyy-MM-dd");
            await ApiFactory.Insert(client, userId, ApiFactory.Invitation(userId, "Later", dueDate: "2030-05-01"), ApiFactory.Invitation(userId, "Past", dueDate: "2020-01-01"),
                ApiFactory.Invitation(userId, "Today", "InReview", today), ApiFactory.Invitation(userId, "Done", "Completed", "2030-01-01"),
                ApiFactory.Invitation(userId, "No", "Declined", "2030-01-01"));

            var deadlines = await client.GetFromJsonAsync<List<InvitationDto>>($"api/Invitation/UpcomingDeadlines?UserId={userId}");
            // Only Today and Later remain. The past row drops out, and so do the Completed and
            // Declined rows despite their future dates. A due date of today still counts, and the
            // order is earliest due first.
            Assert.Equal(new[] { "Today", "Later" }, deadlines.Select(i => i.ManuscriptId));
            Assert.Equal("InReview", deadlines[0].Status);
        }

        [Fact]
        public async Task NotificationsComeNewestInviteFirst()
        {
            int userId = ApiFactory.NewUserId();
            var older = ApiFactory.Invitation(userId, "Old");
            var newer = ApiFactory.Invitation(userId, "New");
            // Only this row gets an explicit invite date. Because it must come first, that date
            // has to be later than the one ApiFactory.Invitation gives the older row.
            newer.InviteDate = "2026-12-10";
            await ApiFactory.Insert(client, userId, older, newer);

            var notifications = await client.GetFromJsonAsync<List<NotificationResponseDto>>($"api/Invitation/GetNotification?UserId={userId}");
            Assert.Equal(new[] { "New", "Old" }, notifications.Select(n => n.ManuscriptId));
            // NotificationSent is a string, and a freshly inserted row reads "0".
            Assert.Equal("0", notifications[0].NotificationSent);
        }

        [Fact]
        public async Task DeletedManuscriptLeavesTheManuscriptIdList()
        {
            int userId = ApiFactory.NewUserId();
            // Drop is stored twice with different statuses, yet the list shows it once, so the
            // list is distinct and keeps first-seen order.
            await ApiFactory.Insert(client, userId, ApiFactory.Invitation(userId, "Keep"), ApiFactory.Invitation(userId, "Drop"), ApiFactory.Invitation(userId, "Drop", "InReview"));
            string list = $"api/Invitation/GetManuscriptIdList?UserId={userId}";
            Assert.Equal(new[] { "Keep", "Drop" }, await client.GetFromJsonAsync<List<string>>(list));

            // The delete removes every Drop row, whatever its status, which leaves only Keep.
            Assert.Equal(HttpStatusCode.OK, (await client.DeleteAsync($"api/Invitation/DeleteManuscriptIdData?manuscript=Drop&userId={userId}")).StatusCode);
            Assert.Equal(new[] { "Keep" }, await client.GetFromJsonAsync<List<string>>(list));
        }

        [Fact]
        public async Task DeleteManuscriptIdDataAnswers404WhenNothingIsDeletedAnd400ForNoManuscript()
        {
            int userId = ApiFactory.NewUserId();
            await ApiFactory.Insert(client, userId, ApiFactory.Invitation(userId, "Mine"));
            // Under the wrong user no row matches, so the call gets a 404; an empty manuscript
            // value gets a 400 instead.
            Assert.Equal(HttpStatusCode.NotFound, (await client.DeleteAsync($"api/Invitation/DeleteManuscriptIdData?manuscript=Mine&userId={userId + 1}")).StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, (await client.DeleteAsync($"api/Invitation/DeleteManuscriptIdData?manuscript=&userId={userId}")).StatusCode);
        }
    }
}
