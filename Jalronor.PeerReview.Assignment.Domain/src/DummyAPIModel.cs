/*
 * Describes a manuscript payload as nested plain objects: a top-level record holding three lists
 * of small child records for review details, attachments and authors. None of the classes has
 * logic, and none of the lists is initialized, so each stays null until assigned and readers must
 * check it before iterating.
 */
namespace Jalronor.PeerReview.Assignment.Domain.Model
{
    public class DummyAPIDto
    {
        public string Title { get; set; }
        public string Journal { get; set; }
        public int UserId { get; set; }
        public string DueDate { get; set; }
        /// <summary>
        /// A whole number kept beside DueDate; the class does not compute it from that string, so
        /// the two can disagree if only one is set.
        /// </summary>
        public int DayLeft { get; set; }
        public string Abstract { get; set; }
        public string Keyword { get; set; }
        public string EditorNote { get; set; }
        public string SpecialIssue { get; set; }
        public string EditorName { get; set; }
        public string Url { get; set; }
        public string Type {  get; set; }
        public string PublisherName {  get; set; }    
       public List<DToManualscriptReviewDeatils> dtoReviewScript { get; set; }

        public List<DToManualscriptAttachmentDeatils> dtoScriptAssignment { get; set; }

        public List<DtoAuthors> Author { get; set; }
        public string InviteDate { get; set; }
        public string ManuscriptId { get; set; }
        public string SubmissionType { get; set; }
    }
    public class DToManualscriptReviewDeatils
    {
        public string Invitation { get; set; }
        public string Deadline { get; set; }
        public string EstimatedTime { get; set; }


    }
    public class DToManualscriptAttachmentDeatils
    {
        public string Name { get; set; }
        public string Size { get; set; }
        public string Icon { get; set; }
        public int field { get; set; }
        public string path { get; set; }
    }
    public class DtoAuthors
    {
        public string Name { get; set; }
        public string Affiliation { get; set; }   
    }
}
