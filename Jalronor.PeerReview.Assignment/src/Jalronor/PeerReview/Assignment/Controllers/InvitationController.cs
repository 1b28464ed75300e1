/*
 * Exposes the invitation HTTP API, where most actions pass their query or body values to the
 * injected Iinvitations service and return its result as 200 OK. AddInvitation validates its input
 * first and writes each outcome to a text log file. UploadAttachedFiles stages uploads in a
 * per-request GUID folder and unpacks ZIPs into a WIP subfolder. It adds a JSON file of the
 * manuscript's InReview invitations, zips WIP, records file names through InvitationRepo and sends
 * the ZIP out through UCCConnect. The static ExtractAllFiles and GetUniqueFilePath helpers give it
 * numbered file names so that nothing is overwritten.
 */
using Jalronor.Peerreview.MyAssignment.Applications.Interface;
using Jalronor.PeerReview.Assignment.Domain.Model;
using Jalronor.PeerReview.Assignment.Middleware.ProcessAPI;
using Jalronor.Peerreview.MyAssignment.Utilities.Utilities;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.IO.Compression;
using System.Text.Json;


namespace Jalronor.PeerReview.Assignment.Controllers
{
  
    [Route("api/[controller]")]
    [ApiController]
    public class InvitationController : ControllerBase
    {
        public readonly Iinvitations _invi;
        private readonly ILogger<InvitationController> _logger;
       
       /// <summary>
       /// Extracts every file entry straight into destinationFolder by entry name only, so nested
       /// folder paths are dropped and same-named entries from different folders get numbered
       /// suffixes instead of overwriting. It throws FileNotFoundException if the archive is
       /// missing and deletes the archive only after the loop finishes without throwing.
       /// </summary>
       public static void ExtractAllFiles(string zipFilePath, string destinationFolder)
        {
            if (!System.IO.File.Exists(zipFilePath))
                throw new System.IO.FileNotFoundException("Zip file not found: " + zipFilePath);

            if (!Directory.Exists(destinationFolder))
                Directory.CreateDirectory(destinationFolder);

            using (var archive = ZipFile.OpenRead(zipFilePath))
            {
                foreach (var entry in archive.Entries)
                {
                    // Directory entries have an empty Name, so only file entries are extracted.
                    if (!string.IsNullOrEmpty(entry.Name)) // skip folders
                    {
                        var destinationPath = Path.Combine(destinationFolder, entry.Name);
                        destinationPath = GetUniqueFilePath(destinationPath);
                        entry.ExtractToFile(destinationPath);
                    }
                }
            }
            System.IO.File.Delete(zipFilePath);
        }

        /// <summary>
        /// Returns path unchanged if nothing exists there, otherwise inserts (1), (2) and so on
        /// before the extension until a name is free; with report.pdf and report(1).pdf present it
        /// returns report(2).pdf.
        /// </summary>
        private static string GetUniqueFilePath(string path)
        {
            string dir = Path.GetDirectoryName(path);
            string file = Path.GetFileNameWithoutExtension(path);
            string ext = Path.GetExtension(path);

            int counter = 1;
            while (System.IO.File.Exists(path))
            {
                path = Path.Combine(dir, $"{file}({counter}){ext}");
                counter++;
            }
            return path;
        }

        /// <summary>
        /// Root under which each upload request creates its own GUID-named folder.
        /// </summary>
        private readonly string BasePath = Jalronor.PeerReview.Assignmen.Infrastructure.DataBase.Configuration.Configuration.FilePath;
        /// <summary>
        /// Text log written through the Logs helper by AddInvitation and UploadAttachedFiles,
        /// separate from the injected ILogger.
        /// </summary>
        private readonly string LogFilePath = Path.Combine(Jalronor.PeerReview.Assignmen.Infrastructure.DataBase.Configuration.Configuration.LogPath, "ReviewerOne_Assingment.txt");
        public InvitationController(ILogger<InvitationController> logger, Iinvitations invi)
        {
            _logger = logger;
            _invi = invi;
        }


        [HttpGet("getManuscriptMatadata")]
        public IActionResult GetMatadata(string manuscript, int userId)
        {
            
            return Ok(_invi.GetMatadata(manuscript, userId));
        }

        [HttpPost("InsertInvitation")]
        public IActionResult AddInvitation([FromBody] List<InvitationDto> invi, [FromQuery] int userId)
        {
            Logs logger = new Logs();
            // Checks run in order, so an empty list is reported before a bad userId; userId is
            // only validated, logged and echoed, never passed to the service.
            if (invi == null || !invi.Any())
            {
                logger.LogToFile($"AddInvitation called with empty invitation list by userId {userId}", LogFilePath);
                return BadRequest("No invitation data provided.");
            }

            if (userId <= 0)
            {
                logger.LogToFile($"AddInvitation called with invalid userId: {userId}", LogFilePath);
                return BadRequest("Invalid userId.");
            }

            if (invi.Any(x => string.IsNullOrEmpty(x.ManuscriptId)))
            {
                logger.LogToFile($"AddInvitation contains items with missing ManuscriptId for userId {userId}", LogFilePath);
                return BadRequest("Each InvitationDto must have a valid ManuscriptId.");
            }

            try
            {
                // Any exception from the service becomes a 500 with a fixed message, and only the
                // log file receives ex.Message.
                bool result = _invi.AddInvitations(invi);
                logger.LogToFile($"AddInvitations successful for userId {userId}", LogFilePath);
                return Ok(new { Success = result, UserId = userId });
            }
            catch (Exception ex)
            {
                logger.LogToFile($"Error occurred while processing AddInvitation for userId {userId}: {ex.Message}", LogFilePath);
                return StatusCode(500, "A server error occurred while processing the invitation.");
            }
        }

        /// <summary>
        /// Attribute limits allow request and multipart bodies up to 2147483648 bytes, and each
        /// single file is checked against the same figure below.
        /// </summary>
        [HttpPost("uploadFiles")]
        [RequestSizeLimit(2147483648)] // 2 GB limit
        [RequestFormLimits(MultipartBodyLengthLimit = 2147483648)] // 2 GB multipart limit
        public async Task<ActionResult> UploadAttachedFiles([FromForm] List<IFormFile> files, [FromForm] int userId, [FromForm] string manuscriptId)
        {
            Logs logger = new Logs();

            if (files == null || files.Count == 0)
            {
                logger.LogToFile("No files received.", LogFilePath);
                return BadRequest("No files received.");
            }

            if (string.IsNullOrWhiteSpace(manuscriptId))
            {
                logger.LogToFile("Manuscript ID is missing.", LogFilePath);
                return BadRequest("Manuscript ID is required.");
            }

            // Create temporary folders
            string tempFolder = Path.Combine(BasePath, Guid.NewGuid().ToString());
            // tempFolder holds the raw saved uploads and later Input/<userId>_<manuscriptId>.zip,
            // while WIPFolder collects the files that go into that ZIP.
            string WIPFolder = Path.Combine(tempFolder, "WIP");
            Directory.CreateDirectory(tempFolder);
            Directory.CreateDirectory(WIPFolder);

            List<string> uploadedFileNames = new List<string>();
            // Set only just before the success response; the finally block uses it to choose
            // between keeping tempFolder with the ZIP and removing it entirely.
            bool uploaded = false;

            try
            {
                logger.LogToFile("Saving uploaded files started", LogFilePath);

                // Save individual uploaded files
                foreach (var file in files)
                {
                    logger.LogToFile("Processing file: " + file.FileName, LogFilePath);

                    // These early returns are inside try, so finally still removes tempFolder,
                    // discarding any files already saved for this request.
                    if (file.Length == 0)
                        return BadRequest($"File '{file.FileName}' is empty.");

                    if (file.Length > 2147483648)
                        return BadRequest($"File '{file.FileName}' exceeds 2 GB limit.");

                    // Path.GetFileName strips any directory part sent by the client, keeping the
                    // save directly inside tempFolder.
                    string safeFileName = Path.GetFileName(file.FileName);
                    string filePath = Path.Combine(tempFolder, safeFileName);

                    // Same numbering as GetUniqueFilePath: a second upload named a.txt is saved as
                    // a(1).txt.
                    int counter = 1;
                    while (System.IO.File.Exists(filePath))
                    {
                        string nameOnly = Path.GetFileNameWithoutExtension(safeFileName);
                        string ext = Path.GetExtension(safeFileName);
                        filePath = Path.Combine(tempFolder, $"{nameOnly}({counter}){ext}");
                        counter++;
                    }

                    // Save file
                    using (var stream = new FileStream(filePath, FileMode.Create))
                    {
                        await file.CopyToAsync(stream);
                    }

                    logger.LogToFile("File saved: " + filePath, LogFilePath);

                    // Extract if ZIP
                    if (string.Equals(Path.GetExtension(filePath), ".zip", StringComparison.OrdinalIgnoreCase))
                    {
                        // ExtractAllFiles also deletes the saved ZIP, so the output ZIP carries
                        // its entries rather than the archive itself.
                        ExtractAllFiles(filePath, WIPFolder);
                        logger.LogToFile("ZIP extracted: " + filePath, LogFilePath);
                    }
                    else
                    {
                        // A name already taken in WIP, for example by an extracted ZIP entry, gets
                        // its own numbered suffix there.
                        System.IO.File.Move(filePath, GetUniqueFilePath(Path.Combine(WIPFolder, safeFileName)));
                    }

                    // Records the name as saved in tempFolder, suffix included; for a ZIP this is
                    // the archive's name, not its entries.
                    uploadedFileNames.Add(Path.GetFileName(filePath));
                }

                // Create JSON merged file
                logger.LogToFile("Creating JSON file...", LogFilePath);
                // For userId 7 and manuscriptId M12 this yields 7_M12.json, and later 7_M12.zip.
                string jsonFileName = $"{userId}_{manuscriptId}.json";
                string jsonPath = Path.Combine(WIPFolder, jsonFileName);
                // manuscriptId comes straight from the form, so any derived path that
                // SafePath.IsInside rejects ends the request with 400.
                if (!SafePath.IsInside(WIPFolder, jsonPath))
                    return BadRequest("Invalid manuscript ID.");

                // Fetch merged data
                List<InvitationDto> MergeData = _invi.GetInvitationByManuscriptId("InReview", userId, manuscriptId);

                // Write to JSON file
                await System.IO.File.WriteAllTextAsync(jsonPath, JsonSerializer.Serialize(MergeData, new JsonSerializerOptions { WriteIndented = true }));
                logger.LogToFile("JSON file created: " + jsonPath, LogFilePath);

                // Create ZIP of WIP folder
                string zipFileName = $"{userId}_{manuscriptId}.zip";
                // The ZIP goes under tempFolder/Input, outside the WIP folder being archived, and
                // is the part that survives cleanup on success.
                string zipPath = Path.Combine(tempFolder, "Input", zipFileName);
                if (!SafePath.IsInside(tempFolder, zipPath))
                    return BadRequest("Invalid manuscript ID.");

                // ZipFile.CreateFromDirectory throws if the destination file already exists, so an
                // old ZIP is deleted first; otherwise the Input folder is created.
                if (System.IO.File.Exists(zipPath))
                    System.IO.File.Delete(zipPath);
                else
                    Directory.CreateDirectory(Path.GetDirectoryName(zipPath));


                ZipFile.CreateFromDirectory(WIPFolder, zipPath);
                logger.LogToFile("ZIP file created: " + zipPath, LogFilePath);

                // Update DB
                string uploadedFileNamesString = string.Join(";", uploadedFileNames);
                var repo = new Jalronor.Peerreview.MyAssignment.Infrastructure.Repositories.InvitationRepo();
                int DbResult = await repo.InsertOrUpdateFilesAsync(userId, manuscriptId, uploadedFileNamesString);

                logger.LogToFile($"Database update result: {DbResult} for UserId: {userId}", LogFilePath);

                // InsertOrUpdateFilesAsync reports failure by value: 0 maps to 500 with a
                // not-found message, -1 to 503, and any other value continues; these returns leave
                // uploaded false, so the ZIP is removed too.
                if (DbResult == 0)
                    return StatusCode(500, "ManuscriptId doesn't exist");
                else if (DbResult == -1)
                    return StatusCode(503, "Exception occurred");

                // Upload ZIP to external API
                var apiHelper = new UCCConnect(UCCConnect.SharedClient);
                // The upload runs only after the database update, so a failure here or in parsing
                // the response reaches catch with the file names already stored.
                string response = await apiHelper.UploadFileAsync(zipPath, userId.ToString(), Jalronor.PeerReview.Assignmen.Infrastructure.DataBase.Configuration.Configuration.ENV);

                logger.LogToFile("Upload response received: " + response, LogFilePath);

                // The response text is parsed as JSON into UploadResponseDto, whose
                // ReferenceNumber and Message are stored through the repository and returned.
                var uploadResult = JsonSerializer.Deserialize<UploadResponseDto>(response);

                repo.InsertInputApiDetails(
                    uploadResult.ReferenceNumber,
                    manuscriptId,
                    userId,
                    uploadResult.Message
                );
                logger.LogToFile($"UploadAttachedFiles successful for UserId {userId}, ReferenceNo {uploadResult.ReferenceNumber}", LogFilePath);
                // Set just before returning so that finally keeps tempFolder and the returned
                // zipFile path still points at an existing file.
                uploaded = true;
                return Ok(new
                {
                    success = true,
                    zipFile = zipPath,
                    uploadedFiles = uploadedFileNames,
                    referenceNo = uploadResult.ReferenceNumber,
                    message = uploadResult.Message,
                    timestamp = DateTime.UtcNow
                });
            }
            catch (Exception ex)
            {
                logger.LogToFile("Error in UploadAttachedFiles: " + ex.Message, LogFilePath);

                // Delete the whole temporary folder
                if (Directory.Exists(tempFolder))
                {
                    // Removed here already, so the Exists check in finally skips a second delete.
                    Directory.Delete(tempFolder, true);
                }

                return StatusCode(500, "Error: " + ex.Message);
            }
            finally
            {
                logger.LogToFile("UploadAttachedFiles completed.", LogFilePath);
                // Delete the working folder safely; the temporary folder too when nothing was uploaded
                string leftover = uploaded ? WIPFolder : tempFolder;
                if (Directory.Exists(leftover))
                {
                    Directory.Delete(leftover, true);
                }
            }
        }


        /// <summary>
        /// The read endpoints below pass their query values unchanged to the matching Iinvitations
        /// method and return its result as 200 OK.
        /// </summary>
        [HttpGet("GetInvitations")]
        public IActionResult GetInvitations(string status, int UserId)
        {

            List<InvitationDto> invi = _invi.GetInvitation(status, UserId);
            return Ok(invi);
        }

        [HttpGet("SortData")]
        public IActionResult GetSortdata(string column, string order, string status, int UserId)
        {
            var invi = _invi.SortData(column, order, status, UserId);
            return Ok(invi);
        }

        [HttpPost("InsertSuggestCollegue")]
        public IActionResult InsertSuggestCollegue(suggestcollegue Dto)
        {
            // A false result still gives 200 with false as the body, so callers must check the
            // value; calendar inserts behave the same.
            bool result = _invi.InsertSuggestCollegue(Dto);
            if (result == true)
                return Ok(true);
            else
                return Ok(false);
        }

        [HttpGet("GetNumberOfStatus")]
        public IActionResult GetStatusNumber(int UserId)
        {
            Dictionary<string, int> statusCounts = _invi.GetStatusCounts(UserId);
            return Ok(statusCounts);
        }

        [HttpPost("InsertCalenderUnvailableDates")]
        public IActionResult InsertCalenderData(calender dto)
        {
            bool result = _invi.InsertCalenderData(dto);
            if (result == true)
                return Ok(true);
            else
                return Ok(false);
        }

        [HttpGet("GetCalenderData")]
        public IActionResult GetCalenderdata(int UserId, string EmailId)
        {
            var result = _invi.GetCalenderData(UserId, EmailId);
            return Ok(result);
        }

        [HttpGet("UpcomingDeadlines")]
        public IActionResult GetUpcomingDeadlines(int UserId)
        {
            List<InvitationDto> deadlines = _invi.GetUpcomingDeadline(UserId);
            return Ok(deadlines);
        }

        [HttpGet("GetNotification")]
        public IActionResult GetNotification(int UserId)
        {
            var result = _invi.GetNotification(UserId);
            return Ok(result);
        }
        [HttpGet("GetManuscriptIdList")]
        public IActionResult ManuscriptIdList(int UserId)
        {
            List<string> ManuscriptIdList = _invi.GetManuscriptId(UserId);
            return Ok(ManuscriptIdList);
        }
        [HttpDelete("DeleteManuscriptIdData")]
        public IActionResult DeleteManuscriptIdData([FromQuery] string manuscript, [FromQuery] int userId)
        {
            // Only the manuscript value is checked; userId is passed through as given, and a false
            // result from the service becomes 404.
            if (string.IsNullOrWhiteSpace(manuscript))
                return BadRequest("ManuscriptId is required.");

            var deleted = _invi.DeleteManuscriptData(manuscript, userId);

            if (deleted)
                return Ok(new { success = true, message = "Manuscript deleted successfully." });
            else
                return NotFound(new { success = false, message = "Manuscript not found or already deleted." });
        }
    }
   
    /// <summary>
    /// Pairs a MatadataDTO with a Newtonsoft JObject in one object.
    /// </summary>
    public class Responce
    {
        public MatadataDTO Matadata { get; set; }
        public Newtonsoft.Json.Linq.JObject obj { get; set; }


    }


}
