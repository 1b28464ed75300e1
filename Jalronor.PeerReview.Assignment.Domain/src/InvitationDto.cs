/*
 * Flattens one review invitation, together with journal and publisher details and its progress
 * dates, into a single object of settable properties with no logic. Almost every value is a
 * string, dates and status flags included, so any comparison or parsing is left to the code that
 * reads it.
 */
namespace Jalronor.PeerReview.Assignment.Domain.Model
{
    public class InvitationDto
    {
        public int UserId { get; set; }
        public string Title { get; set; }
        public string DueDate { get; set; }
        public string ManuscriptId { get; set; }
        public string InviteDate { get; set; }
        public string SubmissionType { get; set; }
        public string EditorName { get; set; }
        public string Journal { get; set; }
        public string Publishername { get; set; }
        public string Url { get; set; }
        public string PublisherLogo { get; set; }
        public string ArticleImage { get; set; }
        public string DueLabel { get; set; }
        /// <summary>
        /// The only nullable number in this class: null means no value was given, which is distinct
        /// from zero.
        /// </summary>
        public decimal? ImpactFactor { get; set; }
        public string AcceptanceRate { get; set; }
        public string AccessType { get; set; }
        public string Issn { get; set; }
        public string Predatory { get; set; }
        public string ArticleType { get; set; }
        public string WebsiteLinkImage { get; set; }
        public string MailImage { get; set; }
        public string IproofUrl { get; set; }
       
        public string AcceptedDate { get; set; }
        public string CompletedDate { get; set; }
        public string Submission { get; set; }
        public string declineDate { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// A string here, unlike the bool IsManual on the co-reviewer types, so moving a value
        /// between them needs an explicit parse.
        /// </summary>
        public string IsManual { get; set; }
        public string IsStatus { get; set; }
        public string Acronym { get; set; }
        public string EditorNote { get; set; }
        public string PrintIssn { get; set; }
        public string OnlineIssn { get; set; }
        public string ReviewType {  get; set; }
    }
}
