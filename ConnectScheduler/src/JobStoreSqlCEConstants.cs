/*
 * SQL text and parameter names for a SQL CE table used as a persistent job queue. Every SELECT
 * returns the same six columns in the same order, so readers can take fields by position.
 */
namespace Connect.Scheduler
{
    class JobStoreSqlCEConstants
    {
        /// <summary>
        /// Properties is a binary IMAGE column, so job properties are stored as serialized bytes,
        /// and every column is NOT NULL.
        /// </summary>
        public static readonly string SqlCeCreateJobTable = "CREATE TABLE JobsQueue " +
                " (" +
                "  Id               UNIQUEIDENTIFIER NOT NULL, " +
                "  Description      NVARCHAR(1024) NOT NULL, " +
                "  Class            NVARCHAR(1024) NOT NULL, " +
                "  Priority         INT NOT NULL, " +
                "  CreateTime       DATETIME NOT NULL, " +
                "  Properties       IMAGE NOT NULL " +
                " )";

        public static readonly string JobsTableName = "JobsQueue";
        /// <summary>
        /// Each parameter name must match its placeholder in the statements below exactly, or the
        /// command will fail to bind it.
        /// </summary>
        public static readonly string JobIdParam = "@jobId";
        public static readonly string JobDescParam = "@jobDescription";
        public static readonly string JobClassParam = "@jobClass";
        public static readonly string JobPriorityParam = "@jobPriority";
        public static readonly string JobCreateTimeParam = "@jobCreateTime";
        public static readonly string JobPropsParam = "@jobProperties";
        public static readonly string TableNameParam = "@TableName";

        public static readonly string SqlSelectAllJobs = "SELECT Id, Description, Class, Priority, CreateTime, Properties FROM JobsQueue";

        public static readonly string SqlSelectAllJobsCreateTimeOrdered = "SELECT Id, Description, Class, Priority, CreateTime, Properties FROM JobsQueue Order By CreateTime ASC";
        /// <summary>
        /// Returns at most one row: the oldest job of the given priority whose CreateTime is not
        /// after the bound. With jobs at 10:00 and 10:05 and a bound of 10:02, only the 10:00 job
        /// qualifies.
        /// </summary>
        public static readonly string SqlSelectPrioritizedJob = "SELECT TOP(1) Id, Description, Class,  Priority, CreateTime, Properties " +
                                                        " FROM JobsQueue WHERE Priority=@jobPriority AND CreateTime<=@jobCreateTime Order By CreateTime ASC";

        /// <summary>
        /// Picks the oldest job regardless of priority or time bound.
        /// </summary>
        public static readonly string SqlSelectNextJob = "SELECT TOP(1) Id, Description, Class,  Priority, CreateTime, Properties " + 
                                                        " FROM JobsQueue ORDER BY CreateTime ASC";

        /// <summary>
        /// Matches Class by exact string, so callers must pass the same class text that was stored
        /// on insert.
        /// </summary>
        public static readonly string SqlSelectJobsByClass = "SELECT Id, Description, Class, Priority, CreateTime, Properties " +
                                                             " FROM JobsQueue WHERE Class=@jobClass";

        public static readonly string SqlInsertJob = "INSERT INTO JobsQueue (Id, Description, Class, Priority, CreateTime, Properties) VALUES " +
                                                        " (@jobId, @jobDescription, @jobClass, " + 
                                                        " @jobPriority, @jobCreateTime, @jobProperties)";

        public static readonly string SqlDeleteJob = "DELETE FROM JobsQueue WHERE Id = @jobId";

        /// <summary>
        /// Takes TableNameParam, whose value is JobsTableName, and returns a row only if that table
        /// exists, which allows creating it only when missing.
        /// </summary>
        public static readonly string SqlTableExists = "SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @TableName";

        public static readonly string SqlNumberOfJobs = "SELECT COUNT(Id) AS WaitingJobs FROM JobsQueue";
        /// <summary>
        /// Counts only jobs created on or before the bound, so jobs stamped in the future are left
        /// out.
        /// </summary>
        public static readonly string SqlNumberOfJobsByDate = "SELECT COUNT(Id) AS WaitingJobs FROM JobsQueue WHERE CreateTime<=@jobCreateTime";
    }
}
