/*
 * Contract for storing a manuscript with its details, authors, review dates and attachments, the
 * last three each tied to a manuscript id and user id, and for reading all of it back as one
 * ManuscriptDto.
 */
using Jalronor.PeerReview.Assignment.Domain.Model;

namespace Jalronor.Peerreview.MyAssignment.Infrastructure.Interface
{
    public interface IDemoRepo
    {
        ManuscriptDto GetManuscriptData(string manuscriptId, int UserId);
        bool AddManualscriptDetails(DummyAPIDto dtoDetails);
        bool AddManualscriptAuthor(DtoAuthors Authors, string ManualscriptId, int UserId);
        bool AddManualscriptReview(DToManualscriptReviewDeatils review, string ManualscriptId, int UserId);
        bool AddDummyAttachments(DToManualscriptAttachmentDeatils Attach, string ManualscriptId, int UserId);
    }
}
