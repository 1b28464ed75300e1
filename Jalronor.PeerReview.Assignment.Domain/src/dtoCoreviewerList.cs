/*
 * Describes one co-reviewer list row: manuscript and journal identifiers plus invitation,
 * acceptance, completion and decline dates, all held as strings, with IsManual the only bool. It
 * carries data only, with no defaults or checks.
 */
namespace Jalronor.PeerReview.Assignment.Domain.Model
{
    public class dtoCoreviewerList
    {
        public int UserId { get; set; }
        public string Title { get; set; }
        public string Publishername { get; set; }
        public string Journal { get; set; }
        public string ManuaScriptId { get; set; }
        public string name { get; set; } 
        public bool IsManual { get; set; }
        public string DueDate { get; set; }
        public string InviteDate { get; set; }
        public string AcceptanceDate {  get; set; }
        public string CompletedDate {  get; set; }
        public string Submission { get; set; }
        public string DeclineDate { get; set; }
        public string Status { get; set; }
        

    }
}
