/*
 * Integration tests of the file endpoints. Uploads through the Invitation and FileUploadController
 * routes should combine the files with the invitation's JSON into one zip and return the UCC
 * upload service's reference. Other tests cover metadata, listing, download, delete and images.
 * Helpers build zips in memory, post multipart forms with userId, manuscriptId and any number of
 * files, and list a zip's entries sorted so asserts ignore order. One test writes a metadata
 * payload straight into the database through SqlConnection.
 */
using System.IO.Compression;
using System.Net;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using Jalronor.PeerReview.Assignmen.Infrastructure.DataBase.Configuration;
using Jalronor.PeerReview.Assignment.Domain.Model;
using Microsoft.Data.SqlClient;

namespace Jalronor.PeerReview.Assignment.Tests
{
    /// <summary>Needs the UCC stand-in running (see the README).</summary>
    public class FileTests : IClassFixture<ApiFactory>
    {
        private readonly HttpClient client;

        public FileTests(ApiFactory factory)
        {
            client = factory.Client();
        }

        /// <summary>
        /// Disposing the archive writes its central directory before ToArray copies the bytes.
        /// leaveOpen keeps the memory stream from being closed along with it.
        /// </summary>
        private static byte[] Zip(params string[] names)
        {
            var memory = new MemoryStream();
            using (var archive = new ZipArchive(memory, ZipArchiveMode.Create, true))
                foreach (var name in names)
                    using (var writer = new StreamWriter(archive.CreateEntry(name).Open()))
                        writer.Write("content of " + name);
            return memory.ToArray();
        }

        /// <summary>
        /// Every file goes under the same form field name, "files", next to userId and
        /// manuscriptId.
        /// </summary>
        private async Task<(HttpResponseMessage Response, JsonElement Body)> Upload(string url, int userId, string manuscriptId, params (string Name, byte[] Bytes)[] files)
        {
            var form = new MultipartFormDataContent { { new StringContent(userId.ToString()), "userId" }, { new StringContent(manuscriptId), "manuscriptId" } };
            foreach (var (name, bytes) in files)
                form.Add(new ByteArrayContent(bytes), "files", name);
            var response = await client.PostAsync(url, form);
            string text = await response.Content.ReadAsStringAsync();
            // A failed call's plain-text body is turned into a JSON string element, so callers
            // read the error with GetString just as they read success fields with GetProperty.
            return (response, response.IsSuccessStatusCode ? JsonDocument.Parse(text).RootElement : JsonSerializer.SerializeToElement(text));
        }

        private static string[] Entries(string zipPath) => ZipFile.OpenRead(zipPath).Entries.Select(e => e.FullName).OrderBy(n => n).ToArray();

        [Fact]
        public async Task InvitationUploadSendsFilesUnpackedZipAndJsonToUcc()
        {
            int userId = ApiFactory.NewUserId();
            // The InReview invitation for M1 has to exist first. Its JSON is packed into the zip
            // as {userId}_M1.json.
            await ApiFactory.Insert(client, userId, ApiFactory.Invitation(userId, "M1", "InReview"));

            var (response, body) = await Upload("api/Invitation/uploadFiles", userId, "M1", ("notes.txt", Encoding.UTF8.GetBytes("notes")), ("bundle.zip", Zip("one.txt", "two.txt")));
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.StartsWith("UCC-", body.GetProperty("referenceNo").GetString());
            // The message echoes what the UCC service received: the combined zip named
            // {userId}_M1.zip and the environment Development.
            Assert.Equal($"{userId}_M1.zip received for user {userId} (Development)", body.GetProperty("message").GetString());
            string zipPath = body.GetProperty("zipFile").GetString();
            // bundle.zip itself is absent. Its entries one.txt and two.txt are unpacked beside
            // notes.txt and the invitation JSON.
            Assert.Equal(new[] { $"{userId}_M1.json", "notes.txt", "one.txt", "two.txt" }, Entries(zipPath));
            using var json = new StreamReader(ZipFile.OpenRead(zipPath).GetEntry($"{userId}_M1.json").Open());
            Assert.Equal("M1", JsonSerializer.Deserialize<List<InvitationDto>>(json.ReadToEnd()).Single().ManuscriptId);
        }

        [Fact]
        public async Task UploadForAManuscriptWithoutInvitationIsRefused()
        {
            var (response, body) = await Upload("api/Invitation/uploadFiles", ApiFactory.NewUserId(), "None", ("notes.txt", Encoding.UTF8.GetBytes("notes")));
            // With no invitation for the manuscript, the upload answers 500 with a plain-text
            // reason.
            Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
            Assert.Equal("ManuscriptId doesn't exist", body.GetString());
        }

        [Fact]
        public async Task FileUploadControllerUnpacksAnUploadedZipThatListFilesOffersForDownload()
        {
            int userId = ApiFactory.NewUserId();
            await ApiFactory.Insert(client, userId, ApiFactory.Invitation(userId, "M1", "InReview"));

            var (response, body) = await Upload("api/FileUploadController/uploadFiles", userId, "M1", ("bundle.zip", Zip("one.txt", "two.txt")));
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.StartsWith("UCC-", body.GetProperty("referenceId").GetString());
            // This route names its fields referenceId and combinedZip instead of referenceNo and
            // zipFile, but the zip holds the same kind of entries.
            Assert.Equal(new[] { $"{userId}_M1.json", "one.txt", "two.txt" }, Entries(body.GetProperty("combinedZip").GetString()));

            var listed = await client.GetFromJsonAsync<JsonElement>($"api/FileUploadController/listFiles?userId={userId}&manuscriptId=M1");
            Assert.Equal($"{userId}_M1.zip", listed.GetProperty("fileName").GetString());
            // The downloadUrl from listFiles should serve the same combined zip that was written
            // to disk.
            var downloaded = new ZipArchive(new MemoryStream(await client.GetByteArrayAsync(listed.GetProperty("downloadUrl").GetString())));
            Assert.Equal(new[] { $"{userId}_M1.json", "one.txt", "two.txt" }, downloaded.Entries.Select(e => e.FullName).OrderBy(n => n));
        }

        [Fact]
        public async Task MetadataListsTheUploadedFileNamesAndDayCounts()
        {
            int userId = ApiFactory.NewUserId();
            // Dates are set relative to today so the day counts hold on any run: due in 10 days,
            // invited 20 days ago, accepted 4 days ago.
            var invitation = ApiFactory.Invitation(userId, "M1", "InReview", DateTime.Today.AddDays(10).ToString("yyyy-MM-dd"));
            invitation.InviteDate = DateTime.Today.AddDays(-20).ToString("yyyy-MM-dd");
            invitation.AcceptedDate = DateTime.Today.AddDays(-4).ToString("yyyy-MM-dd");
            invitation.EditorName = "Ed";
            await ApiFactory.Insert(client, userId, invitation);
            await Upload("api/Invitation/uploadFiles", userId, "M1", ("a.txt", Encoding.UTF8.GetBytes("a")), ("b.pdf", Encoding.UTF8.GetBytes("b")));

            var metadata = await client.GetFromJsonAsync<MatadataDTO>($"api/Invitation/getManuscriptMatadata?manuscript=M1&userId={userId}");
            Assert.Equal(new[] { "a.txt", "b.pdf" }, metadata.FileNames);
            // Expected: 10 days from today to the due date, 30 from invite (-20) to due (+10), and
            // 4 days since acceptance. Payload should be {} while no InputApiDetails row exists
            // for this user.
            Assert.Equal(("10", "30", "4", "Ed", "{}"), (metadata.DueDateDiff, metadata.EstimatedDays, metadata.TimeInReview, metadata.EditorName, metadata.Payload));
        }

        [Fact]
        public async Task MetadataPayloadKeepsTheQuotesOfItsValuesWhetherEscapedOnceOrTwice()
        {
            int userId = ApiFactory.NewUserId();
            await ApiFactory.Insert(client, userId, ApiFactory.Invitation(userId, "M1", "InReview"));
            var quotesAsBackslashQuote = new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            string once = JsonSerializer.Serialize("""{"title":"A \"quoted\" title"}""", quotesAsBackslashQuote);
            foreach (string payload in new[] { once, JsonSerializer.Serialize(once[1..^1], quotesAsBackslashQuote) })
            {
                // The UCC side fills the payload in
                using (var connection = new SqlConnection(Configuration.connection))
                {
                    connection.Open();
                    var insert = new SqlCommand("INSERT INTO InputApiDetails (ManuscriptId, UserId, Payload) VALUES (@ManuscriptId, @UserId, @Payload)", connection);
                    insert.Parameters.AddWithValue("@ManuscriptId", "M1");
                    insert.Parameters.AddWithValue("@UserId", userId);
                    // The payload is stored as a string inside a wrapper object. The test expects
                    // the endpoint to unescape it, once or twice, into an object whose title keeps
                    // its quotes.
                    insert.Parameters.AddWithValue("@Payload", "{\"payload\":" + payload + "}");
                    insert.ExecuteNonQuery();
                }
                var metadata = await client.GetFromJsonAsync<MatadataDTO>($"api/Invitation/getManuscriptMatadata?manuscript=M1&userId={userId}");
                Assert.Equal("A \"quoted\" title", JsonDocument.Parse(metadata.Payload).RootElement.GetProperty("payload").GetProperty("title").GetString());
            }
        }

        [Fact]
        public async Task DeleteFileRemovesTheFileThenAnswers404()
        {
            int userId = ApiFactory.NewUserId();
            // The file is placed straight on disk under FilePath/{userId}/M1, where deleteFile is
            // expected to look for it.
            string folder = Directory.CreateDirectory(Path.Combine(Configuration.FilePath, userId.ToString(), "M1")).FullName;
            File.WriteAllText(Path.Combine(folder, "old.txt"), "old");

            string url = $"api/FileUploadController/deleteFile?fileName=old.txt&userId={userId}&manuscriptId=M1";
            Assert.Equal(HttpStatusCode.OK, (await client.DeleteAsync(url)).StatusCode);
            Assert.False(File.Exists(Path.Combine(folder, "old.txt")));
            // A second delete of the same name finds nothing and should answer 404.
            Assert.Equal(HttpStatusCode.NotFound, (await client.DeleteAsync(url)).StatusCode);
        }

        [Fact]
        public async Task GetImageReturnsTheManuscriptsImage()
        {
            string id = "IMG-" + ApiFactory.NewUserId();
            byte[] image = { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3 };
            // The image sits in a folder named after the manuscript id under ImagePath.
            File.WriteAllBytes(Path.Combine(Directory.CreateDirectory(Path.Combine(Configuration.ImagePath, id)).FullName, "cover.jpg"), image);

            var response = await client.GetAsync($"api/GetImage/GetImage?manualsscripId={id}");
            Assert.Equal("image/jpeg", response.Content.Headers.ContentType.MediaType);
            Assert.Equal(image, await response.Content.ReadAsByteArrayAsync());

            // An id with no folder should give 404 with a plain-text message.
            var missing = await client.GetAsync($"api/GetImage/GetImage?manualsscripId={id}-none");
            Assert.Equal(HttpStatusCode.NotFound, missing.StatusCode);
            Assert.Equal("Image not found.", await missing.Content.ReadAsStringAsync());
        }
    }
}
