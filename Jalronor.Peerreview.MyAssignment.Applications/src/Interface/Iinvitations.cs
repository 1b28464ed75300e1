/*
 * Declares the invitation operations: storing invitations, listing them by status, user and
 * manuscript, and sorting them. It also covers status counts, calendar data, upcoming deadlines,
 * notifications, colleague suggestions, and per-manuscript input and metadata records.
 */
using Jalronor.PeerReview.Assignment.Domain.Model;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace Jalronor.Peerreview.MyAssignment.Applications.Interface
{
    public interface Iinvitations
    {
        bool AddInvitations(List<InvitationDto> invi);
        List<InvitationDto> GetInvitation(string status, int UserId);

        List<InvitationDto> GetInvitationByManuscriptId(string status, int UserId, string ManuscriptId);
        List<InvitationDto> SortData(string column, string order, string status, int UserId);
        bool InsertSuggestCollegue(suggestcollegue Dto);
        Dictionary<string, int> GetStatusCounts(int UserId);
        bool InsertCalenderData(calender dto);
        calender GetCalenderData(int UserId, string EmailId);
        List<InvitationDto> GetUpcomingDeadline(int UserId);
        List<NotificationResponseDto> GetNotification(int UserId);
        bool InsertInputApiDetails(string referenceNo, string manuscriptId, int userId, string status);

        /// <summary>
        /// The returned Payload is JSON text; invitationServices rewrites it so that a nested
        /// "payload" string becomes a real JSON object.
        /// </summary>
        MatadataDTO GetMatadata(string manuscriptId, int userId);

        List<string> GetManuscriptId(int UserId);
        bool DeleteManuscriptData(string manuscriptId, int userId);
    }
}
