/*
 * Test host helpers. Client gives an HTTP client on the in-memory app that carries the API key
 * header the authentication middleware checks. The static helpers build invitations and post them
 * through InsertInvitation, and that post fails the test on any non-success status.
 */
using System.Net.Http.Json;
using Jalronor.PeerReview.Assignment.Domain.Model;
using Microsoft.AspNetCore.Mvc.Testing;

namespace Jalronor.PeerReview.Assignment.Tests
{
    /// <summary>The real program, one per test class; clients send the API key of appsettings.json.</summary>
    public class ApiFactory : WebApplicationFactory<Program>
    {
        public HttpClient Client()
        {
            var client = CreateClient();
            client.DefaultRequestHeaders.Add("X-Api-Key", "peerreview-local-key");
            return client;
        }

        /// <summary>A user id that no other test run has used.</summary>
        public static int NewUserId() => Random.Shared.Next(1_000_000, int.MaxValue);

        /// <summary>
        /// Title and Journal are derived from the id, so invitation M1 gets "Title M1" and "Journal
        /// M1", which the co-reviewer tests look for.
        /// </summary>
        public static InvitationDto Invitation(int userId, string manuscriptId, string status = "Invitation", string dueDate = "2030-01-10") =>
            new InvitationDto { UserId = userId, ManuscriptId = manuscriptId, Title = "Title " + manuscriptId, Journal = "Journal " + manuscriptId, Status = status, DueDate = dueDate, InviteDate = "2026-12-01" };

        public static async Task Insert(HttpClient client, int userId, params InvitationDto[] invitations)
        {
            var response = await client.PostAsJsonAsync($"api/Invitation/InsertInvitation?userId={userId}", invitations);
            response.EnsureSuccessStatusCode();
        }
    }
}
