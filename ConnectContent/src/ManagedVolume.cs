using System.IO;

namespace Connect.Content
{
    /// <summary>
    /// Represents a volume that we have a bookmark for.
    /// </summary>
    public class ManagedVolume
    {
        private long m_bookmarkId;
        private DriveInfo m_volume;

        /// <summary>
        /// The bookmark id is stored as given and never changed afterwards; both values are exposed
        /// read-only.
        /// </summary>
        public ManagedVolume(DriveInfo volume, long bookmarkId)
        {
            m_volume = volume;
            m_bookmarkId = bookmarkId;
        }

        public long BookmarkId
        {
            get { return m_bookmarkId; }
        }

        public DriveInfo Volume
        {
            get { return m_volume; }
        }
    }
}
