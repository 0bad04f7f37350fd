using System;

namespace Connect.Content
{
    /// <summary>
    /// Snapshot class is one thumbnail associated with an Entity. 
    /// </summary>
    public class Snapshot
    {
        private Guid m_Id = Guid.Empty;
        private Guid m_originalFileId = Guid.Empty;
        /// <summary>
        /// Snapshots.CreateSnapshot passes the image file path here; DeleteSnapshot deletes the folder
        /// that holds it.
        /// </summary>
        private string m_snapshotPath = null;
        private string m_description = string.Empty;
        /// <summary>
        /// Defaults to UTC to match the UTC time CreateSnapshot records, but the constructor always
        /// overwrites it with the value passed in.
        /// </summary>
        private DateTime m_createDate = DateTime.UtcNow;
        /// <summary>
        /// Kept as a string, separate from the image file in SnapshotPath.
        /// </summary>
        private string m_thumbnail = string.Empty;

        /// <summary>
        /// public constructor
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="originalFileId"></param>
        /// <param name="snapshotPath"></param>
        /// <param name="description"></param>
        /// <param name="createDate"></param>
        /// <param name="thumbnail"></param>
        public Snapshot(Guid Id,
                        Guid originalFileId,
                        string snapshotPath,
                        string description,
                        DateTime createDate,
                        string thumbnail)
        {
            m_Id = Id;
            m_originalFileId = originalFileId;
            m_snapshotPath = snapshotPath;
            m_description = description;
            m_createDate = createDate;
            m_thumbnail = thumbnail;
        }

        /// <summary>
        /// unique ID for the record
        /// </summary>
        public Guid Id
        {
            get
            {
                return m_Id;
            }
            set
            {
                m_Id = value;
            }
        }

        /// <summary>
        /// OriginalFileId
        /// </summary>
        public Guid OriginalFileId
        {
            get
            {
                return m_originalFileId;
            }
            set
            {
                m_originalFileId = value;
            }
        }

        /// <summary>
        /// file path of the snapshot file
        /// </summary>
        public string SnapshotPath
        {
            get
            {
                return m_snapshotPath;
            }
            set
            {
                m_snapshotPath = value;
            }
        }

        /// <summary>
        /// Snapshot Description
        /// </summary>
        public string Description
        {
            get
            {
                return m_description;
            }
            set
            {
                m_description = value;
            }
        }

        /// <summary>
        /// Snapshot creation date
        /// </summary>
        public DateTime CreateDate
        {
            get
            {
                return m_createDate;
            }
            set
            {
                m_createDate = value;
            }
        }

        /// <summary>
        /// thumbnail of the entity file at the time it was snapshotted
        /// </summary>
        public string Thumbnail
        {
            get { return m_thumbnail; }
            set { m_thumbnail = value; }
        }
    }
}
