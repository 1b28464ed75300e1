/*
 * Stores a user's unavailable dates as one string, alongside the id and email.
 */
namespace Jalronor.PeerReview.Assignment.Domain.Model
{
    public class calender
    {
        public int userId { get; set; }
        public string EmailId { get; set; }

        public string UnavailableDates { get; set; }


    }
}
