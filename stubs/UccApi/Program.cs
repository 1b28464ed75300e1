// Stand-in for the external UCC upload API, which can't be reached from here. Like the real one it takes a zip,
// a user id and an environment as a multipart form at api/Upload, keeps the zip (under Uploads/, named after
// its reference number) and answers with a reference number of its own for each upload.
using System.Text.Json;

var app = WebApplication.Create(args);
string store = Path.Combine(app.Environment.ContentRootPath, "Uploads");

app.MapPost("/api/Upload", async (HttpRequest request) =>
{
    var form = await request.ReadFormAsync();
    var zip = form.Files["file"];
    if (zip == null || zip.Length == 0)
        return Results.BadRequest("A zip file is required.");

    string reference = $"UCC-{DateTime.UtcNow:yyyyMMddHHmmss}-{Guid.NewGuid().ToString("N")[..8].ToUpperInvariant()}";
    Directory.CreateDirectory(store);
    using (var stream = File.Create(Path.Combine(store, reference + ".zip")))
        await zip.CopyToAsync(stream);

    return Results.Json(new
    {
        ReferenceNumber = reference,
        Message = $"{zip.FileName} received for user {form["userId"]} ({form["env"]})",
        IsSuccess = "true"
    }, new JsonSerializerOptions());
});

app.Run();
