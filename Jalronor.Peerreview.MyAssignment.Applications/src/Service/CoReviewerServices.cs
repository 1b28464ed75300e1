/*
 * Passes every co-reviewer call straight to the injected ICoReviewer repository, with no checks or
 * changes in between. Results, nulls and exceptions therefore reach the caller exactly as the
 * repository produces them.
 */
using Jalronor.Peerreview.MyAssignment.Applications.Interface;
using Jalronor.Peerreview.MyAssignment.Infrastructure.Interface;
using Jalronor.PeerReview.Assignment.Domain.Model;
using System.Collections.Generic;

namespace Jalronor.Peerreview.MyAssignment.Applications.Service
{
    public class CoReviewerServices : ICoReviewerServices
    {
        /// <summary>
        /// Set once in the constructor; every method delegates to it.
        /// </summary>
        private readonly ICoReviewer _review;
        
        /// <summary>
        /// The repository is stored without a null check, so a null argument shows up as an
        /// exception only at the first method call.
        /// </summary>
        public CoReviewerServices(ICoReviewer review)
        {
            _review = review;
        }
        public List<CoReviewerDTO> GetCoReviewer()
        {
           return _review.GetCoReviewer();
        }
        public bool InsertCoReviewer(List<CoReviewerDTO> list)
        {
            return _review.InsertCoReviewer(list);
        }
        public List<dtoCoreviewerList> GetCoReviewerList(int UserId)
        {

            return _review.GetCoReviewerList(UserId);
        }

        public List<dtoCoreviewerList> GetCoReviewerListByManuscriptId(int UserId, string ManuscriptId)
        {

            return _review.GetCoReviewerListByManuscriptId(UserId, ManuscriptId);
        }

        public ReviewerDashboardDto GetHistory(int userId)
        {
            return _review.GetHistory(userId);
        }
    }
}
