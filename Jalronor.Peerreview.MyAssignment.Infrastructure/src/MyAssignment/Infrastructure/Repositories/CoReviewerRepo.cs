/*
 * Reads and writes co-reviewer and review-history data through SQL Server stored procedures,
 * opening a fresh connection for each call. The three list readers walk a SqlDataReader row by row
 * and map NULL columns to 0, false or empty strings, so callers never see DBNull. InsertCoReviewer
 * makes one stored-procedure call per item inside an ambient TransactionScope, so the batch
 * commits only if every call succeeds. GetHistory loads a report with several result sets into a
 * DataSet and maps its tables, by position, into one dashboard object.
 */
using Jalronor.PeerReview.Assignment.Domain.Model;
using Jalronor.Peerreview.MyAssignment.Infrastructure.Interface;
using System.Data;
using Jalronor.PeerReview.Assignmen.Infrastructure.DataBase.Configuration;
using Microsoft.Data.SqlClient;
using System.Transactions;
namespace Jalronor.Peerreview.MyAssignment.Infrastructure.Repositories
{


    /// <summary>
    /// Holds no state other than the connection string, so its methods are independent and can be
    /// called in any order.
    /// </summary>
    public class CoReviewerRepo : ICoReviewer
    {
        /// <summary>
        /// Copied from the static Configuration.connection when the repository is constructed, so
        /// later changes to that static value do not reach an existing instance.
        /// </summary>
        private string _connectionString = Configuration.connection;
        /// <summary>
        /// Returns every row that spGetCoReviewwerForSelection produces; the procedure takes no
        /// parameters, and an empty result set gives an empty list, never null.
        /// </summary>
        public List<CoReviewerDTO> GetCoReviewer()
        {
            List<CoReviewerDTO> lst = new List<CoReviewerDTO>();
            using (var con = new SqlConnection(_connectionString))
            {
                con.Open();
                using (var cmd = new SqlCommand("spGetCoReviewwerForSelection ", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    SqlDataReader dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        // NULL columns fall back to defaults: CRUserId becomes 0, the text columns
                        // become empty strings, Rating becomes 0 and Availability becomes false,
                        // since Convert.ToBoolean(0) is false. A stored Availability of 1 becomes
                        // true. Only these six columns are read, so the DTO's other fields keep
                        // their defaults.
                        lst.Add(new CoReviewerDTO
                        {
                            crUserId = dr["CRUserId"] != DBNull.Value ? Convert.ToInt32(dr["CRUserId"]) : 0,
                            name = Convert.ToString(dr["Name"] == DBNull.Value ? string.Empty : dr["Name"]),
                            Keywords = Convert.ToString(dr["KeyWords"] == DBNull.Value ? string.Empty : dr["KeyWords"]),
                            Affiliation = Convert.ToString(dr["Affiliation"] == DBNull.Value ? string.Empty : dr["Affiliation"]),
                            Rating = Convert.ToDecimal(dr["Rating"] == DBNull.Value ? 0 : dr["Rating"]),
                            Availability = Convert.ToBoolean(dr["Availability"] == DBNull.Value ? 0 : dr["Availability"])

                        });
                    }
                    // Returning from inside the using blocks still disposes the command and the
                    // connection, which closes the connection.
                    return lst;
                }
            }
        }
        /// <summary>
        /// Inserts each item through spInsertCoReviewerInAssociate and returns true only when every
        /// call succeeds; an empty list runs no command and returns true.
        /// </summary>
        public bool InsertCoReviewer(List<CoReviewerDTO> list) {
            // SqlClient connections opened inside this scope enlist in its transaction unless the
            // connection string turns enlistment off. Because each item opens its own connection,
            // one transaction can span several connections. Disposing the scope without Complete
            // rolls back all the enlisted inserts.
            using var scope = new TransactionScope();
            foreach (var item in list)
            {
                using (var con = new SqlConnection(_connectionString))
                {
                    con.Open();
                    using (var cmd = new SqlCommand("spInsertCoReviewerInAssociate ", con))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        // AddWithValue infers each SQL type from the .NET value of the property,
                        // and no null property is turned into DBNull.Value here.
                        cmd.Parameters.AddWithValue("@Name", item.name);
                        cmd.Parameters.AddWithValue("@Orcid", item.Orcid);
                        cmd.Parameters.AddWithValue("@UserId", item.UserId);
                        cmd.Parameters.AddWithValue("@CRUserId", item.crUserId);
                        cmd.Parameters.AddWithValue("@Email", item.Email);
                        cmd.Parameters.AddWithValue("@Manuscript", item.Manuscript);
                        cmd.Parameters.AddWithValue("@Ismanual", item.IsManual);
                        cmd.Parameters.AddWithValue("@DueDate", item.DueDate);
                        cmd.Parameters.AddWithValue("@InviteDate", item.InviteDate);
                        cmd.Parameters.AddWithValue("@AcceptanceDate", item.AcceptanceDate);
                        cmd.Parameters.AddWithValue("@CompletedDate", item.CompletedDate);
                        cmd.Parameters.AddWithValue("@DeclineDate", item.DeclineDate);
                        cmd.Parameters.AddWithValue("@Submission", item.Submission);
                        cmd.Parameters.AddWithValue("@Status", item.Status);

                        try
                        {
                            cmd.ExecuteNonQuery();
                        }
                        catch (Exception ex) {
                            // On a failed call, the message goes to the console and false is
                            // returned before scope.Complete. The scope's disposal then rolls back
                            // the items this batch already inserted, and the remaining items are
                            // never attempted.
                            Console.WriteLine(ex.Message);
                            return false;
                        }
                       

                    }
                }
            
            }
            // Reached only when every item ran without an exception; marking the scope complete
            // lets its disposal at method exit commit all the inserts.
            scope.Complete();
            return true;
        }
        /// <summary>
        /// Lists the co-reviewer assignments that spCoreviewerList returns for the given UserId,
        /// with dates and status carried as strings instead of typed values.
        /// </summary>
        public List<dtoCoreviewerList> GetCoReviewerList(int UserId) {

            List< dtoCoreviewerList > lst = new List<dtoCoreviewerList>();
            using (var con = new SqlConnection(_connectionString))
            {
                con.Open();
                using (var cmd = new SqlCommand("spCoreviewerList", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@UserId", UserId);
                    SqlDataReader dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        // NULL text columns, including every date, become empty strings, and a
                        // NULL IsManual becomes false. Non-NULL dates are formatted by
                        // Convert.ToString, which uses the current culture.
                        lst.Add(new dtoCoreviewerList
                        {
                            UserId = dr["UserId"] != DBNull.Value ? Convert.ToInt32(dr["UserId"]) : 0,
                            Title = Convert.ToString(dr["Title"] == DBNull.Value ? string.Empty : dr["Title"]),
                            Publishername = Convert.ToString(dr["Publishername"] == DBNull.Value ? string.Empty : dr["Publishername"]),
                            Journal = Convert.ToString(dr["Journal"] == DBNull.Value ? string.Empty : dr["Journal"]),
                            ManuaScriptId = Convert.ToString(dr["ManuaScriptId"] == DBNull.Value ? string.Empty : dr["ManuaScriptId"]),
                            name = Convert.ToString(dr["name"] == DBNull.Value ? string.Empty : dr["name"]),
                            IsManual = Convert.ToBoolean(dr["IsManual"] == DBNull.Value ? false : dr["IsManual"]),
                            DueDate = Convert.ToString(dr["DueDate"] == DBNull.Value ? string.Empty : dr["DueDate"]),
                            InviteDate = Convert.ToString(dr["InviteDate"] == DBNull.Value ? string.Empty : dr["InviteDate"]),
                            AcceptanceDate = Convert.ToString(dr["AcceptanceDate"] == DBNull.Value ? string.Empty : dr["AcceptanceDate"]),
                            CompletedDate = Convert.ToString(dr["CompletedDate"] == DBNull.Value ? string.Empty : dr["CompletedDate"]),
                            Submission = Convert.ToString(dr["Submission"] == DBNull.Value ? string.Empty : dr["Submission"]),
                            DeclineDate = Convert.ToString(dr["DeclineDate"] == DBNull.Value ? string.Empty : dr["DeclineDate"]),
                            Status = Convert.ToString(dr["Status"] == DBNull.Value ? string.Empty : dr["Status"]),
                        }) ;
                    }
                    return lst;
                }
            }
        }
        public List<dtoCoreviewerList> GetCoReviewerListByManuscriptId(int UserId,string ManuscriptId)
        {

            List<dtoCoreviewerList> lst = new List<dtoCoreviewerList>();
            using (var con = new SqlConnection(_connectionString))
            {
                con.Open();
                using (var cmd = new SqlCommand("spGetCoreviewerByStatus", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@UserId", UserId);
                    cmd.Parameters.AddWithValue("@Status", ManuscriptId);
                    SqlDataReader dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        lst.Add(new dtoCoreviewerList
                        {
                            UserId = dr["UserId"] != DBNull.Value ? Convert.ToInt32(dr["UserId"]) : 0,
                            Title = Convert.ToString(dr["Title"] == DBNull.Value ? string.Empty : dr["Title"]),
                            Publishername = Convert.ToString(dr["Publishername"] == DBNull.Value ? string.Empty : dr["Publishername"]),
                            Journal = Convert.ToString(dr["Journal"] == DBNull.Value ? string.Empty : dr["Journal"]),
                            ManuaScriptId = Convert.ToString(dr["ManuaScriptId"] == DBNull.Value ? string.Empty : dr["ManuaScriptId"]),
                            name = Convert.ToString(dr["name"] == DBNull.Value ? string.Empty : dr["name"]),
                            IsManual = Convert.ToBoolean(dr["IsManual"] == DBNull.Value ? false : dr["IsManual"]),
                            DueDate = Convert.ToString(dr["DueDate"] == DBNull.Value ? string.Empty : dr["DueDate"]),
                            InviteDate = Convert.ToString(dr["InviteDate"] == DBNull.Value ? string.Empty : dr["InviteDate"]),
                            AcceptanceDate = Convert.ToString(dr["AcceptanceDate"] == DBNull.Value ? string.Empty : dr["AcceptanceDate"]),
                            CompletedDate = Convert.ToString(dr["CompletedDate"] == DBNull.Value ? string.Empty : dr["CompletedDate"]),
                            Submission = Convert.ToString(dr["Submission"] == DBNull.Value ? string.Empty : dr["Submission"]),
                            DeclineDate = Convert.ToString(dr["DeclineDate"] == DBNull.Value ? string.Empty : dr["DeclineDate"]),
                            Status = Convert.ToString(dr["Status"] == DBNull.Value ? string.Empty : dr["Status"]),
                        });
                    }
                    return lst;
                }
            }
        }
        /// <summary>
        /// Builds one user's dashboard from up to four result sets of spReviewsHistoryReport. A
        /// missing result set leaves its list empty, and Summary stays null when the first set is
        /// missing or has no rows, so callers must handle a null Summary.
        /// </summary>
        public ReviewerDashboardDto GetHistory(int userId)
        {
            // The lists start empty rather than null, so callers can enumerate them even when the
            // procedure returns fewer result sets.
            var result = new ReviewerDashboardDto
            {
                Summary = null,
                Reviewers = new List<ReviewerDto>(),
                Declines = new List<DeclineDto>(),
                CoReviews = new List<CoReviewDto>()
            };

            // The connection is never opened here because SqlDataAdapter.Fill opens a closed
            // connection itself and closes it again afterwards.
            using (var conn = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("spReviewsHistoryReport", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@UserId", userId);
                    using (var adapter = new SqlDataAdapter(cmd))
                    {
                        DataSet ds = new DataSet();
                        adapter.Fill(ds);

                        // --- Table 0: Summary ---
                        if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                        {
                            // Only the first summary row is used. NULL integer columns become 0,
                            // while a NULL Datelastagreed or LastReviewSubmitted becomes an empty
                            // string, because the indexer returns DBNull.Value, which is not null,
                            // and its ToString() is empty.
                            var row = ds.Tables[0].Rows[0];
                            result.Summary = new SummaryDto
                            {
                                Datelastagreed = row["Datelastagreed"]?.ToString(),
                                ReviewInProgress = row["ReviewInProgress"] != DBNull.Value
                                                   ? Convert.ToInt32(row["ReviewInProgress"]) : 0,
                                OutstandingInvitations = row["OutstandingInvitations"] != DBNull.Value
                                                   ? Convert.ToInt32(row["OutstandingInvitations"]) : 0,
                                TotalInvitation = row["TotalInvitation"] != DBNull.Value
                                                   ? Convert.ToInt32(row["TotalInvitation"]) : 0,
                                AgreedToReview = row["AgreedToReview"] != DBNull.Value
                                                   ? Convert.ToInt32(row["AgreedToReview"]) : 0,
                                DeclineToReview = row["DeclineToReview"] != DBNull.Value
                                                   ? Convert.ToInt32(row["DeclineToReview"]) : 0,
                                TotalCompletedreview = row["TotalCompletedreview"] != DBNull.Value
                                                   ? Convert.ToInt32(row["TotalCompletedreview"]) : 0,
                                SubmittedOnTime = row["SubmittedOnTime"] != DBNull.Value
                                                   ? Convert.ToInt32(row["SubmittedOnTime"]) : 0,
                                LastReviewSubmitted = row["LastReviewSubmitted"]?.ToString(),
                                DaysToRespondInvitation = row["DaysToRespondInvitation"] != DBNull.Value
                                                   ? Convert.ToInt32(row["DaysToRespondInvitation"]) : 0,
                                DaystoCompleteReview = row["DaystoCompleteReview"] != DBNull.Value
                                                   ? Convert.ToInt32(row["DaystoCompleteReview"]) : 0,
                                DaysLate = row["DaysLate"] != DBNull.Value
                                                   ? Convert.ToInt32(row["DaysLate"]) : 0,
                                NoofReminders = row["NoofReminders"] != DBNull.Value
                                                   ? Convert.ToInt32(row["NoofReminders"]) : 0,
                                ManuscriptRating = row["ManuscriptRating"] != DBNull.Value
                                                   ? Convert.ToInt32(row["ManuscriptRating"]) : 0,
                                Accept = row["Accept"] != DBNull.Value
                                                   ? Convert.ToInt32(row["Accept"]) : 0,
                                MajorRevision = row["MajorRevision"] != DBNull.Value
                                                   ? Convert.ToInt32(row["MajorRevision"]) : 0,
                                MinorRevision = row["MinorRevision"] != DBNull.Value
                                                   ? Convert.ToInt32(row["MinorRevision"]) : 0,
                                Reject = row["Reject"] != DBNull.Value
                                                   ? Convert.ToInt32(row["Reject"]) : 0,
                                Revision = row["Revision"] != DBNull.Value
                                                   ? Convert.ToInt32(row["Revision"]) : 0,

                            };
                        }

                        // --- Table 1: Reviewer List ---
                        if (ds.Tables.Count > 1)
                        {
                            // Each row of the second result set becomes one ReviewerDto. The
                            // column names must match exactly, for example DayLate here against
                            // DaysLate in the summary, because the DataRow indexer throws
                            // ArgumentException for a column that is not present.
                            foreach (DataRow row in ds.Tables[1].Rows)
                            {
                                result.Reviewers.Add(new ReviewerDto
                                {
                                    Publishername = row["Publishername"]?.ToString(),
                                    ManuscriptId = row["ManuscriptId"]?.ToString(),
                                    InviteDate = row["InviteDate"]?.ToString(),
                                    AcceptedDate = row["AcceptedDate"]?.ToString(),
                                    CompletedDate = row["CompletedDate"]?.ToString(),
                                    DayLate = row["DayLate"] != DBNull.Value ? Convert.ToInt32(row["DayLate"]) : 0,
                                    NoofReminder = row["NoofReminder"] != DBNull.Value ? Convert.ToInt32(row["NoofReminder"]) : 0,
                                    Recommendation = row["Recommendation"]?.ToString(),
                                    ManuscriptRating = row["ManuscriptRating"] != DBNull.Value ? Convert.ToInt32(row["ManuscriptRating"]) : 0
                                });
                            }
                        }

                        // --- Table 2: Declines ---
                        if (ds.Tables.Count > 2)
                        {
                            // Declines carry only text fields, so a NULL DeclineDate reaches the
                            // caller as an empty string.
                            foreach (DataRow row in ds.Tables[2].Rows)
                            {
                                result.Declines.Add(new DeclineDto
                                {
                                    Publishername = row["Publishername"]?.ToString(),
                                    ManuscriptId = row["ManuscriptId"]?.ToString(),
                                    InviteDate = row["InviteDate"]?.ToString(),
                                    DeclineDate = row["DeclineDate"]?.ToString()
                                });
                            }
                        }

                        // --- Table 3: CoReviews ---
                        if (ds.Tables.Count > 3)
                        {
                            // The fourth result set is read with the column name ManuaScriptId,
                            // spelled as shown, which differs from the ManuscriptId used in the
                            // second and third sets.
                            foreach (DataRow row in ds.Tables[3].Rows)
                            {
                                result.CoReviews.Add(new CoReviewDto
                                {
                                    Publishername = row["Publishername"]?.ToString(),
                                    ManuaScriptId = row["ManuaScriptId"]?.ToString(),
                                    Name = row["Name"]?.ToString(),
                                    StatusDate = row["StatusDate"]?.ToString(),
                                    Status = row["Status"]?.ToString()
                                });
                            }
                        }
                    }
                }
            }

            return result;
        }
    }
}
