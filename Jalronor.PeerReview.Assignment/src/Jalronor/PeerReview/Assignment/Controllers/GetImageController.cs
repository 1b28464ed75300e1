/*
 * Serves one image per manuscript from the configured image folder. It looks in
 * ImagePath/manuscript id, takes the first file Directory.GetFiles returns, and sends its bytes
 * with a content type guessed from the extension.
 */
using Jalronor.PeerReview.Assignmen.Infrastructure.DataBase.Configuration;
using Microsoft.AspNetCore.Mvc;

namespace Jalronor.PeerReview.Assignment.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class GetImageController : ControllerBase
    {
        private static readonly Microsoft.AspNetCore.StaticFiles.FileExtensionContentTypeProvider ContentTypes = new Microsoft.AspNetCore.StaticFiles.FileExtensionContentTypeProvider();

        [HttpGet("GetImage")]
        public IActionResult GetImage(string manualsscripId)
        {
            var basePath = Configuration.ImagePath;
            
                var folderPath = Path.Combine(basePath, manualsscripId);
                if (!SafePath.IsInside(basePath, folderPath))
                    return NotFound("Image not found.");

                string[] Imagefile = Directory.Exists(folderPath) ? Directory.GetFiles(folderPath) : new string[0];

                // A missing or empty folder yields an empty name, so the combined path is the
                // folder itself; File.Exists is then false and the request ends in 404.
                var firstFileName = Imagefile.Length > 0 ? Path.GetFileName(Imagefile[0]) : string.Empty;
            

            try
            {
                var path = Path.Combine( basePath, manualsscripId, firstFileName);
                if (!System.IO.File.Exists(path))
                    return NotFound("Image not found.");

                var imageBytes = System.IO.File.ReadAllBytes(path);
                // An extension the provider doesn't know leaves contentType null, which falls back
                // to image/jpeg.
                ContentTypes.TryGetContentType(path, out var contentType);
                return File(imageBytes, contentType ?? "image/jpeg");
            }
            catch (Exception ex)
            {
                return StatusCode(500, "Error: " + ex.Message);
            }
        }

    }
}
