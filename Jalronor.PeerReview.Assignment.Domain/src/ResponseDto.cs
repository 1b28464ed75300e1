/*
 * Groups the response shapes for notifications, uploads, manuscript details and review metadata,
 * all as plain settable properties. ManuscriptDto is the only class that builds its child lists up
 * front, so its Authors, Attachments and Review can be added to at once, while Keywords there and
 * FileNames in MatadataDTO start null. Dates and durations are strings throughout.
 */
namespace Jalronor.PeerReview.Assignment.Domain.Model
{
    public class NotificationResponseDto
    {
        public string Title { get; set; }
        public string DueDate { get; set; }
        public string ManuscriptId { get; set; }
        public string InviteDate { get; set; }
        public string Journal { get; set; }
        public string CompletedDate { get; set; }
        public string AcceptedDate { get; set; }
        public string Status { get; set; }
        public string NotificationSent { get; set; }
    }
    public class UploadResponseDto
    {
        public string ReferenceNumber { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// A string rather than a bool, so callers compare its text instead of testing it directly.
        /// </summary>
        public string IsSuccess { get; set; }
    }

    public class ManuscriptDto
    {
        /// <summary>
        /// Defaults to 1, so every new instance carries that same id until one is assigned
        /// explicitly.
        /// </summary>
        public int Id { get; set; } = 1;
        public string Title { get; set; }
        public string Journal { get; set; }
        public string DueDate { get; set; }
        public int DaysLeft { get; set; }
        public string Abstract { get; set; }
        /// <summary>
        /// A list, whereas DummyAPIDto carries keywords as one string, so moving between the two
        /// needs an explicit split or join.
        /// </summary>
        public List<string> Keywords { get; set; }
        public string EditorNote { get; set; }
        public string SpecialIssue { get; set; }
        public string Url { get; set; }
        public string PublisherName { get; set; }
        public string InviteDate { get; set; }
        public string ManuscriptID { get; set; }
        public string SubmissionType { get; set; }
        public string Editor { get; set; }
        public string Type { get; set; }

        /// <summary>
        /// Starts as an empty list, so Add works on a fresh instance without a null check; the same
        /// holds for Attachments and Review.
        /// </summary>
        public List<AuthorDto> Authors { get; set; } = new List<AuthorDto>();
        public List<AttachmentDto> Attachments { get; set; } = new List<AttachmentDto>();
        public List<ReviewDto> Review { get; set; } = new List<ReviewDto>();
    }

    public class AttachmentDto
    {
        /// <summary>
        /// Defaults to 1 like ManuscriptDto.Id, so attachments built without setting it all carry
        /// the same id.
        /// </summary>
        public int FileId { get; set; } = 1;
        public string Name { get; set; }
        public string Size { get; set; }
        public string Icon { get; set; }
        public string Path { get; set; }
    }

    public class ReviewDto
    {
        public string Invitation { get; set; }
        public string Deadline { get; set; }
        public string EstimatedTime { get; set; }
    }

    public class AuthorDto
    {
        public string Name { get; set; }
        public string Affiliation { get; set; }
    }


    public class MatadataDTO
    {
        public string InvitationDate { get; set; }
        public string DueDate { get; set; }
        public string DueDateDiff { get; set; }
        public string EditorName {  get; set; }
        public string ReviewType { get; set; }
        public string EstimatedDays { get; set; }
        public string CompletedDate { get; set; }
        public string TimeInReview {  get; set; }
        public string AcceptedDate { get; set; }
        public List<string> FileNames { get; set; }
        public string Payload { get; set; }

    }
}
