/*
 * Models a reviewer dashboard: ReviewerDashboardDto combines one SummaryDto of counts with three
 * lists of per-manuscript rows for reviews, declines and co-reviews. The classes hold data only,
 * and nothing keeps the summary counts in step with the list contents, so whoever fills the object
 * must compute both. None of the lists is initialized, so each is null until assigned.
 */
namespace Jalronor.PeerReview.Assignment.Domain.Model
{
    public class SummaryDto
    {
        /// <summary>
        /// The two last-date values are strings while every other summary value is an int.
        /// </summary>
        public string Datelastagreed { get; set; }
        public int ReviewInProgress { get; set; }
        public int OutstandingInvitations { get; set; }
        public int TotalInvitation { get; set; }
        public int AgreedToReview { get; set; }
        public int DeclineToReview { get; set; }
        public int TotalCompletedreview { get; set; }
        public int SubmittedOnTime { get; set; }
        public string LastReviewSubmitted { get; set; }
        public int DaysToRespondInvitation { get; set; }
        public int DaystoCompleteReview { get; set; }
        public int DaysLate { get; set; }
        public int NoofReminders { get; set; }
        public int ManuscriptRating { get; set; }


        /// <summary>
        /// These five counts are independent ints; the class does not require them to add up to any
        /// other total here.
        /// </summary>
        public int Accept { get; set; }

        public int MajorRevision { get; set; }

        public int MinorRevision { get; set;}

        public int Reject {  get; set; }

        public int Revision {  get; set; }
    }

    public class ReviewerDto
    {
        public string Publishername { get; set; }
        public string ManuscriptId { get; set; }
        public string InviteDate { get; set; }
        public string AcceptedDate { get; set; }
        public string CompletedDate { get; set; }
        public int DayLate { get; set; }
        public int NoofReminder { get; set; }
        public string Recommendation { get; set; }
        public int ManuscriptRating { get; set; }
    }

    public class DeclineDto
    {
        public string Publishername { get; set; }
        public string ManuscriptId { get; set; }
        public string InviteDate { get; set; }
        public string DeclineDate { get; set; }
    }

    public class CoReviewDto
    {
        public string Publishername { get; set; }
        public string ManuaScriptId { get; set; }
        public string Name {  get; set; }
        public string StatusDate { get; set; }
        public string Status { get; set; }
    }

    public class ReviewerDashboardDto
    {
        /// <summary>
        /// Null on a new instance, like the three lists below it.
        /// </summary>
        public SummaryDto Summary { get; set; }
        public List<ReviewerDto> Reviewers { get; set; }
        public List<DeclineDto> Declines { get; set; }
        public List<CoReviewDto> CoReviews { get; set; }
    }
}
