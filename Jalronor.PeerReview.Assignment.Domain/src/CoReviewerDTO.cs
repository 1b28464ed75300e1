/*
 * Carries one co-reviewer entry as plain settable properties with no logic or validation; every
 * date is a string, so parsing happens wherever the object is filled or read.
 */
namespace Jalronor.PeerReview.Assignment.Domain.Model
{
    public class CoReviewerDTO
    {
        /// <summary>
        /// Kept separate from UserId; nothing in this class ties the two values together.
        /// </summary>
        public int crUserId { get; set; }
        public int UserId { get; set;}
        public string Email { get; set; }
        public string Manuscript { get; set;}

        public string Orcid { get; set; }
        public bool Availability { get; set; }
        public string name { get; set; }
        public string Keywords { get; set; }
        public string Affiliation { get; set; }
        public decimal Rating { get; set; }

        public bool IsManual { get; set; }

        public string DueDate { get; set; }
        public string InviteDate { get; set; }
        public string AcceptanceDate { get; set; }
        public string CompletedDate { get; set; }
        public string Submission { get; set; }
        public string DeclineDate { get; set; }
        public string Status { get; set; }
        


    }
}
