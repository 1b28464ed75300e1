/*
 * Serves invitation, calendar, notification and manuscript requests by forwarding each one to the
 * injected IinvitationRepo. Only GetMatadata does more. It takes the stored record and parses its
 * Payload as a JSON object. Where that object's "payload" member is itself JSON text, possibly
 * escaped twice, it swaps that text for the parsed object. Callers then get one nested JSON
 * document rather than a string inside a string.
 */
using Jalronor.Peerreview.MyAssignment.Applications.Interface;
using Jalronor.Peerreview.MyAssignment.Infrastructure.Interface;
using Jalronor.PeerReview.Assignment.Domain.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace Jalronor.Peerreview.MyAssignment.Applications.Service
{
    public class invitationServices : Iinvitations
    {
        /// <summary>
        /// The repository that every call goes through; it is set once by the constructor.
        /// </summary>
        private readonly IinvitationRepo _invi;
        public invitationServices(IinvitationRepo invi)
        {
            _invi = invi;
        }
        public bool AddInvitations(List<InvitationDto> invi)
        {
            return _invi.AddInvitations(invi);
        }
        public List<InvitationDto> GetInvitation(string status,int UserId)
        {
         return _invi.GetInvitation(status,UserId);
        }

        public List<InvitationDto> GetInvitationByManuscriptId(string status, int UserId,string ManuscriptId)
        {
            return _invi.GetInvitationByManuscriptId(status, UserId, ManuscriptId);
        }

        /// <summary>
        /// The arguments pass through in the same order; the repository decides how column and
        /// order are interpreted.
        /// </summary>
        public List<InvitationDto> SortData(string column, string order, string status, int UserID)
        {

            return _invi.SortData(column, order, status, UserID);
        }
        public bool InsertSuggestCollegue(suggestcollegue Dto)
        {
           return _invi.InsertSuggestCollegue(Dto);
        }
        public Dictionary<string, int> GetStatusCounts(int UserId)
        {
            return _invi.GetStatusCounts(UserId);
        }
        public bool InsertCalenderData(calender dto)
        {
            return _invi.InsertCalenderData(dto);
        }
        public calender GetCalenderData(int UserId, string EmailId)
        {
            return _invi.GetCalenderData(UserId, EmailId);
        }
        public List<InvitationDto> GetUpcomingDeadline(int UserId)
        {
            return _invi.GetUpcomingDeadline(UserId);
        }
        public List<NotificationResponseDto> GetNotification(int UserId)
        {
            return _invi.GetNotification(UserId);
        }

        public bool InsertInputApiDetails(string referenceNo, string manuscriptId, int userId, string status)
        {
            return _invi.InsertInputApiDetails(referenceNo, manuscriptId, userId, status);
        }

        public List<string> GetManuscriptId(int UserId)
        {
            return _invi.GetManuscriptId(UserId);
        }

        public bool DeleteManuscriptData(string manuscriptId, int userId)
        {
            return _invi.DeleteManuscriptData(manuscriptId, userId);
        }


        /// <summary>
        /// Payload must be JSON object text, since JObject.Parse throws on anything else. A null
        /// record from the repository fails at the Payload access. If "payload" is missing or is
        /// not a string, the JSON is only re-serialized without indentation.
        /// </summary>
        public MatadataDTO GetMatadata(string manuscriptId, int userId)
        {
            // Suppose the member's text, after the outer parse, reads {\"a\":1} with literal
            // backslashes. It is wrapped in quotes and read as a JSON string, giving {"a":1}.
            // Payload then becomes {"payload":{"a":1}}. Text that already reads {"a":1} skips the
            // unescape step.
            MatadataDTO list = _invi.GetMatadata(manuscriptId, userId);

            // Parse the JSON string into a JObject
            JObject jsonObject = JObject.Parse(list.Payload);


            // Check if the "payload" property exists and holds a string
            if (jsonObject["payload"] != null && jsonObject["payload"].Type == JTokenType.String)
            {
                // Get the payload string
                string payloadString = jsonObject["payload"].ToString();

                // A payload escaped twice still holds its quotes as \": unescape it once more, as the JSON string it is
                if (payloadString.TrimStart().StartsWith("{\\"))
                    payloadString = JsonConvert.DeserializeObject<string>("\"" + payloadString + "\"");

                // Parse the cleaned payload string
                JObject payloadObject = JObject.Parse(payloadString);

                // Replace the old payload value with the parsed object
                jsonObject["payload"] = payloadObject;

                
            }

            // Get the JSON without indentation
            list.Payload = jsonObject.ToString(Formatting.None);

            // The same DTO instance is returned with only Payload overwritten; its other fields
            // come back as the repository set them.
            return list;
        }
     

    }
}
