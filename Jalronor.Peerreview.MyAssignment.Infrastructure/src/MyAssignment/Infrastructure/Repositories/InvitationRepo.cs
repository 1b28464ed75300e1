/*
 * Reads and writes peer-review invitations, colleague suggestions, calendar entries, notifications
 * and file names in SQL Server. Each public method calls one stored procedure over a new
 * SqlConnection built from the configured connection string. Read methods map columns into DTOs,
 * turning DBNull into empty strings, or into null for the impact factor, so callers never see
 * DBNull. Write methods send null or blank inputs as DBNull and parse date strings into DateTime.
 * AddInvitations runs several InsertInvitation calls inside one TransactionScope, so a batch is
 * kept all together or not at all. Error handling varies by method: some log to a file and return
 * false, some print to the console and return false or rethrow, some let exceptions propagate, and
 * one returns a partial result.
 */
using Jalronor.PeerReview.Assignmen.Infrastructure.DataBase.Configuration;
using Jalronor.PeerReview.Assignment.Domain.Model;
using Jalronor.Peerreview.MyAssignment.Infrastructure.Interface;
using Microsoft.Data.SqlClient;
using System.Data;
using System.Transactions;
using Jalronor.Peerreview.MyAssignment.Utilities.Utilities;

namespace Jalronor.Peerreview.MyAssignment.Infrastructure.Repositories
{
    /// <summary>
    /// Keeps no per-call state. Every method opens its own SqlConnection, runs one stored procedure
    /// and disposes everything before it returns. The instance carries only the log path and the
    /// connection string, both captured when it is constructed.
    /// </summary>
    public class InvitationRepo: IinvitationRepo
    {
        /// <summary>
        /// Set once per instance by joining the configured log directory with a fixed file name.
        /// InsertInvitation and InsertInputApiDetails both append their entries to this one file.
        /// </summary>
        private readonly string LogFilePath = Path.Combine(Configuration.LogPath, "ReviewerOne_Assingment.txt");

        /// <summary>
        /// Copied from Configuration.connection when the repository is constructed. Every method
        /// builds a new SqlConnection from this copy, so changing the configured value later does
        /// not affect an existing instance.
        /// </summary>
        private string connection = Configuration.connection;


        /// <summary>
        /// Returns true only when every item was inserted. An empty list completes the scope and
        /// returns true with nothing written.
        /// </summary>
        public bool AddInvitations(List<InvitationDto> invi)
        {
            // Starts an ambient transaction before any insert. Each SqlConnection that
            // InsertInvitation opens inside it enlists automatically. All rows commit together
            // when Complete has been called, and they roll back when the scope is disposed without
            // it.
            using var scope = new TransactionScope();
            foreach(var r in invi)
            {
                // InsertInvitation turns SQL execution errors into false, so this check is what
                // triggers the rollback. With three items where the second fails, the first insert
                // is undone, the third is never tried, and the method returns false. An
                // unparseable date string throws instead of returning false; that exception also
                // leaves the scope uncompleted.
                if (!InsertInvitation(r))
                {
                    return false;
                }
            }
            // Reached only when no insert returned false. The commit itself happens when the scope
            // is disposed as the method returns.
            scope.Complete();
            return true;
        }
        /// <summary>
        /// Collects display metadata for one manuscript as seen by one user. Any exception is
        /// swallowed, including a failed Open or a missing column, so the caller cannot tell an
        /// error from an empty result. The caller gets the object with whatever was filled before
        /// the failure, and FileNames is never null.
        /// </summary>
        public MatadataDTO GetMatadata(string manuscriptId, int userId)
        {
            // FileNames is created up front so callers can iterate it even when no row is read or
            // the catch path is taken.
            var result = new MatadataDTO { FileNames = new List<string>() };

            try
            {
                using (var conn = new SqlConnection(connection))
                {
                    // Open sits inside the try, so a connection failure also ends in the unfilled
                    // result being returned.
                    conn.Open();
                    using (var cmd = new SqlCommand("spGetMetaDataByManuscripId", conn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("ManuscriptId", manuscriptId);
                        cmd.Parameters.AddWithValue("UserId", userId);

                        using (var reader = cmd.ExecuteReader())
                        {
                            // When the procedure yields several rows, each scalar field is
                            // overwritten, so the last row wins. File names from every row keep
                            // accumulating in FileNames.
                            while (reader.Read())
                            {
                                // Every column in this block follows the same pattern. DBNull
                                // becomes an empty string and any other value goes through
                                // Convert.ToString. Dates therefore arrive as text formatted by
                                // the current culture, not as DateTime values.
                                result.InvitationDate = Convert.ToString(reader["InviteDate"] == DBNull.Value ? string.Empty : reader["InviteDate"]);
                                result.DueDate = Convert.ToString(reader["DueDate"] == DBNull.Value ? string.Empty : reader["DueDate"]);
                                result.DueDateDiff = Convert.ToString(reader["DueDateDiff"] == DBNull.Value ? string.Empty : reader["DueDateDiff"]);
                                result.EditorName = Convert.ToString(reader["EditorName"] == DBNull.Value ? string.Empty : reader["EditorName"]);
                                result.ReviewType = Convert.ToString(reader["ReviewType"] == DBNull.Value ? string.Empty : reader["ReviewType"]);
                                result.EstimatedDays = Convert.ToString(reader["EstimatedDurationDays"] == DBNull.Value ? string.Empty : reader["EstimatedDurationDays"]);
                                result.CompletedDate = Convert.ToString(reader["CompletedDate"] == DBNull.Value ? string.Empty : reader["CompletedDate"]);
                                result.TimeInReview = Convert.ToString(reader["TimeInReview"] == DBNull.Value ? string.Empty : reader["TimeInReview"]);
                                result.AcceptedDate = Convert.ToString(reader["AcceptedDate"] == DBNull.Value ? string.Empty : reader["AcceptedDate"]);
                             


                              
                                // DBNull.ToString returns an empty string, so a NULL column fails
                                // the whitespace check below and adds nothing.
                                string fileNames = reader["UploadedFileNames"]?.ToString() ?? string.Empty;
                                if (!string.IsNullOrWhiteSpace(fileNames))
                                {
                                    // Splits the semicolon-joined list and drops empty pieces. For
                                    // example, "a.pdf;;b.docx;" adds exactly "a.pdf" and "b.docx".
                                    // Pieces are not trimmed, so "a.pdf; b.docx" keeps the leading
                                    // space on the second name, and duplicate names are kept.
                                    result.FileNames.AddRange(fileNames.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
                                }
                                result.Payload = Convert.ToString(reader["Payload"] == DBNull.Value ? string.Empty : reader["Payload"]);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Inserts one invitation through spInsertInvitationDetails and reports success as a bool.
        /// Only failures of the execute step are logged and turned into false. A failed Open or an
        /// unparseable date string throws to the caller instead. It can be called on its own or
        /// through AddInvitations, where its connection joins the ambient transaction.
        /// </summary>
        public bool InsertInvitation(InvitationDto Dto)
        {
            // A new Logs helper is created on each call; every line it writes goes to LogFilePath.
            Logs Logs = new Logs();
            using (var conn = new SqlConnection(connection))
            {
                // Opened outside the try, so a connection failure throws rather than returning
                // false. Under AddInvitations, this is the point where the connection enlists in
                // the transaction.
                conn.Open();
                using (var cmd = new SqlCommand("spInsertInvitationDetails", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Optional text fields share one mapping: a null property becomes DBNull, so
                    // the procedure receives SQL NULL. An empty string is sent as an empty string,
                    // not as NULL.
                    cmd.Parameters.AddWithValue("@Title", Dto.Title ?? (object)DBNull.Value);
                    cmd.Parameters.AddWithValue("@UserId", Dto.UserId);
                    // Dates travel as strings in the DTO. Null, empty or whitespace becomes
                    // DBNull; anything else is parsed by Convert.ToDateTime under the current
                    // culture. The same day-and-month text can therefore be read differently under
                    // different locales.
                    cmd.Parameters.AddWithValue("@DueDate", string.IsNullOrWhiteSpace(Dto.DueDate) ? DBNull.Value : Convert.ToDateTime(Dto.DueDate));
                    cmd.Parameters.AddWithValue("@ManuscriptId", Dto.ManuscriptId ?? (object)DBNull.Value);
                    cmd.Parameters.AddWithValue("@InviteDate", string.IsNullOrWhiteSpace(Dto.InviteDate) ? DBNull.Value : Convert.ToDateTime(Dto.InviteDate));
                    cmd.Parameters.AddWithValue("@SubmissionType", Dto.SubmissionType ?? (object)DBNull.Value);
                    cmd.Parameters.AddWithValue("@EditorName", Dto.EditorName ?? (object)DBNull.Value);
                    cmd.Parameters.AddWithValue("@Journal", Dto.Journal ?? (object)DBNull.Value);
                    cmd.Parameters.AddWithValue("@Publishername", Dto.Publishername ?? (object)DBNull.Value);
                    cmd.Parameters.AddWithValue("@Url", Dto.Url ?? (object)DBNull.Value);
                    cmd.Parameters.AddWithValue("@PublisherLogo", Dto.PublisherLogo ?? (object)DBNull.Value);
                    cmd.Parameters.AddWithValue("@ArticleImage", Dto.ArticleImage ?? (object)DBNull.Value);
                    cmd.Parameters.AddWithValue("@DueLabel", Dto.DueLabel ?? (object)DBNull.Value);
                    // The cast to object? boxes the nullable value first. A decimal? with no value
                    // becomes null and is replaced by DBNull, while a present value is sent as a
                    // decimal.
                    cmd.Parameters.AddWithValue("@ImpactFactor", (object?)Dto.ImpactFactor ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@AcceptanceRate", Dto.AcceptanceRate ?? (object)DBNull.Value);
                    cmd.Parameters.AddWithValue("@AccessType", Dto.AccessType ?? (object)DBNull.Value);
                    cmd.Parameters.AddWithValue("@Issn", Dto.Issn ?? (object)DBNull.Value);
                    cmd.Parameters.AddWithValue("@Predatory", Dto.Predatory ?? (object)DBNull.Value);
                    cmd.Parameters.AddWithValue("@ArticleType", Dto.ArticleType ?? (object)DBNull.Value);
                    cmd.Parameters.AddWithValue("@WebsiteLinkImage", Dto.WebsiteLinkImage ?? (object)DBNull.Value);
                    cmd.Parameters.AddWithValue("@MailImage", Dto.MailImage ?? (object)DBNull.Value);
                    cmd.Parameters.AddWithValue("@IproofUrl", Dto.IproofUrl ?? (object)DBNull.Value);

                    // These four dates follow the same blank-to-DBNull and culture-dependent
                    // parsing as DueDate. Like the others, they are parsed before the try block is
                    // entered.
                    cmd.Parameters.AddWithValue("@AcceptedDate", string.IsNullOrWhiteSpace(Dto.AcceptedDate) ? DBNull.Value : Convert.ToDateTime(Dto.AcceptedDate));
                    cmd.Parameters.AddWithValue("@CompletedDate", string.IsNullOrWhiteSpace(Dto.CompletedDate) ? DBNull.Value : Convert.ToDateTime(Dto.CompletedDate));
                    cmd.Parameters.AddWithValue("@Submission", string.IsNullOrWhiteSpace(Dto.Submission) ? DBNull.Value : Convert.ToDateTime(Dto.Submission));
                    cmd.Parameters.AddWithValue("@declineDate", string.IsNullOrWhiteSpace(Dto.declineDate) ? DBNull.Value : Convert.ToDateTime(Dto.declineDate));
                    // These six values are added as they stand, without the DBNull substitution
                    // used for the fields above.
                    cmd.Parameters.AddWithValue("@Status", Dto.Status);
                    cmd.Parameters.AddWithValue("@Acronym", Dto.Acronym);
                    cmd.Parameters.AddWithValue("@EditorNote", Dto.EditorNote);
                    cmd.Parameters.AddWithValue("@PrintIssn", Dto.PrintIssn);
                    cmd.Parameters.AddWithValue("@OnlineIssn", Dto.OnlineIssn);
                    cmd.Parameters.AddWithValue("@ReviewType", Dto.ReviewType);

                    // Only the logging and ExecuteNonQuery are inside this try. The catch
                    // therefore covers errors raised while the procedure runs; they are logged
                    // with the error message and returned as false.
                    try
                    {
                        Logs.LogToFile($"Executing spInsertInvitationDetails for ManuscriptId: {Dto.ManuscriptId}, UserId: {Dto.UserId}", LogFilePath);
                        cmd.ExecuteNonQuery();
                        Logs.LogToFile($"Insert invitation succeeded.",LogFilePath);
                        return true;
                    }
                    catch (Exception ex)
                    {
                        Logs.LogToFile($"Error in InsertInvitation: {ex.Message}", LogFilePath);
                        return false;
                    }
                }

            }
        }


        /// <summary>
        /// Lists invitations for one status and user from spGetInvitationData, one DTO per row, in
        /// the order the procedure returns them. No rows gives an empty list, and any failure
        /// propagates to the caller.
        /// </summary>
        public List<InvitationDto> GetInvitation(string status, int UserId)
        {
            List<InvitationDto> Info = new List<InvitationDto>();

            using(var conn = new SqlConnection(connection))
            {
                conn.Open();
                using(var cmd = new SqlCommand("spGetInvitationData", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The status text is sent as given, so it must match what the procedure
                    // filters on. The same text also selects the mapping branch below.
                    cmd.Parameters.AddWithValue("@status", status);
                    cmd.Parameters.AddWithValue("@UserId", UserId);
                    using(var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The branch is tested for each row but depends only on the arguments.
                            // With UserId 0 and status exactly "Invitation" (the comparison is
                            // case-sensitive), the mapping leaves out IproofUrl, IsManual and
                            // IsStatus, so that result set does not need those columns. Any other
                            // combination reads them, and a column missing from the result would
                            // make the indexer throw.
                            if (UserId == 0 && status == "Invitation")
                            {
                                // ImpactFactor is the only numeric field: a NULL stays null and
                                // any other value goes through Convert.ToDecimal. Every other
                                // column becomes a string, with DBNull turned into an empty
                                // string.
                                Info.Add(new InvitationDto
                                {
                                    Title = Convert.ToString(reader["Title"] == DBNull.Value ? string.Empty : reader["Title"]),
                                    DueDate = Convert.ToString(reader["DueDate"] == DBNull.Value ? string.Empty : reader["DueDate"]),
                                    ManuscriptId = Convert.ToString(reader["ManuscriptId"] == DBNull.Value ? string.Empty : reader["ManuscriptId"]),
                                    InviteDate = Convert.ToString(reader["InviteDate"] == DBNull.Value ? string.Empty : reader["InviteDate"]),
                                    SubmissionType = Convert.ToString(reader["SubmissionType"] == DBNull.Value ? string.Empty : reader["SubmissionType"]),
                                    EditorName = Convert.ToString(reader["EditorName"] == DBNull.Value ? string.Empty : reader["EditorName"]),
                                    Journal = Convert.ToString(reader["Journal"] == DBNull.Value ? string.Empty : reader["Journal"]),
                                    Publishername = Convert.ToString(reader["Publishername"] == DBNull.Value ? string.Empty : reader["Publishername"]),
                                    Url = Convert.ToString(reader["Url"] == DBNull.Value ? string.Empty : reader["Url"]),
                                    PublisherLogo = Convert.ToString(reader["PublisherLogo"] == DBNull.Value ? string.Empty : reader["PublisherLogo"]),
                                    ArticleImage = Convert.ToString(reader["ArticleImage"] == DBNull.Value ? string.Empty : reader["ArticleImage"]),
                                    DueLabel = Convert.ToString(reader["DueLabel"] == DBNull.Value ? string.Empty : reader["DueLabel"]),
                                    ImpactFactor = reader["ImpactFactor"] != DBNull.Value ? Convert.ToDecimal(reader["ImpactFactor"]) : null,
                                    AcceptanceRate = Convert.ToString(reader["AcceptanceRate"] == DBNull.Value ? string.Empty : reader["AcceptanceRate"]),
                                    AccessType = Convert.ToString(reader["AccessType"] == DBNull.Value ? string.Empty : reader["AccessType"]),
                                    Issn = Convert.ToString(reader["Issn"] == DBNull.Value ? string.Empty : reader["Issn"]),
                                    Predatory = Convert.ToString(reader["Predatory"] == DBNull.Value ? string.Empty : reader["Predatory"]),
                                    ArticleType = Convert.ToString(reader["ArticleType"] == DBNull.Value ? string.Empty : reader["ArticleType"]),
                                    WebsiteLinkImage = Convert.ToString(reader["WebsiteLinkImage"] == DBNull.Value ? string.Empty : reader["WebsiteLinkImage"]),
                                    MailImage = Convert.ToString(reader["MailImage"] == DBNull.Value ? string.Empty : reader["MailImage"]),
                                    Acronym = Convert.ToString(reader["Acronym"] == DBNull.Value ? string.Empty : reader["Acronym"]),
                                    EditorNote = Convert.ToString(reader["EditorNote"] == DBNull.Value ? string.Empty : reader["EditorNote"]),
                                    PrintIssn = Convert.ToString(reader["PrintIssn"] == DBNull.Value ? string.Empty : reader["PrintIssn"]),
                                    OnlineIssn = Convert.ToString(reader["OnlineIssn"] == DBNull.Value ? string.Empty : reader["OnlineIssn"]),
                                    ReviewType = Convert.ToString(reader["ReviewType"] == DBNull.Value ? string.Empty : reader["ReviewType"]),
                                    AcceptedDate = Convert.ToString(reader["AcceptedDate"] == DBNull.Value ? string.Empty : reader["AcceptedDate"]),
                                    CompletedDate = Convert.ToString(reader["CompletedDate"] == DBNull.Value ? string.Empty : reader["CompletedDate"]),


                                });
                            }
                            else
                            {
                                // Same mapping as the branch above, plus IproofUrl, IsManual and
                                // IsStatus, each with DBNull turned into an empty string.
                                Info.Add(new InvitationDto
                                {
                                    Title = Convert.ToString(reader["Title"] == DBNull.Value ? string.Empty : reader["Title"]),
                                    DueDate = Convert.ToString(reader["DueDate"] == DBNull.Value ? string.Empty : reader["DueDate"]),
                                    ManuscriptId = Convert.ToString(reader["ManuscriptId"] == DBNull.Value ? string.Empty : reader["ManuscriptId"]),
                                    InviteDate = Convert.ToString(reader["InviteDate"] == DBNull.Value ? string.Empty : reader["InviteDate"]),
                                    SubmissionType = Convert.ToString(reader["SubmissionType"] == DBNull.Value ? string.Empty : reader["SubmissionType"]),
                                    EditorName = Convert.ToString(reader["EditorName"] == DBNull.Value ? string.Empty : reader["EditorName"]),
                                    Journal = Convert.ToString(reader["Journal"] == DBNull.Value ? string.Empty : reader["Journal"]),
                                    Publishername = Convert.ToString(reader["Publishername"] == DBNull.Value ? string.Empty : reader["Publishername"]),
                                    Url = Convert.ToString(reader["Url"] == DBNull.Value ? string.Empty : reader["Url"]),
                                    PublisherLogo = Convert.ToString(reader["PublisherLogo"] == DBNull.Value ? string.Empty : reader["PublisherLogo"]),
                                    ArticleImage = Convert.ToString(reader["ArticleImage"] == DBNull.Value ? string.Empty : reader["ArticleImage"]),
                                    DueLabel = Convert.ToString(reader["DueLabel"] == DBNull.Value ? string.Empty : reader["DueLabel"]),
                                    ImpactFactor = reader["ImpactFactor"] != DBNull.Value ? Convert.ToDecimal(reader["ImpactFactor"]) : null,
                                    AcceptanceRate = Convert.ToString(reader["AcceptanceRate"] == DBNull.Value ? string.Empty : reader["AcceptanceRate"]),
                                    AccessType = Convert.ToString(reader["AccessType"] == DBNull.Value ? string.Empty : reader["AccessType"]),
                                    Issn = Convert.ToString(reader["Issn"] == DBNull.Value ? string.Empty : reader["Issn"]),
                                    Predatory = Convert.ToString(reader["Predatory"] == DBNull.Value ? string.Empty : reader["Predatory"]),
                                    ArticleType = Convert.ToString(reader["ArticleType"] == DBNull.Value ? string.Empty : reader["ArticleType"]),
                                    WebsiteLinkImage = Convert.ToString(reader["WebsiteLinkImage"] == DBNull.Value ? string.Empty : reader["WebsiteLinkImage"]),
                                    MailImage = Convert.ToString(reader["MailImage"] == DBNull.Value ? string.Empty : reader["MailImage"]),
                                    IproofUrl = Convert.ToString(reader["IproofUrl"] == DBNull.Value ? string.Empty : reader["IproofUrl"]),
                                    IsManual = Convert.ToString(reader["IsManual"] == DBNull.Value ? string.Empty : reader["IsManual"]),
                                    IsStatus = Convert.ToString(reader["IsStatus"] == DBNull.Value ? string.Empty : reader["IsStatus"]),
                                    Acronym = Convert.ToString(reader["Acronym"] == DBNull.Value ? string.Empty : reader["Acronym"]),
                                    EditorNote = Convert.ToString(reader["EditorNote"] == DBNull.Value ? string.Empty : reader["EditorNote"]),
                                    PrintIssn = Convert.ToString(reader["PrintIssn"] == DBNull.Value ? string.Empty : reader["PrintIssn"]),
                                    OnlineIssn = Convert.ToString(reader["OnlineIssn"] == DBNull.Value ? string.Empty : reader["OnlineIssn"]),
                                    ReviewType = Convert.ToString(reader["ReviewType"] == DBNull.Value ? string.Empty : reader["ReviewType"]),
                                    AcceptedDate = Convert.ToString(reader["AcceptedDate"] == DBNull.Value ? string.Empty : reader["AcceptedDate"]),
                                    CompletedDate = Convert.ToString(reader["CompletedDate"] == DBNull.Value ? string.Empty : reader["CompletedDate"]),
                                });
                            }

                        }
                    }

                }
            }
            // The connection and reader are disposed by their using blocks before this list is
            // returned.
            return Info;
        }
        /// <summary>
        /// Same row mapping as GetInvitation, but filtered by manuscript through
        /// spGetInvitationDataByManuscriptId. It always reads IproofUrl. It never assigns IsManual
        /// or IsStatus, so those two flags are not set on the returned DTOs.
        /// </summary>
        public List<InvitationDto> GetInvitationByManuscriptId(string status,int UserId,string ManuscriptId)
        {
            List<InvitationDto> Info = new List<InvitationDto>();
            using (var conn = new SqlConnection(connection))
            {
                conn.Open();
                using (var cmd = new SqlCommand("spGetInvitationDataByManuscriptId", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@status", status);
                    cmd.Parameters.AddWithValue("@UserId", UserId);
                    cmd.Parameters.AddWithValue("@ManuscriptId", ManuscriptId);
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            Info.Add(new InvitationDto
                            {
                                Title = Convert.ToString(reader["Title"] == DBNull.Value ? string.Empty : reader["Title"]),
                                DueDate = Convert.ToString(reader["DueDate"] == DBNull.Value ? string.Empty : reader["DueDate"]),
                                ManuscriptId = Convert.ToString(reader["ManuscriptId"] == DBNull.Value ? string.Empty : reader["ManuscriptId"]),
                                InviteDate = Convert.ToString(reader["InviteDate"] == DBNull.Value ? string.Empty : reader["InviteDate"]),
                                SubmissionType = Convert.ToString(reader["SubmissionType"] == DBNull.Value ? string.Empty : reader["SubmissionType"]),
                                EditorName = Convert.ToString(reader["EditorName"] == DBNull.Value ? string.Empty : reader["EditorName"]),
                                Journal = Convert.ToString(reader["Journal"] == DBNull.Value ? string.Empty : reader["Journal"]),
                                Publishername = Convert.ToString(reader["Publishername"] == DBNull.Value ? string.Empty : reader["Publishername"]),
                                Url = Convert.ToString(reader["Url"] == DBNull.Value ? string.Empty : reader["Url"]),
                                PublisherLogo = Convert.ToString(reader["PublisherLogo"] == DBNull.Value ? string.Empty : reader["PublisherLogo"]),
                                ArticleImage = Convert.ToString(reader["ArticleImage"] == DBNull.Value ? string.Empty : reader["ArticleImage"]),
                                DueLabel = Convert.ToString(reader["DueLabel"] == DBNull.Value ? string.Empty : reader["DueLabel"]),
                                ImpactFactor = reader["ImpactFactor"] != DBNull.Value ? Convert.ToDecimal(reader["ImpactFactor"]) : null,
                                AcceptanceRate = Convert.ToString(reader["AcceptanceRate"] == DBNull.Value ? string.Empty : reader["AcceptanceRate"]),
                                AccessType = Convert.ToString(reader["AccessType"] == DBNull.Value ? string.Empty : reader["AccessType"]),
                                Issn = Convert.ToString(reader["Issn"] == DBNull.Value ? string.Empty : reader["Issn"]),
                                Predatory = Convert.ToString(reader["Predatory"] == DBNull.Value ? string.Empty : reader["Predatory"]),
                                ArticleType = Convert.ToString(reader["ArticleType"] == DBNull.Value ? string.Empty : reader["ArticleType"]),
                                WebsiteLinkImage = Convert.ToString(reader["WebsiteLinkImage"] == DBNull.Value ? string.Empty : reader["WebsiteLinkImage"]),
                                MailImage = Convert.ToString(reader["MailImage"] == DBNull.Value ? string.Empty : reader["MailImage"]),
                                IproofUrl = Convert.ToString(reader["IproofUrl"] == DBNull.Value ? string.Empty : reader["IproofUrl"]),
                                Acronym = Convert.ToString(reader["Acronym"] == DBNull.Value ? string.Empty : reader["Acronym"]),
                                EditorNote = Convert.ToString(reader["EditorNote"] == DBNull.Value ? string.Empty : reader["EditorNote"]),
                                PrintIssn = Convert.ToString(reader["PrintIssn"] == DBNull.Value ? string.Empty : reader["PrintIssn"]),
                                OnlineIssn = Convert.ToString(reader["OnlineIssn"] == DBNull.Value ? string.Empty : reader["OnlineIssn"]),
                                ReviewType = Convert.ToString(reader["ReviewType"] == DBNull.Value ? string.Empty : reader["ReviewType"]),
                                AcceptedDate = Convert.ToString(reader["AcceptedDate"] == DBNull.Value ? string.Empty : reader["AcceptedDate"]),
                                CompletedDate = Convert.ToString(reader["CompletedDate"] == DBNull.Value ? string.Empty : reader["CompletedDate"]),
                            });
                        }
                    }
                }
            }
            return Info;
        }
        /// <summary>
        /// Returns invitations in the order spSortData produces from the column and order values.
        /// Both values are sent as ordinary parameters, so all ordering logic lives in the
        /// procedure. Errors are printed to the console and rethrown, so callers still receive the
        /// original exception.
        /// </summary>
        public List<InvitationDto> SortData(string column, string order, string status, int UserId)
        {
            List<InvitationDto> list = new List<InvitationDto>();
            using (SqlConnection conn = new SqlConnection(connection))
            {
                try
                {
                    conn.Open();
                    // The command is built without a connection, and one is attached just below.
                    // That connection must be set before ExecuteReader is called.
                    using (var cmd = new SqlCommand("spSortData"))
                    {
                        cmd.Connection = conn;
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@Status", status);
                        cmd.Parameters.AddWithValue("@UserId", UserId);
                        cmd.Parameters.AddWithValue("@Column", column);
                        cmd.Parameters.AddWithValue("@Order", order);
                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // Maps a narrower set of fields than GetInvitation. Acronym,
                                // EditorNote, PrintIssn, OnlineIssn, AcceptedDate, CompletedDate,
                                // IsManual and IsStatus are not assigned here.
                                list.Add(new InvitationDto
                                {
                                    Title = Convert.ToString(reader["Title"] == DBNull.Value ? string.Empty : reader["Title"]),
                                    DueDate = Convert.ToString(reader["DueDate"] == DBNull.Value ? string.Empty : reader["DueDate"]),
                                    ManuscriptId = Convert.ToString(reader["ManuscriptId"] == DBNull.Value ? string.Empty : reader["ManuscriptId"]),
                                    InviteDate = Convert.ToString(reader["InviteDate"] == DBNull.Value ? string.Empty : reader["InviteDate"]),
                                    SubmissionType = Convert.ToString(reader["SubmissionType"] == DBNull.Value ? string.Empty : reader["SubmissionType"]),
                                    EditorName = Convert.ToString(reader["EditorName"] == DBNull.Value ? string.Empty : reader["EditorName"]),
                                    Journal = Convert.ToString(reader["Journal"] == DBNull.Value ? string.Empty : reader["Journal"]),
                                    Publishername = Convert.ToString(reader["Publishername"] == DBNull.Value ? string.Empty : reader["Publishername"]),
                                    Url = Convert.ToString(reader["Url"] == DBNull.Value ? string.Empty : reader["Url"]),
                                    PublisherLogo = Convert.ToString(reader["PublisherLogo"] == DBNull.Value ? string.Empty : reader["PublisherLogo"]),
                                    ArticleImage = Convert.ToString(reader["ArticleImage"] == DBNull.Value ? string.Empty : reader["ArticleImage"]),
                                    DueLabel = Convert.ToString(reader["DueLabel"] == DBNull.Value ? string.Empty : reader["DueLabel"]),
                                    ImpactFactor = reader["ImpactFactor"] != DBNull.Value ? Convert.ToDecimal(reader["ImpactFactor"]) : null,
                                    AcceptanceRate = Convert.ToString(reader["AcceptanceRate"] == DBNull.Value ? string.Empty : reader["AcceptanceRate"]),
                                    AccessType = Convert.ToString(reader["AccessType"] == DBNull.Value ? string.Empty : reader["AccessType"]),
                                    Issn = Convert.ToString(reader["Issn"] == DBNull.Value ? string.Empty : reader["Issn"]),
                                    Predatory = Convert.ToString(reader["Predatory"] == DBNull.Value ? string.Empty : reader["Predatory"]),
                                    ArticleType = Convert.ToString(reader["ArticleType"] == DBNull.Value ? string.Empty : reader["ArticleType"]),
                                    WebsiteLinkImage = Convert.ToString(reader["WebsiteLinkImage"] == DBNull.Value ? string.Empty : reader["WebsiteLinkImage"]),
                                    MailImage = Convert.ToString(reader["MailImage"] == DBNull.Value ? string.Empty : reader["MailImage"]),
                                    IproofUrl = Convert.ToString(reader["IproofUrl"] == DBNull.Value ? string.Empty : reader["IproofUrl"]),
                                    ReviewType = Convert.ToString(reader["ReviewType"] == DBNull.Value ? string.Empty : reader["ReviewType"]),
                                });
                            }
                        }
                    }

                    return list;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    // A bare throw keeps the original stack trace after the message has been
                    // printed.
                    throw;
                }
            }
        }
        /// <summary>
        /// Saves one colleague suggestion through spInsertSuggestCollegue. Null text fields become
        /// SQL NULL. Errors from the execute step are printed and returned as false, while a failed
        /// Open throws.
        /// </summary>
        public bool InsertSuggestCollegue(suggestcollegue Dto)
        {
            using (var conn = new SqlConnection(connection))
            {
                conn.Open();
                using (var cmd = new SqlCommand("spInsertSuggestCollegue", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@UserId", Dto.UserId);
                    cmd.Parameters.AddWithValue("@UserEmail", Dto.UserEmail ?? (object)DBNull.Value);
                    cmd.Parameters.AddWithValue("@FirstName", Dto.FirstName ?? (object)DBNull.Value);
                    cmd.Parameters.AddWithValue("@LastName", Dto.LastName ?? (object)DBNull.Value);
                    cmd.Parameters.AddWithValue("@Email", Dto.Email ?? (object)DBNull.Value);
                    cmd.Parameters.AddWithValue("@MobileNumber", Dto.MobileNumber ?? (object)DBNull.Value);
                    cmd.Parameters.AddWithValue("@degree", Dto.degree ?? (object)DBNull.Value);
                    cmd.Parameters.AddWithValue("@Institution", Dto.Institution ?? (object)DBNull.Value);
                    cmd.Parameters.AddWithValue("@Expertise", Dto.Expertise ?? (object)DBNull.Value);
                    cmd.Parameters.AddWithValue("@Keywords", Dto.Keywords ?? (object)DBNull.Value);
                    cmd.Parameters.AddWithValue("@Description", Dto.Description ?? (object)DBNull.Value);
                    try
                    {
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                        return false;
                    }
                }
            }
        }
        /// <summary>
        /// Builds a map from status to count using spNumberofStatus. A status with no row is simply
        /// absent from the map, so callers must treat a missing key as zero themselves.
        /// </summary>
        public Dictionary<string, int> GetStatusCounts(int UserId)
        {
            var statusCounts = new Dictionary<string, int>();

            using (var con = new SqlConnection(connection))
            {
                con.Open();

                using (var cmd = new SqlCommand("spNumberofStatus", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@UserId", UserId);

                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // A NULL status becomes the empty-string key, because DBNull.ToString
                            // returns an empty string. A NULL count makes Convert.ToInt32 throw.
                            string status = reader["status"].ToString();
                            int count = Convert.ToInt32(reader["Count"]);
                            // Uses indexer assignment rather than Add, so a status repeated across
                            // rows replaces the earlier count instead of throwing; the last row
                            // wins.
                            statusCounts[status] = count;
                        }
                    }
                }
            }

            return statusCounts;
        }
        /// <summary>
        /// Stores a user's unavailable dates through spInsertCalenderData. UnavailableDates is
        /// passed as one value, exactly as the caller formatted it. Errors during execution are
        /// printed and returned as false; a failed Open throws.
        /// </summary>
        public bool InsertCalenderData(calender dto)
        {
          
            using (var conn = new SqlConnection(connection))
            {
                conn.Open();
                using (var cmd = new SqlCommand("spInsertCalenderData", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@UserId", dto.userId);
                    cmd.Parameters.AddWithValue("@EmailId", dto.EmailId ?? (object)DBNull.Value);
                    cmd.Parameters.AddWithValue("@UnavailableDates", dto.UnavailableDates ?? (object)DBNull.Value);
                    try
                    {
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                        return false;
                    }
                }
            }

        }
        /// <summary>
        /// Reads the calendar entry for a user and email from spGetCalenderData. Only the first row
        /// is used, and no row returns null, so callers must check for null before use. Errors are
        /// printed and rethrown.
        /// </summary>
        public calender GetCalenderData(int UserId, string EmailId)
        {
            using (var conn = new SqlConnection(connection))
            {
                conn.Open();
                using (var cmd = new SqlCommand("spGetCalenderData", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@UserId", UserId);
                    cmd.Parameters.AddWithValue("@EmailId", EmailId);
                    try
                    {
                        using (var reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                // A NULL UserId maps to 0. The two string columns use ?.ToString,
                                // and because DBNull.ToString returns an empty string, NULLs come
                                // back as empty strings rather than null. EmailId is filled from
                                // the UserEmail column.
                                return new calender
                                {
                                    userId = reader["UserId"] != DBNull.Value ? Convert.ToInt32(reader["UserId"]) : 0,
                                    EmailId = reader["UserEmail"]?.ToString(),
                                    UnavailableDates = reader["UnavailableDates"]?.ToString()
                                };
                            }
                            return null;
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Error: " + ex.Message);
                        throw;
                    }
                }
            }

        }


        /// <summary>
        /// Fetches rows from spGetUpcomingDeadline and maps only six columns: title, due date,
        /// manuscript id, journal, publisher name and status. Any time window or ordering comes
        /// from the procedure.
        /// </summary>
        public List<InvitationDto> GetUpcomingDeadline(int UserId)
        {
            List<InvitationDto> Info = new List<InvitationDto>();

            using(var conn = new SqlConnection(connection))
            {
                conn.Open();
                using (var cmd = new SqlCommand("spGetUpcomingDeadline", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@UserId", UserId);
                    using(var reader = cmd.ExecuteReader())
                    {
                        while(reader.Read())
                        {
                            Info.Add(new InvitationDto
                            {
                                Title = Convert.ToString(reader["Title"] == DBNull.Value ? string.Empty : reader["Title"]),
                                DueDate = Convert.ToString(reader["DueDate"] == DBNull.Value ? string.Empty : reader["DueDate"]),
                                ManuscriptId = Convert.ToString(reader["ManuscriptId"] == DBNull.Value ? string.Empty : reader["ManuscriptId"]),
                                Journal = Convert.ToString(reader["Journal"] == DBNull.Value ? string.Empty : reader["Journal"]),
                                Publishername = Convert.ToString(reader["Publishername"] == DBNull.Value ? string.Empty : reader["Publishername"]),
                                Status = Convert.ToString(reader["Status"] == DBNull.Value ? string.Empty : reader["Status"]),
                            });
                        }
                    }
                }
            }
            return Info;
        }

        /// <summary>
        /// Maps each row of spGetNotification into a NotificationResponseDto, turning DBNull into
        /// empty strings. NotificationSent is read as text whatever its column type. The list is
        /// returned from inside the using blocks, which still dispose the reader, command and
        /// connection.
        /// </summary>
        public List<NotificationResponseDto> GetNotification(int UserId)
        {
            List<NotificationResponseDto> resp = new List<NotificationResponseDto>();

            using (var conn = new SqlConnection(connection))
            {
                conn.Open();

                using (var cmd = new SqlCommand("spGetNotification", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@UserId", UserId);

                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            resp.Add(new NotificationResponseDto
                            {
                                Title = Convert.ToString(reader["Title"] == DBNull.Value ? string.Empty : reader["Title"]),
                                DueDate = Convert.ToString(reader["DueDate"] == DBNull.Value ? string.Empty : reader["DueDate"]),
                                ManuscriptId = Convert.ToString(reader["ManuscriptId"] == DBNull.Value ? string.Empty : reader["ManuscriptId"]),
                                InviteDate = Convert.ToString(reader["InviteDate"] == DBNull.Value ? string.Empty : reader["InviteDate"]),
                                Journal = Convert.ToString(reader["Journal"] == DBNull.Value ? string.Empty : reader["Journal"]),
                                CompletedDate = Convert.ToString(reader["CompletedDate"] == DBNull.Value ? string.Empty : reader["CompletedDate"]),
                                AcceptedDate = Convert.ToString(reader["AcceptedDate"] == DBNull.Value ? string.Empty : reader["AcceptedDate"]),
                                Status = Convert.ToString(reader["Status"] == DBNull.Value ? string.Empty : reader["Status"]),
                                NotificationSent = Convert.ToString(reader["NotificationSent"] == DBNull.Value ? string.Empty : reader["NotificationSent"]),

                            });
                        }
                    }
                    return resp;
                }
            }
        }


        /// <summary>
        /// Records one input API call for a manuscript and user through spInsertInputAPIDetails.
        /// Everything, including opening the connection, is inside the try. Any failure is logged
        /// with the user, manuscript and reference number and returns false instead of throwing.
        /// </summary>
        public bool InsertInputApiDetails(string referenceNo, string manuscriptId, int userId,string status)
        {
            Logs Logs = new Logs();
            try
            {
                using (var conn = new SqlConnection(connection))
                {
                    conn.Open();
                    using (var cmd = new SqlCommand("spInsertInputAPIDetails", conn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@ReferenceNo", referenceNo);
                        cmd.Parameters.AddWithValue("@ManuscriptId", manuscriptId);
                        cmd.Parameters.AddWithValue("@UserId", userId);
                        cmd.Parameters.AddWithValue("@Status", status);
                        cmd.ExecuteNonQuery();
                    }
                }
                // Written after the connection is disposed, so a success entry appears only once
                // the procedure has run without error.
                Logs.LogToFile($"InsertInputApiDetails successful for UserId: {userId}, ManuscriptId: {manuscriptId}, ReferenceNo: {referenceNo}", LogFilePath);
                return true;
            }
            catch (Exception ex)
            {
                Logs.LogToFile($"InsertInputApiDetails failed for UserId: {userId}, ManuscriptId: {manuscriptId}, ReferenceNo: {referenceNo}. Error: {ex.Message}", LogFilePath);
                return false;
            }
        }


        /// <summary>
        /// Stores a file name for a manuscript through spInsertFileNames. Every error, including a
        /// failed Open, is swallowed and returned as false without logging.
        /// </summary>
        public bool AddFileName(string fileName,string ManuscriptId)
        {
            try
            {
                using(var conn = new SqlConnection(connection))
                {
                    conn.Open();
                    using (var command = new SqlCommand("spInsertFileNames", conn))
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        command.Parameters.AddWithValue("FileNames", fileName);
                        command.Parameters.AddWithValue("ManuscriptId", ManuscriptId);
                        command.ExecuteNonQuery();
                    }
                }
                return true;
            }
            catch(Exception)
            {
                return false;
            }
        }

      


        /// <summary>
        /// Lists manuscript ids for a user in the order spGetManuscriptIdData returns them.
        /// </summary>
        public List<string> GetManuscriptId(int UserId)
        {
            List<string> manuscriptIds = new List<string>();
            using (var conn = new SqlConnection(connection))
            {
                conn.Open();

               
                using (SqlCommand command = new SqlCommand("spGetManuscriptIdData", conn))
                {
                   
                    command.CommandType = CommandType.StoredProcedure;  // Explicitly define it as a Stored Procedure

                    
                    command.Parameters.AddWithValue("@UserId", UserId);

                  
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // A NULL id is added as an empty string, so the list holds exactly one
                            // entry per row. It may therefore contain empty entries and
                            // duplicates.
                            string manuscriptId = reader["ManuscriptId"] != DBNull.Value ? reader["ManuscriptId"].ToString() : string.Empty;
                            manuscriptIds.Add(manuscriptId);
                        }
                    }
                }

                return manuscriptIds;
            }
        }


        /// <summary>
        /// Deletes manuscript data through spDeleteManuscriptData and returns true only when the
        /// reported row count is positive. If the procedure sets NOCOUNT ON, ExecuteNonQuery
        /// reports -1 and this returns false whatever was deleted. Exceptions propagate to the
        /// caller.
        /// </summary>
        public bool DeleteManuscriptData(string manuscriptId, int userId)
        {
            using (var conn = new SqlConnection(connection))
            {
                conn.Open();
                using (var command = new SqlCommand("spDeleteManuscriptData", conn))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.AddWithValue("@ManuscriptId", manuscriptId);
                    command.Parameters.AddWithValue("@userId", userId);
                    return command.ExecuteNonQuery() > 0;
                }
            }
        }

        public async Task<int> InsertOrUpdateFilesAsync(int userId, string manuscriptId, string filesName)
        {
            using var conn = new SqlConnection(connection);
            using var command = new SqlCommand("spInsertFiles", conn)
            {
                CommandType = CommandType.StoredProcedure
            };

            command.Parameters.Add(new SqlParameter("@UserId", SqlDbType.Int) { Value = userId });
            // A size of -1 declares nvarchar(max), so long manuscript ids and file-name lists are
            // not cut short by the parameter definition.
            command.Parameters.Add(new SqlParameter("@ManuscriptId", SqlDbType.NVarChar, -1) { Value = manuscriptId });
            command.Parameters.Add(new SqlParameter("@filesName", SqlDbType.NVarChar, -1) { Value = filesName });

            // Output-only parameter: its Value is filled in only after ExecuteNonQueryAsync has
            // completed.
            var resultParam = new SqlParameter("@Result", SqlDbType.Int)
            {
                Direction = ParameterDirection.Output
            };
            command.Parameters.Add(resultParam);

            try
            {
                // The connection is opened inside the try, so connection failures reported as
                // SqlException also map to -1.
                await conn.OpenAsync();
                await command.ExecuteNonQueryAsync();
            }
            catch (SqlException)
            {
                return -1;
            }

            // Unboxes straight to int, so the procedure has to assign @Result. A NULL output
            // arrives as DBNull, and this cast then throws InvalidCastException.
            return (int)resultParam.Value;
        }


    }
}
