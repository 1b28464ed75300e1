/*
 * Declares the co-reviewer data operations: reading and bulk-inserting co-reviewer records,
 * listing them for a user (optionally narrowed to one manuscript), and building a user's dashboard
 * history.
 */
using Jalronor.PeerReview.Assignment.Domain.Model;
using System.Collections.Generic;

namespace Jalronor.Peerreview.MyAssignment.Infrastructure.Interface
{
    public interface ICoReviewer
    {
        List<CoReviewerDTO> GetCoReviewer();
        bool InsertCoReviewer(List<CoReviewerDTO> list);
        List<dtoCoreviewerList> GetCoReviewerList(int UserId);
        List<dtoCoreviewerList> GetCoReviewerListByManuscriptId(int UserId, string ManuscriptId);
        ReviewerDashboardDto GetHistory(int userId);
    }
}
