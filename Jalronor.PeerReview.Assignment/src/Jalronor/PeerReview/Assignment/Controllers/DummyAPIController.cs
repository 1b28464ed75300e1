/*
 * Wraps IDemoService in two endpoints under api/DummyAPI. One stores manuscript details from a
 * posted DummyAPIDto, and the other reads them back by manuscript id and user id.
 */
using Jalronor.PeerReview.Assignment.Domain.Model;
using Microsoft.AspNetCore.Mvc;
using Jalronor.Peerreview.MyAssignment.Applications.Interface;



namespace Jalronor.PeerReview.Assignment.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class DummyAPIController : ControllerBase 
    {
        public readonly IDemoService _demo;
        public DummyAPIController(IDemoService demo)
        {
            _demo = demo;
        }

        [HttpPost("DummyAPI")]
        public IActionResult AddDummy(DummyAPIDto DTo) {
            var add = _demo.AddManualscriptDetails(DTo);
            // The save result is sent as a true or false body with status 200 either way.
            if (add) {
                return Ok(true);
            }
            return Ok(false);
        
        }

        [HttpGet("GetManualScriptData")]
        public IActionResult Get(string MaunalScripId, int UserId)
        {
            var result = _demo.GetManuscriptData(MaunalScripId, UserId);
            // A null result means nothing matched, and it maps to 404.
            if (result == null)
            {
                return NotFound();
            }
            return Ok(result);
        }

    }

}
