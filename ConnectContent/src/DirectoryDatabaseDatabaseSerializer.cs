using System.IO;
using System.Linq;
using Connect.ChangeJournal;
using Connect.MetaStore;

namespace Connect.Content
{
    /// <summary>
    /// Used to save and retrieve the DirectoryDatabase object in the database
    /// </summary>
    public class DirectoryDatabaseDatabaseSerializer : IDirectoryDatabaseSerializer
    {
        /// <summary>
        /// Serialize the DirectoryDatabase object into the database
        /// </summary>
        /// <param name="directoryDatabase"></param>
        public void Serialize(DirectoryDatabase directoryDatabase)
        {
            IDirectoryDatabaseStore directoryDatabaseStore = MetaStorage.Instance.GetStore<IDirectoryDatabaseStore>();
            // Existing rows for the volume are removed before writing, so the store ends up
            // holding exactly the current records and no stale directories remain from an earlier
            // save.
            directoryDatabaseStore.DeleteAllRecordsByVolume(directoryDatabase.Volume);
            foreach (DirectoryDatabaseRecord directory in directoryDatabase.Records.Values)
                directoryDatabaseStore.AddRecord(directoryDatabase.Volume,directory);
        }
        /// <summary>
        /// Return the DirectoryDatabase object from the database for the given volume
        /// </summary>
        /// <param name="volume">Volume whose DirectoryDatabase needs to be returned</param>
        /// <returns>Returns the directory database object from the database</returns>
        public DirectoryDatabase Deserialize(DriveInfo volume)
        {
            IDirectoryDatabaseStore directoryDatabaseStore = MetaStorage.Instance.GetStore<IDirectoryDatabaseStore>();
            DirectoryDatabaseRecord[] directoryRecords = directoryDatabaseStore.GetAllRecordsByVolume(volume);
            // A missing or empty result yields null rather than an empty database, so callers must
            // check for null before use.
            if (directoryRecords == null || directoryRecords.Length == 0)
                return null;
            // Records are added one at a time through AddDirectory, so any rules it applies hold
            // for loaded data too.
            DirectoryDatabase directoryDatabase = new DirectoryDatabase(volume);
            foreach (DirectoryDatabaseRecord directoryRecord in directoryRecords)
                directoryDatabase.AddDirectory(directoryRecord);
            return directoryDatabase;
        }
    }
}
