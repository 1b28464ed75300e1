/*
 * Keeps manuscript attachments on disk under the configured file path, laid out as
 * BasePath/userId/manuscriptId. An upload copies the files into a new temp folder, unpacks any zip
 * among them, adds a JSON snapshot of the user's in-review invitation, and zips the folder into
 * userId_manuscriptId.zip in that layout. It then records the file names in the database and sends
 * the zip to the UCC API. listFiles, downloadFile and deleteFile work on the same layout, so they
 * find, link to, stream or remove what an upload wrote. Each path built from request values is
 * checked with SafePath.IsInside against its base before use.
 */
using Jalronor.Peerreview.MyAssignment.Applications.Interface;
using Jalronor.Peerreview.MyAssignment.Infrastructure.Repositories;
using Jalronor.PeerReview.Assignment.Domain.Model;
using Jalronor.PeerReview.Assignment.Middleware.ProcessAPI;
using Jalronor.PeerReview.Assignmen.Infrastructure.DataBase.Configuration;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;



namespace Jalronor.PeerReview.Assignment.Controllers
{
    [Route("api/FileUploadController")]
    [ApiController]
    public class FileUploadController : ControllerBase
    {
        public readonly Iinvitations _invi;
        /// <summary>
        /// Read from the static configuration when the controller is created; every stored zip and
        /// every lookup in this controller starts from this root.
        /// </summary>
        private readonly string BasePath = Jalronor.PeerReview.Assignmen.Infrastructure.DataBase.Configuration.Configuration.FilePath;

        public FileUploadController(Iinvitations invi)
        {
            _invi = invi;
        }

        /// <summary>
        /// file zip exrection
        /// </summary>
        /// <param name="WipFolder"></param>
        /// <param name="filePath"></param>
        public static void ExtractAllzips(string WipFolder, string filePath)
        {
            // Matches .zip without regard to case and skips no attributes, so hidden files are
            // included. Every archive in WipFolder is extracted into WipFolder itself and then
            // deleted, and the filePath argument does not narrow the search.
            string[] AllFiles = Directory.GetFiles(WipFolder, "*.zip", new EnumerationOptions { MatchCasing = MatchCasing.CaseInsensitive, AttributesToSkip = 0 });
            foreach (string str in AllFiles)
            {
                System.IO.Compression.ZipFile.ExtractToDirectory(str, WipFolder);
                System.IO.File.Delete(str);
            }
        }


        /// <summary>
        /// Uploads one or more attached supporting files (up to 2 GB each) for a manuscript.
        /// The uploaded files are temporarily saved, zipped, and sent to the UCC API.
        /// Returns success status, metadata, and file name(s).
        /// </summary>
        /// <param name="files">List of files to upload (<=2 GB each)</param>
        /// <param name="userId">User ID of author</param>
        /// <param name="manuscriptId">Unique Manuscript ID</param>
        [HttpPost("uploadFiles")]
        [RequestSizeLimit(2147483648)] // 2 GB
        [RequestFormLimits(MultipartBodyLengthLimit = 2147483648)]

        public async Task<ActionResult> UploadAttachedFiles(
                        [FromForm] List<IFormFile> files,
                    [FromForm] int userId,
                    [FromForm] string manuscriptId)
        {
            if (files == null || files.Count == 0)
                return BadRequest("No files received.");
        
            if (string.IsNullOrWhiteSpace(manuscriptId))
                return BadRequest("Manuscript ID is required.");

            // A new GUID folder for each request keeps concurrent uploads apart, and the finally
            // block removes it on every exit, including the early BadRequest returns.
            string tempFolder = Path.Combine(Path.GetTempPath(), "Upload", Guid.NewGuid().ToString());
            Directory.CreateDirectory(tempFolder);

            List<string> uploadedFileNames = new List<string>();
            
            try
            {
                foreach (var file in files)
                {
                    // File size validation
                    if (file.Length == 0)
                        return BadRequest($"File '{file.FileName}' is empty.");

                    // 2147483648 bytes is 2 GiB, the same figure as the request limits on this
                    // action and in the host setup.
                    if (file.Length > 2147483648)
                        return BadRequest($"File '{file.FileName}' exceeds 2 GB limit.");

                    // Path.GetFileName drops any directory part the client sent, so each copy
                    // lands directly in the temp folder.
                    string fileName = Path.GetFileName(file.FileName);
                    string filePath = Path.Combine(tempFolder, fileName);
                    int counter = 1;
                    // Clashing names get a counter that starts at 1 for each file. A second a.pdf
                    // becomes a(1).pdf, and a third finds a(1).pdf taken and becomes a(2).pdf.
                    while (System.IO.File.Exists(filePath))
                    {
                        string fileNameWithoutExt = Path.GetFileNameWithoutExtension(fileName);
                        string ext = Path.GetExtension(fileName);
                        filePath = Path.Combine(tempFolder, $"{fileNameWithoutExt}({counter}){ext}");
                        counter++;
                    }
                    using (var stream = new FileStream(filePath, FileMode.Create))
                    {
                        await file.CopyToAsync(stream);
                    }

                    // Extract zips if it is a zip
                    if (string.Equals(Path.GetExtension(filePath), ".zip", StringComparison.OrdinalIgnoreCase))
                    {
                        // The zip's entries end up beside the other uploads and so go into the
                        // combined zip, while the uploaded archive is deleted; its name is still
                        // added to the returned list.
                        ExtractAllzips(tempFolder, filePath);
                    }

                    uploadedFileNames.Add(Path.GetFileName(filePath));
                }
                //Getting in files invitation details in preview json file
                var jsonFile = $"{userId}_{manuscriptId}.json";
                // With userId 7 and manuscriptId M1 this is tempFolder/7_M1.json, written beside
                // the uploads so it travels inside the combined zip.
                var jsonFilePath = Path.Combine(tempFolder, jsonFile);
                if (!SafePath.IsInside(tempFolder, jsonFilePath))
                    return BadRequest("Invalid manuscript ID.");

                var invitationDto = _invi.GetInvitation("InReview", userId);

                await System.IO.File.WriteAllTextAsync(
                    jsonFilePath,
                   System.Text.Json.JsonSerializer.Serialize(invitationDto, new System.Text.Json.JsonSerializerOptions { WriteIndented = true })
                );
                // Zip the temp folder
                var zipName = $"{userId}_{manuscriptId}.zip";
                // With userId 7 and manuscriptId M1 this gives BasePath/7/M1/7_M1.zip.
                string zipPath = Path.Combine(BasePath, userId.ToString(), manuscriptId, zipName);   // UCC API saved zip path, in the user's manuscript folder that listFiles reads
                if (!SafePath.IsInside(BasePath, zipPath))
                    return BadRequest("Invalid manuscript ID.");
                Directory.CreateDirectory(Path.GetDirectoryName(zipPath));
                // ZipFile.CreateFromDirectory throws when the target file already exists, so an
                // earlier zip for the same user and manuscript is removed first and a repeat
                // upload replaces it.
                if (System.IO.File.Exists(zipPath))
                {
                    System.IO.File.Delete(zipPath);
                }
                // The source is the whole temp folder, so the zip holds the uploads, the extracted
                // zip contents and the JSON snapshot.
                System.IO.Compression.ZipFile.CreateFromDirectory(tempFolder, zipPath);
                // Make file list string
                var jsonFileList = string.Join(";", uploadedFileNames);

                // Save in DB
                var invite= new InvitationRepo();
                // File names are saved joined by semicolons, for example a.pdf;a(1).pdf. A result
                // of 0 maps to 500 and -1 maps to 503. Both happen after the combined zip is
                // already written under BasePath, so it stays there.
                var resultok = await invite.InsertOrUpdateFilesAsync(userId, manuscriptId, jsonFileList);
                if(resultok == 0)
                {
                    return StatusCode(500, "ManuscriptId doesn't exist");
                }
                else if(resultok == -1)
                {
                    return StatusCode(503, "Exception occurred");
                }

                // Upload to UCC API
                
                var ucc = new UCCConnect(UCCConnect.SharedClient);
                // The UCC upload runs only after the database save succeeds. Its JSON reply is
                // parsed into UploadResponseDto, and the reference number and message are stored
                // for the manuscript and user before they are returned.
                var json = await ucc.UploadFileAsync(zipPath, userId.ToString(), Configuration.ENV);
                var responseObj = System.Text.Json.JsonSerializer.Deserialize<UploadResponseDto>(json);
                invite.InsertInputApiDetails(responseObj.ReferenceNumber, manuscriptId, userId, responseObj.Message);

                return Ok(new
                {
                    Success = true,
                    CombinedZip = zipPath,
                    UploadedFiles = uploadedFileNames,
                    referenceId = responseObj.ReferenceNumber,
                    Message = responseObj.Message,
                    UploadedAt = DateTime.UtcNow
                });
            }
            finally
            {
                // Cleanup
                if (Directory.Exists(tempFolder))
                {
                    Directory.Delete(tempFolder, true);
                }
            }

        }

        /// <summary>
        /// Returns the combined ZIP file of a user's manuscript folder
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="manuscriptId"></param>
        [HttpGet("listFiles")]
        public IActionResult ListUserFiles(int userId, string manuscriptId)
        {
            // The folder must exist and hold userId_manuscriptId.zip, and each missing piece gives
            // a 404 with its own message.
            var folderPath = Path.Combine(BasePath, userId.ToString(), manuscriptId);

            if (!Directory.Exists(folderPath))
                return NotFound("User folder not found.");

            var zipFileName = $"{userId}_{manuscriptId}.zip";
            var zipPath = Path.Combine(folderPath, zipFileName);

            if (!SafePath.IsInside(BasePath, zipPath) || !System.IO.File.Exists(zipPath))
                return NotFound("Combined ZIP file not found.");

           

            // DownloadUrl is an absolute link built with the request scheme, with the zip name
            // passed as fileName. FileAddress returns the server-side path unchanged.
            var response = new
            {
                FileName = Path.GetFileName(zipPath),
                DownloadUrl = Url.Action("DownloadFile", "FileUpload", new
                {
                    userId,
                    manuscriptId,
                    fileName = Path.GetFileName(zipPath)
                }, Request.Scheme),
                FileAddress= zipPath
            };

            return Ok(response);
        }





        [HttpGet("downloadFile")]
        public IActionResult DownloadFile(int userId, string manuscriptId, string fileName)
        {
            // GetFullPath resolves any . or .. segments before the IsInside check, so the check
            // sees the final target.
            string filePath = Path.GetFullPath(Path.Combine(BasePath, userId.ToString(), manuscriptId, fileName));

            if (!SafePath.IsInside(BasePath, filePath) || !System.IO.File.Exists(filePath))
                return NotFound("File not found.");

            // The file is sent as application/octet-stream with fileName as the download name,
            // whatever its actual type.
            return PhysicalFile(filePath, "application/octet-stream", fileName);
        }

        [HttpDelete("deleteFile")]
        public IActionResult DeleteFile(string fileName, int userId, string manuscriptId)
        {
            if (string.IsNullOrWhiteSpace(fileName) || string.IsNullOrWhiteSpace(manuscriptId))
            {
                return BadRequest("Filename and manuscript ID are required.");
            }

            string folderPath = Path.Combine(BasePath, userId.ToString(), manuscriptId);
            string filePath = Path.Combine(folderPath, fileName);

            // Only an existing file under BasePath is deleted. Anything else, including a path
            // that leads outside it, gets the same 404 body.
            if (SafePath.IsInside(BasePath, filePath) && System.IO.File.Exists(filePath))
            {
                System.IO.File.Delete(filePath);
                return Ok(new { Success = true, Message = "File deleted successfully." });
            }

            return NotFound(new { Success = false, Message = "File not found." });
        }
    }
}
