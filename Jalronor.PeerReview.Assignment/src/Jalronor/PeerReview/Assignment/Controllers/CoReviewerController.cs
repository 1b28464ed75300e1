/*
 * Exposes co-reviewer operations under api/CoReviewer, each action handing its query or body
 * values straight to the injected ICoReviewerServices and wrapping the reply in an HTTP result.
 * The service is the only state the controller holds, and no action needs another to run first.
 */
using Jalronor.Peerreview.MyAssignment.Applications.Interface;
using Microsoft.AspNetCore.Mvc;
using System.Net.NetworkInformation;

namespace Jalronor.PeerReview.Assignment.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class CoReviewerController : ControllerBase
    {
        private readonly ICoReviewerServices _coreview;

        public CoReviewerController(ICoReviewerServices coreview)
        {
            _coreview = coreview;
        }

        [HttpGet("GetCoReviewer")]
        public IActionResult GetCoReviewer()
        {
            var result = _coreview.GetCoReviewer();
            return Ok(result);
        }

        [HttpPost("AddCoReviewer")]
        public IActionResult AddCoReviewer(List<Domain.Model.CoReviewerDTO> list)
        {
            // Both outcomes return status 200, with the result only in the true or false body, so
            // callers must read the body and not the status.
            var insert = _coreview.InsertCoReviewer(list);
            if (insert)
            {
                return Ok(true);
            }
            return Ok(false);
        }

        [HttpGet("ReviewerList")]
        public IActionResult ReviewerList(int UserId)
        {
            var result = _coreview.GetCoReviewerList(UserId);
            return Ok(result);
        }
        
        [HttpGet("ReviewerListByManuscriptId")]
        public IActionResult ReviewerListByManuscriptId(int UserId, string ManuscriptId)
        {
            var result = _coreview.GetCoReviewerListByManuscriptId(UserId, ManuscriptId);
            return Ok(result);
        }

        [HttpGet("HistoryReport")]
        public ActionResult GetHistoryReport(int userId)
        {
            try
            {
                var result = _coreview.GetHistory(userId);
                // A null history becomes 404, and any exception from the service becomes 500 with
                // a fixed message that leaves out the exception text.
                if (result == null)
                {
                    return NotFound();
                }

                return Ok(result);
            }
            catch (Exception ex)
            {
                return StatusCode(500, "Error retrieving dashboard data");
            }
        }
    }
}
