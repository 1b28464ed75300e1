using Jalronor.PeerReview.Assignmen.Infrastructure.DataBase.Configuration;

namespace Jalronor.PeerReview.Assignment.Middleware.ProcessAPI
{
    public class UCCConnect
    {
        private readonly HttpClient _httpClient;

        /// <summary>One client for all uploads, so that each request does not open sockets of its own.</summary>
        public static readonly HttpClient SharedClient = new HttpClient();

        public UCCConnect(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        /// <summary>
        /// Posts the zip, the user id and the environment to the UCC upload address; returns the response body.
        /// </summary>
        public async Task<string> UploadFileAsync(string zipPath, string userId, string env)
        {
            using var form = new MultipartFormDataContent();
            using var zip = File.OpenRead(zipPath);
            form.Add(new StreamContent(zip), "file", Path.GetFileName(zipPath));
            form.Add(new StringContent(userId), "userId");
            form.Add(new StringContent(env), "env");

            using var response = await _httpClient.PostAsync(Configuration.Config["UCCApi:UploadUrl"], form);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
        }
    }
}
