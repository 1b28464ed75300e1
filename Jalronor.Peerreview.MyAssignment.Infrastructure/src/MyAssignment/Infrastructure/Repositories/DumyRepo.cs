/*
 * Stores one manuscript with its authors, review deadlines and attachments through SQL Server
 * stored procedures, and reads the same data back as a ManuscriptDto. AddManualscriptDetails opens
 * an ambient TransactionScope, calls a single-row insert method for each child item and then
 * inserts the manuscript details, committing only when every step reports success. Each insert
 * method opens its own connection, and a failed command is logged to the console and becomes
 * false. GetManuscriptData loads four result sets into a DataSet and fills the DTO from them by
 * table position.
 */
using Jalronor.PeerReview.Assignment.Domain.Model;
using Jalronor.Peerreview.MyAssignment.Infrastructure.Interface;
using Jalronor.PeerReview.Assignmen.Infrastructure.DataBase.Configuration;
using Microsoft.Data.SqlClient;
using System.Data;
using System.Transactions;
namespace Jalronor.Peerreview.MyAssignment.Infrastructure.Repositories
{
    public class DumyRepo : IDemoRepo
    {
        /// <summary>
        /// Copied from Configuration.connection when the repository is constructed.
        /// </summary>
        private string Connection = Configuration.connection;
        /// <summary>
        /// The child rows are inserted before the details row, all keyed by dtoDetails.ManuscriptId
        /// and UserId. An empty Author, dtoReviewScript or dtoScriptAssignment collection simply
        /// skips its loop, and the first false from any loop stops the remaining inserts.
        /// </summary>
        public bool AddManualscriptDetails(DummyAPIDto dtoDetails)
        {
            // The authors, review rows, attachments and details are written together or not at all
            using var scope = new TransactionScope();
            string ManualscriptId = dtoDetails.ManuscriptId;
            foreach (var authors in dtoDetails.Author)
            {
                if (!AddManualscriptAuthor(authors, ManualscriptId, dtoDetails.UserId)) { 
                    return false;
                }

            }
            foreach (var Review in dtoDetails.dtoReviewScript)
            {
                if (!AddManualscriptReview(Review, ManualscriptId, dtoDetails.UserId))
                {
                    return false;
                }

            }
            foreach (var Attachments in dtoDetails.dtoScriptAssignment)
            {
                if (!AddDummyAttachments(Attachments, ManualscriptId, dtoDetails.UserId))
                {
                    return false;
                }

            }
            // These using declarations keep Con and cmd alive until the method returns; the braces
            // that follow only form plain blocks.
            using var Con = new SqlConnection(Connection);
            {
                Con.Open();
                using var cmd = new SqlCommand("spInsertManualscriptDetails", Con);
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Title", dtoDetails.Title);
                    cmd.Parameters.AddWithValue("@Journal", dtoDetails.Journal);
                    // Blank or whitespace date strings are sent as DBNull; other strings are
                    // parsed by Convert.ToDateTime under the current culture. An unparsable string
                    // throws FormatException outside the try block, so it escapes the method and
                    // the uncompleted scope rolls back the child rows.
                    cmd.Parameters.AddWithValue("@DueDate", string.IsNullOrWhiteSpace(dtoDetails.DueDate)? System.DBNull.Value : Convert.ToDateTime( dtoDetails.DueDate));
                    cmd.Parameters.AddWithValue("@DayLeft",dtoDetails.DayLeft);
                    cmd.Parameters.AddWithValue("@Abstract", dtoDetails.Abstract);
                    cmd.Parameters.AddWithValue("@Keyword", dtoDetails.Keyword);
                    cmd.Parameters.AddWithValue("@EditorNote",dtoDetails.EditorNote);
                    cmd.Parameters.AddWithValue("@UserId",dtoDetails.UserId);
                    cmd.Parameters.AddWithValue("@SpecialIssue", dtoDetails.SpecialIssue);
                    cmd.Parameters.AddWithValue("@url", dtoDetails.Url);
                    cmd.Parameters.AddWithValue("@PublisherName",dtoDetails.PublisherName);
                    cmd.Parameters.AddWithValue("@InviteDate", string.IsNullOrWhiteSpace(dtoDetails.InviteDate)?System.DBNull.Value: Convert.ToDateTime(dtoDetails.InviteDate));
                    cmd.Parameters.AddWithValue("@ManuscriptId", dtoDetails.ManuscriptId);
                    cmd.Parameters.AddWithValue("@EditorName", dtoDetails.EditorName);
                    cmd.Parameters.AddWithValue("@Type", dtoDetails.Type);
                    cmd.Parameters.AddWithValue("@SubmissionType", dtoDetails.SubmissionType);
                    try
                    {
                        cmd.ExecuteNonQuery();
                        // Complete only marks the scope; the commit happens when the scope is
                        // disposed at method exit.
                        scope.Complete();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        // A failure logs only the stack trace and returns false, and the
                        // uncompleted scope then rolls back the child rows inserted above.
                        Console.WriteLine(ex.StackTrace);
                        return false;
                    }
                    
                }
            }
          
        }
        public bool AddManualscriptAuthor(DtoAuthors Authors,string ManualscriptId,int UserId) {
            using (var Con = new SqlConnection(Connection))
            {
                Con.Open();
                using (var cmd = new SqlCommand("spInsertManualscriptAuthor", Con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Name", Authors.Name);
                    cmd.Parameters.AddWithValue("@UserId",UserId);
                    cmd.Parameters.AddWithValue("@ManuasccriptId", ManualscriptId);
                    cmd.Parameters.AddWithValue("@Affiliation", Authors.Affiliation);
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
          /// Inserts one review-deadline row. Each of the three date strings becomes DBNull when
          /// blank and is otherwise parsed by Convert.ToDateTime, whose FormatException is thrown
          /// before the try block and so is not turned into false.
          /// </summary>
          public bool AddManualscriptReview(DToManualscriptReviewDeatils review, string ManualscriptId, int UserId)
         {
                using (var Con = new SqlConnection(Connection))
                {
                    Con.Open();
                    using (var cmd = new SqlCommand("spInsertManualscriptReview", Con))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@Invitation", string.IsNullOrWhiteSpace(review.Invitation)? System.DBNull.Value: Convert.ToDateTime(review.Invitation));
                        cmd.Parameters.AddWithValue("@Deadline", string.IsNullOrWhiteSpace(review.Deadline) ? System.DBNull.Value : Convert.ToDateTime( review.Deadline));
                        cmd.Parameters.AddWithValue("@ManuasccriptId", ManualscriptId);
                        cmd.Parameters.AddWithValue("@UserId",UserId);
                        cmd.Parameters.AddWithValue("@EstimatedTime", string.IsNullOrWhiteSpace(review.EstimatedTime)? System.DBNull.Value: Convert.ToDateTime(review.EstimatedTime));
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
        public bool AddDummyAttachments(DToManualscriptAttachmentDeatils Attach, string ManualscriptId,int UserId) {
            using (var Con = new SqlConnection(Connection))
            {
                Con.Open();
                using (var cmd = new SqlCommand("spInsertManualscriptAssignment", Con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Icon", Attach.Icon);
                    cmd.Parameters.AddWithValue("@ManualscriptId", ManualscriptId);
                    cmd.Parameters.AddWithValue("@UserId", UserId);
                    cmd.Parameters.AddWithValue("@Size", Attach.Size);
                    cmd.Parameters.AddWithValue("@Name", Attach.Name);
                    cmd.Parameters.AddWithValue("@Field",Attach.field);
                    cmd.Parameters.AddWithValue("@Path", Attach.path);
                    try
                    {
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message) ;
                        return false;
                    }
                }
            }
        }
        /// <summary>
        /// Reads a manuscript back by id and user, expecting attachments, reviews, authors and
        /// details as result sets 0 to 3. A missing result set leaves that part of the DTO
        /// untouched, and the connection is opened and closed by Fill.
        /// </summary>
        public ManuscriptDto GetManuscriptData(string manuscriptId,int UserId)
        {
            ManuscriptDto manuscript = new ManuscriptDto();

            using (var conn = new SqlConnection(Connection))
            {
                using (var cmd = new SqlCommand("spGetManuscriptdata", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@ManuscriptId", manuscriptId);
                    cmd.Parameters.AddWithValue("@UserId", UserId);
                    using (var adapter = new SqlDataAdapter(cmd))
                    {
                        DataSet ds = new DataSet();
                        adapter.Fill(ds);

                        
                        if (ds.Tables.Count > 0)
                        {
                            foreach (DataRow row in ds.Tables[0].Rows)
                            {
                                // Every attachment gets FileId 1 whatever its row holds. NULL
                                // columns become empty strings because DBNull.ToString() returns
                                // an empty string.
                                manuscript.Attachments.Add(new AttachmentDto
                                {
                                    Name = row["Name"].ToString(),
                                    Size = row["Size"].ToString(),
                                    Icon = row["Icon"].ToString(),
                                    Path = row["Path"].ToString(),
                                    FileId = 1
                                });
                            }
                        }
                        if (ds.Tables.Count>1)
                        {
                            if (ds.Tables[1].Rows.Count > 0)
                            {
                                foreach (DataRow row in ds.Tables[1].Rows)
                                {
                                    manuscript.Review.Add(new ReviewDto
                                    {
                                        Invitation = row["Invitation"].ToString(),
                                        Deadline = row["Deadline"].ToString(),
                                        EstimatedTime = row["EstimatedTime"].ToString(),
                                    });
                                }
                            }
                        }
                        if (ds.Tables.Count > 2)
                        {
                            
                                foreach (DataRow row in ds.Tables[2].Rows)
                                {
                                    manuscript.Authors.Add(new AuthorDto
                                    {
                                        Name = row["Name"].ToString(),
                                        Affiliation = row["Affiliation"].ToString()
                                    });
                                }
                            
                        }
                        if (ds.Tables.Count > 3)
                        {
                            if (ds.Tables[3].Rows.Count > 0)
                            {
                                // Only the first details row is read. DayLeft must not be NULL,
                                // since Convert.ToInt32 throws InvalidCastException on DBNull.
                                var row = ds.Tables[3].Rows[0];
                                manuscript.Title = row["Title"].ToString();
                                manuscript.Journal = row["Journal"].ToString();
                                manuscript.DueDate = row["DueDate"].ToString();
                                manuscript.DaysLeft = Convert.ToInt32(row["DayLeft"]);
                                manuscript.Abstract = row["Abstract"].ToString();
                                // Keywords are split on commas without trimming, so a stored "a,
                                // b" gives "a" and " b", and an empty value gives a list holding
                                // one empty string.
                                manuscript.Keywords = row["Keyword"].ToString()?.Split(',').ToList();
                                manuscript.EditorNote = row["EditorNote"].ToString();
                                manuscript.SpecialIssue = row["SpecialIssue"].ToString();
                                manuscript.Url = row["url"].ToString();
                                manuscript.PublisherName = row["PublisherName"].ToString();
                                manuscript.InviteDate = row["InviteDate"].ToString();
                                // The id comes from the method argument, not from the result set.
                                manuscript.ManuscriptID = manuscriptId; ;
                                manuscript.SubmissionType = row["SubmissionType"].ToString();
                                manuscript.Editor = row["EditorName"].ToString();
                                manuscript.Type = row["Type"].ToString(); ;

                            }
                        }


                    }
                }
            }

            return manuscript;

        }
            
    }
}
