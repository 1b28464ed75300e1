/*
 * Pairs a user's id and email with another person's name, contact, institution and expertise
 * fields, all strings set freely with no validation or defaults.
 */
namespace Jalronor.PeerReview.Assignment.Domain.Model
{
    public class suggestcollegue
    {

        public int UserId { get; set; }
        public string UserEmail { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string MobileNumber { get; set; }
        public string degree { get; set; }
        public string Institution { get; set; }
        public string Expertise { get; set; }
        public string Keywords { get; set; }
        public string Description { get; set; }


    }

}
