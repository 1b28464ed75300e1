using Jalronor.PeerReview.Assignmen.Infrastructure.DataBase.Configuration;
using Microsoft.AspNetCore.Mvc;

namespace Jalronor.PeerReview.Assignment.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class GetImageController : ControllerBase
    {
        [HttpGet("GetImage")]
        public IActionResult GetImage(string manualsscripId)
        {
            var basePath = Configuration.Path;
            
                var folderPath = Path.Combine(basePath, manualsscripId);
                if (!SafePath.IsInside(basePath, folderPath))
                    return NotFound("Image not found.");

                string[] Imagefile = Directory.GetFiles(folderPath);

                var firstFileName = Path.GetFileName(Imagefile[0]);
            

            try
            {
                var path = Path.Combine( basePath, manualsscripId, firstFileName);
                if (!System.IO.File.Exists(path))
                    return NotFound("Image not found.");

                var imageBytes = System.IO.File.ReadAllBytes(path);
                return File(imageBytes, "image/jpeg");
            }
            catch (Exception ex)
            {
                return StatusCode(500, "Error: " + ex.Message);
            }
        }

    }
}
