/*
 * Declares the invitation data operations, nearly all scoped by a user id: invitations filtered by
 * status, per manuscript or sorted, status counts, calendar data, deadlines, notifications,
 * manuscript metadata and file names, and removal of a manuscript's data.
 */
using Jalronor.PeerReview.Assignment.Domain.Model;
using System.Collections.Generic;

namespace Jalronor.Peerreview.MyAssignment.Infrastructure.Interface
{
    public interface IinvitationRepo
    {
        bool AddInvitations(List<InvitationDto> invi);
        bool InsertInvitation(InvitationDto Dto);
        List<InvitationDto> GetInvitation(string status, int UserId);
        List<InvitationDto> GetInvitationByManuscriptId(string status, int UserId, string ManuscriptId);
        List<InvitationDto> SortData(string column, string order, string status, int UserId);
        bool InsertSuggestCollegue(suggestcollegue Dto);
        /// <summary>
        /// Returns one count per status string for the given user.
        /// </summary>
        Dictionary<string, int> GetStatusCounts(int UserId);
        bool InsertCalenderData(calender dto);
        calender GetCalenderData(int UserId, string EmailId);
        List<InvitationDto> GetUpcomingDeadline(int UserId);
        List<NotificationResponseDto> GetNotification(int UserId);
        /// <summary>
        /// Stores a reference number tied to a manuscript, user and status.
        /// </summary>
        bool InsertInputApiDetails(string referenceNo, string manuscriptId, int userId, string status);
        MatadataDTO GetMatadata(string manuscriptId, int userId);
        bool AddFileName(string fileName, string ManuscriptId);
        List<string> GetManuscriptId(int UserId);
        bool DeleteManuscriptData(string manuscriptId, int userId);
    }
}
