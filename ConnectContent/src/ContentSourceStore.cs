/*
 * Stores one content-source record (name, license key, remote-admin flag) in a SQL Server Compact
 * table through the MetaStore Transaction wrapper. Initialize creates the table when it is absent,
 * Add inserts a row, the three Update methods rewrite one column, and Get reads a row back into a
 * ContentSource. Each method opens its own Transaction, a writer for changes and a reader for Get,
 * and runs a single command bound to that transaction's connection and transaction. The update
 * statements have no WHERE clause, so they act on every row in the table.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using Connect.MetaStore;
using Connect.Utilities;


namespace Connect.Content
{
	/// <summary>
	///   Content Source Store
	/// </summary>
	internal class ContentSourceStore : IContentSourceStore, IStore
	{
        /// <summary>
        /// Add name , license key and remoteadmin information for Content Source
        /// </summary>
        /// <param name="name">Content Source Name</param>
        /// <param name="key">Content Source Key/License Key</param>
        /// <param name="remoteadmin">Content Source for RemoteAdmin</param>
        public void Add(string name, string key, bool remoteadmin)
        {
            // The command gets both the connection and the transaction from txn.Context, so the
            // insert runs inside this writer transaction and not on a separate connection.
            using (Transaction txn = new Transaction(TransactionRequirements.NewWriter, MetaStorage.Instance.Database))
            {
                //Create SqlCommand
                using (SqlCeCommand cmd = new SqlCeCommand(ContentSourceStore.SqlInsertContentSource, txn.Context.Connection, txn.Context.Transaction))
                {
                    cmd.Parameters.Add(NameParam, name);
                    cmd.Parameters.Add(KeyParam, key);
                    // RemoteAdmin is a BIT column; Convert.ToInt32 turns true into 1 and false
                    // into 0.
                    cmd.Parameters.Add(RemoteAdminParam, Convert.ToInt32(remoteadmin));
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Sets Name on every row of ContentSource; if Add has not run yet the table is empty, the
        /// update touches zero rows and the name is not stored.
        /// </summary>
        public void UpdateName(string name)
        {
            using (Transaction txn = new Transaction(TransactionRequirements.NewWriter, MetaStorage.Instance.Database))
            {
                DateTime now = DateTime.Now.ToUniversalTime();

                // Update the Object row
                using (SqlCeCommand cmd = new SqlCeCommand(ContentSourceStore.SqlUpdateNameContentSource, txn.Context.Connection, txn.Context.Transaction))
                {
                    cmd.Parameters.Add(NameParam, name);
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Writes the License column, which is where ContentSource.Key is kept; like UpdateName it
        /// changes every row and does nothing on an empty table.
        /// </summary>
        public void UpdateKey(string key)
        {
            using (Transaction txn = new Transaction(TransactionRequirements.NewWriter, MetaStorage.Instance.Database))
            {
                DateTime now = DateTime.Now.ToUniversalTime();

                // Update the Object row
                using (SqlCeCommand cmd = new SqlCeCommand(ContentSourceStore.SqlUpdateKeyContentSource, txn.Context.Connection, txn.Context.Transaction))
                {
                    cmd.Parameters.Add(KeyParam, key);
                    cmd.ExecuteNonQuery();
                }
            }
        }

        public void UpdateRemoteAdmin(bool remoteadmin)
        {
            using (Transaction txn = new Transaction(TransactionRequirements.NewWriter, MetaStorage.Instance.Database))
            {
                DateTime now = DateTime.Now.ToUniversalTime();

                // Update the Object row
                using (SqlCeCommand cmd = new SqlCeCommand(ContentSourceStore.SqlUpdateRemoteAdminContentSource, txn.Context.Connection, txn.Context.Transaction))
                {
                    cmd.Parameters.Add(RemoteAdminParam, remoteadmin);
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Get the Content Source Info
        /// </summary>
        /// <returns>ContentSources</returns>
        public ContentSource Get()
        {
            ContentSource csrc = null;
            // Reads use a NewReader transaction, so Get runs inside the same wrapper as the
            // writes.
            using (Transaction txn = new Transaction(TransactionRequirements.NewReader, MetaStorage.Instance.Database))
            {
                SqlCeCommand cmd = new SqlCeCommand(ContentSourceStore.SqlSelectContentSource, txn.Context.Connection, txn.Context.Transaction);
                using (SqlCeDataReader reader = cmd.ExecuteReader())
                {
                    // Only the first row is read; with an empty table Read returns false, csrc
                    // stays null and Get returns null, so callers must handle a missing record.
                    if (reader.Read())
                    {
                        csrc = GetContentSource(reader);
                    }
                    reader.Close();
                }
            }
            return csrc;
        }

        /// <summary>
        /// Reads columns by position, so the order here must follow the select list: 0 is Name, 1
        /// is License, 2 is RemoteAdmin. All three columns are NOT NULL, so GetString and
        /// GetBoolean do not meet DBNull values.
        /// </summary>
        private ContentSource GetContentSource(SqlCeDataReader dr)
        {
            String name = dr.GetString(0);
            String key = dr.GetString(1);
            bool remoteadmin = dr.GetBoolean(2);
            return new ContentSource(name, key, remoteadmin);
        }

        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="db"></param>
        public void Initialize(Database db)
        {
            // The table is created only when no table with this name exists; an existing table is
            // left as it is, so a later change to the CREATE statement does not alter databases
            // that already have the table.
            if (!Utilities.SqlCEUtil.TableExists(db.ConnectionString, ContentSourceStore.ContentSourceTableName))
            {
                using (Transaction txn = new Transaction(TransactionRequirements.NewWriter, MetaStorage.Instance.Database))
                {
                    using (SqlCeCommand cmd = new SqlCeCommand(ContentSourceStore.SqlCeCreateContentSourceTable, txn.Context.Connection, txn.Context.Transaction))
                    {
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Migrate
        /// </summary>
        /// <param name="db"></param>
        /// <param name="currentVer"></param>
        /// <param name="expectedVer"></param>
        public void Migrate(Database db, Version currentVer, Version expectedVer)
        {
        }

        /// <summary>
        /// Shutdown
        /// </summary>
        public void Shutdown() { }

        #region Private Members

        /// <summary>
        /// This name is used for the existence check only; the SQL strings below spell the table
        /// name out themselves and must be kept in step with it.
        /// </summary>
        private const string ContentSourceTableName = "ContentSource";
        /// <summary>
        /// The Key property is kept in the License column; all three columns are NVARCHAR(1024) or
        /// BIT and reject nulls.
        /// </summary>
        private static readonly string SqlCeCreateContentSourceTable = "CREATE TABLE ContentSource  ( " +
                                                                                        " Name            NVARCHAR(1024) NOT NULL, " +
                                                                                        "    License         NVARCHAR(1024) NOT NULL, " +
                                                                                        "    RemoteAdmin     BIT NOT NULL" +
                                                                                   " )";


        private static readonly string SqlInsertContentSource = "INSERT INTO ContentSource (Name, License, RemoteAdmin ) " +
                                                                             " VALUES " +
                                                                         " (@name, @license, @remoteadmin)";

        private static readonly string SqlUpdateNameContentSource = "UPDATE ContentSource SET "+
                                                                "Name = @name";

        private static readonly string SqlUpdateKeyContentSource = "UPDATE ContentSource SET " +
                                                               "License = @license";

        private static readonly string SqlUpdateRemoteAdminContentSource = "UPDATE ContentSource SET " +
                                                               "RemoteAdmin = @remoteadmin";

        private static readonly string SqlSelectContentSource= "Select Name, License, RemoteAdmin FROM ContentSource";


        /// <summary>
        /// These names must match the placeholders in the SQL strings exactly, or the commands will
        /// run with unbound parameters.
        /// </summary>
        private static readonly string NameParam = "@name";
        private static readonly string KeyParam = "@license";
        private static readonly string RemoteAdminParam = "@remoteadmin";

        #endregion

    }
}
