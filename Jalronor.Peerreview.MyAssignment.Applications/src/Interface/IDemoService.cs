/*
 * Declares two operations: storing the details in a DummyAPIDto and reading one manuscript's data
 * for a user.
 */
using Jalronor.PeerReview.Assignment.Domain.Model;

namespace Jalronor.Peerreview.MyAssignment.Applications.Interface
{
    public interface IDemoService
    {
        bool AddManualscriptDetails(DummyAPIDto dtoDetails);

        ManuscriptDto GetManuscriptData(string manuscriptId,int UserId);
    }
}
