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
            client = factory.Client();
        }

        [Fact]
        public async Task ApiKeyIsRequiredButSwaggerStaysOpen()
        {
            var anonymous = factory.CreateClient();
            Assert.Equal(HttpStatusCode.Unauthorized, (await anonymous.GetAsync("api/Invitation/GetInvitations?status=Invitation&UserId=1")).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await anonymous.GetAsync("swagger/v1/swagger.json")).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("api/Invitation/GetInvitations?status=Invitation&UserId=1")).StatusCode);
        }

        [Theory]
        [InlineData("[]", 7, "No invitation data provided.")]
        [InlineData("[{\"manuscriptId\":\"M1\"}]", 0, "Invalid userId.")]
        [InlineData("[{\"manuscriptId\":\"M1\"},{\"title\":\"no id\"}]", 7, "Each InvitationDto must have a valid ManuscriptId.")]
        public async Task InsertInvitationRefusesBadInput(string body, int userId, string message)
        {
            var response = await client.PostAsync($"api/Invitation/InsertInvitation?userId={userId}", new StringContent(body, System.Text.Encoding.UTF8, "application/json"));
            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
            Assert.Equal(message, await response.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task InsertedInvitationsComeBackForTheirUserAndStatus()
        {
            int userId = ApiFactory.NewUserId();
            await ApiFactory.Insert(client, userId, ApiFactory.Invitation(userId, "A-" + userId), ApiFactory.Invitation(userId, "B-" + userId));
            await ApiFactory.Insert(client, userId, ApiFactory.Invitation(userId, "C-" + userId, "InReview"));

            var mine = await client.GetFromJsonAsync<List<InvitationDto>>($"api/Invitation/GetInvitations?status=Invitation&UserId={userId}");
            Assert.Equal(new[] { "A-" + userId, "B-" + userId }, mine.Select(i => i.ManuscriptId));
            Assert.Equal("Title A-" + userId, mine[0].Title);
            Assert.Equal("Journal B-" + userId, mine[1].Journal);
            Assert.StartsWith("2030-01-10", mine[0].DueDate);

            var other = await client.GetFromJsonAsync<List<InvitationDto>>($"api/Invitation/GetInvitations?status=Invitation&UserId={userId + 1}");
            Assert.DoesNotContain(other, i => i.ManuscriptId.EndsWith("-" + userId));
        }
    }
}
