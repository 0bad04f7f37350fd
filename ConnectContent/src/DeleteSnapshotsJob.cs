using System;
using System.Collections.Generic;
using System.Text;

using Connect.Scheduler;
using Connect.Logging;

namespace Connect.Content
{
    /// <summary>
    /// Object job for deleting snapshot for the given entities.
    /// </summary>
    public class DeleteSnapshotsJob : Job
    {
        #region Private Vars/Static Fields...

        /// <summary>
        /// The entities to delete the snapshots for.
        /// </summary>
        private const string ENTITY_IDS_PROPERTY = "EntityIds";

        /// <summary>
        /// The description of the job
        /// </summary>
        private const string DESCRIPTION = "Delete Snapshots";

        /// <summary>
        /// Delimiter used to create a string to store the list of entities
        /// </summary>
        private const char ENTITY_ID_DELIMETER = '|';

        #endregion

        #region Constructors...

        /// <summary>
        /// Basic Constructor
        /// </summary>
        /// <param name="entityIds">The list of entities to delete snapshots from</param>
        public DeleteSnapshotsJob(Guid[] entityIds)
            : base(JobPriority.Low, DESCRIPTION)
        {
            // The IDs must go into Properties rather than a field, because the de-serialization
            // constructor rebuilds the job from Properties alone.
            base.Properties.Add(ENTITY_IDS_PROPERTY, CreateEntityIdString(entityIds));
        }

        /// <summary>
        /// Constructor for de-serialization
        /// </summary>
        /// <param name="id"></param>
        /// <param name="description"></param>
        /// <param name="priority"></param>
        /// <param name="createTime"></param>
        /// <param name="properties"></param>
        public DeleteSnapshotsJob(Guid id, string description, JobPriority priority, DateTime createTime, Dictionary<string, string> properties)
            : base(id, description, priority, createTime, properties)
        {
        }

        #endregion

        #region Internal Methods/Constructors...

        /// <summary>
        /// Perform any work that the job is required to do
        /// </summary>
        protected override void OnExecute()
        {
            //get the files
            Guid[] _entityIds = ParseEntityIdString(Properties[ENTITY_IDS_PROPERTY]);

            // A failure on one entity is logged and skipped so the remaining entities are still
            // processed; such failures are not retried.
            foreach (Guid _entityId in _entityIds)
            {
                try
                {
                    Snapshots.DeleteSnapshots(_entityId);
                }
                catch (Exception ex)
                {
                    Logger.Warn(string.Format("Error deleting snapshots for Entity '{0}'", _entityId), ex);
                }
            }
        }

        /// <summary>
        /// Combine the given entity ids into a single string
        /// </summary>
        private string CreateEntityIdString(Guid[] entityIds)
        {
            // A null or empty list is stored as an empty string, which ParseEntityIdString turns
            // back into an empty array.
            if (entityIds == null || entityIds.Length == 0)
            {
                return string.Empty;
            }

            StringBuilder _entityIdBuilder = new StringBuilder();

            foreach (Guid _entityId in entityIds)
            {
                _entityIdBuilder.AppendFormat("{0}{1}", _entityId, ENTITY_ID_DELIMETER);
            }

            // Example: two IDs a and b give "a|b|" before trimming and "a|b" after. GUID text
            // never contains '|', so the delimiter is unambiguous.
            return _entityIdBuilder.ToString().TrimEnd(ENTITY_ID_DELIMETER);
        }

        /// <summary>
        /// Given the combined entity id string, parse the ids and return
        /// </summary>
        /// <param name="entityIdString">The combined entity id string</param>
        /// <returns>An array of the entity ids</returns>
        private Guid[] ParseEntityIdString(string entityIdString)
        {
            if (string.IsNullOrEmpty(entityIdString))
            {
                return new Guid[0];
            }

            // Empty segments from doubled delimiters fail to parse and are dropped in the loop
            // below.
            string[] _entityIdStrings = entityIdString.Split(ENTITY_ID_DELIMETER);

            // Read the file id strings in to a guid list
            List<Guid> _entityIds = new List<Guid>();
            Guid _fileId;
            foreach (string _entityIdString in _entityIdStrings)
            {
                try
                {
                    // Malformed entries are skipped silently, so a corrupted property deletes only
                    // the IDs that still parse.
                    _fileId = new Guid(_entityIdString);
                    _entityIds.Add(_fileId);
                }
                catch
                {
                    // Ignore invalid GUIDs               
                }
            }

            return _entityIds.ToArray();
        }

        #endregion
    }
}
