using System;
using System.IO;
using System.Drawing;
using Connect.MetaStore;
using Connect.Exceptions;
using Connect.Scheduler.MessageDataItems;

using Connect.Indexing;
using Connect.Utilities;

namespace Connect.Content
{
    /// <summary>
    /// Provides Snapshot services for ConnectSearch and ConnectSearch metadata
    /// </summary>
    public class Snapshots
    {
        /// <summary>
        /// Create snapshot for a Document
        /// </summary>
        /// <param name="thumbnail"></param>
        /// <param name="fileId"></param>
        /// <param name="description"></param>
        /// <returns></returns>
        public static Snapshot CreateSnapshot(Guid fileId, string description, Bitmap thumbnail)
        {
            ISnapshotStore _snapshotStore = MetaStorage.Instance.GetStore<ISnapshotStore>();

            //get flag for snapshot
            bool _entityHasSnapshots = _snapshotStore.HasSnapshots(fileId);

            //create snapshot
            Guid _snapshotID = GuidHelper.NewGuid();
            // Stored in UTC so snapshot dates compare consistently across servers and time zones.
            DateTime _now = DateTime.Now.ToUniversalTime();

            // Create the local Snapshot folder
            string _entitySnapshotDirPath = GetFileSnapshotDirectoryPath(fileId);
            DirectoryInfo _entityDirInfo = new DirectoryInfo(_entitySnapshotDirPath);
            if (!_entityDirInfo.Exists)
            {
                _entityDirInfo.Create();
            }

            //create folder for the new snapshotID
            string _newSnapshotDirPath = Path.Combine(_entitySnapshotDirPath, _snapshotID.ToString());
            DirectoryInfo _newSnapshotDirInfo = new DirectoryInfo(_newSnapshotDirPath);
            // Each snapshot gets a fresh GUID folder, so an existing folder means a collision;
            // throwing keeps another snapshot's image from being overwritten.
            if (_newSnapshotDirInfo.Exists)
            {
                throw new IndexingServiceException(IndexingServiceError.SnapshotDirectoryAlreadyExists, new string[0]);
            }
            _newSnapshotDirInfo.Create();

            //create snapshot
            string _snapshotImagePath = Path.Combine(_newSnapshotDirPath, "Snapshot.bmp");
            FileInfo _snapshotImageFile = new FileInfo(_snapshotImagePath);
            // The file name ends in .bmp and Save with no format argument writes the bitmap's own
            // raw format, so the extension and the actual encoding can differ.
            thumbnail.Save(_snapshotImagePath);

            // The image is written to disk before the record exists; if this call fails, the
            // folder and file stay behind with no record pointing to them.
            Snapshot _snapshot = _snapshotStore.CreateSnapshot(_snapshotID, fileId, description, _now, _snapshotImagePath);

            //if this is the first snapshot created, update the entity.
            if (!_entityHasSnapshots)
            {
                //queue for update
                ObjectJobQueue.Instance.Enqueue(new DirtyJob(fileId, string.Empty));
            }

            return _snapshot;
        }

        /// <summary>
        /// Get a list of snapshots for a file
        /// </summary>
        /// <param name="fileId"></param>
        /// <returns></returns>
        public static Snapshot[] GetSnapshots(Guid fileId)
        {
            ISnapshotStore _snapshotStore = MetaStorage.Instance.GetStore<ISnapshotStore>();
            return _snapshotStore.GetSnapshots(fileId);
        }

        /// <summary>
        /// Deletes a snapshot
        /// </summary>
        /// <param name="snapshotId">The snapshot ID</param>
        public static void DeleteSnapshot(Guid snapshotId)
        {
            ISnapshotStore _snapshotStore = MetaStorage.Instance.GetStore<ISnapshotStore>();

            //get the snapshot
            Snapshot _snapshot = _snapshotStore.GetSnapshot(snapshotId);
            // An unknown ID is treated as already deleted, so a repeated delete is a no-op.
            if (_snapshot == null)
            {                
                return;
            }

            //delete the record
            _snapshotStore.DeleteSnapshot(snapshotId);

            // SnapshotPath is the image file; its folder is the snapshot's own folder
            string _snapshotDirPath = Path.GetDirectoryName(_snapshot.SnapshotPath);

            //remove Read-Only attribute of the files under snapshot folder
            SetReadOnly(_snapshotDirPath, false, true);

            //delete the snapshot folder
            if (Directory.Exists(_snapshotDirPath))
            {
                Directory.Delete(_snapshotDirPath, true);
            }

            //update the flag of the entity object if no snapshot is left associated with this file
            if (!_snapshotStore.HasSnapshots(_snapshot.OriginalFileId))
            {
                ObjectJobQueue.Instance.Enqueue(new DirtyJob(_snapshot.OriginalFileId, string.Empty));
            }
        }
        
        /// <summary>
        /// Deletes snapshots for the given File
        /// </summary>
        /// <param name="fileId"></param>
        public static void DeleteSnapshots(Guid fileId)
        {
            ISnapshotStore _snapshotStore = MetaStorage.Instance.GetStore<ISnapshotStore>();

            // Captured before deletion so the entity is queued for re-indexing only if something
            // was actually removed.
            bool _entityHasSnapshots = _snapshotStore.HasSnapshots(fileId);
            _snapshotStore.DeleteSnapshots(fileId);

            //delete the local snapshot folder
            string _path = GetFileSnapshotDirectoryPath(fileId);

            //remove Read-Only attribute of the files under snapshot folder
            SetReadOnly(_path, false, true);

            DirectoryInfo _dirInfo = new DirectoryInfo(_path);
            if (_dirInfo.Exists)
            {
                _dirInfo.Delete(true);
            }

            //update the flag of the entity object
            if (_entityHasSnapshots)
            {
                ObjectJobQueue.Instance.Enqueue(new DirtyJob(fileId, string.Empty));
            }
        }

        /// <summary>
        /// Does the given file have snapshots?
        /// </summary>
        /// <param name="fileId"></param>
        /// <returns></returns>
        public static bool HasSnapshots(Guid fileId)
        {
            ISnapshotStore _snapshotStore = MetaStorage.Instance.GetStore<ISnapshotStore>();
            return _snapshotStore.HasSnapshots(fileId);            
        }

        /// <summary>
        /// Get how many files have snapshots.
        /// </summary>
        /// <returns></returns>
        public static int GetCountOfFilesWithSnapshots()
        {
            ISnapshotStore _snapshotStore = MetaStorage.Instance.GetStore<ISnapshotStore>();
            return _snapshotStore.GetCountOfFilesWithSnapshots();
        }

        /// <summary>
        /// Get the total count of snapshots.
        /// </summary>
        /// <returns></returns>
        public static int GetTotalSnapshotCount()
        {
            ISnapshotStore _snapshotStore = MetaStorage.Instance.GetStore<ISnapshotStore>();
            return _snapshotStore.GetTotalSnapshotCount();
        }

        /// <summary>
        /// Get local storage path for the given Entity
        /// </summary>
        /// <param name="fileId"> entity ID </param>
        /// <returns>default local storage Path</returns>
        private static string GetFileSnapshotDirectoryPath(Guid fileId)
        {
            string _location = Connect.FileStore.FileStoreConfig.Instance.SnapshotStore.Location;
            // Each file's snapshots live under the configured store location in a folder named by
            // the file ID; CreateSnapshot and DeleteSnapshots both depend on this layout.
            return Path.Combine(_location, fileId.ToString());
        }

        /// <summary>
        /// Set the given entity's read-only attributes to the given values
        /// </summary>
        /// <param name="dirPath"></param>
        /// <param name="isReadOnly"></param>
        /// <param name="recurse"></param>
        private static void SetReadOnly(string dirPath, bool isReadOnly, bool recurse)
        {
            DirectoryInfo _dirInfo = new DirectoryInfo(dirPath);
            if (!_dirInfo.Exists)
            {
                return;
            }

            if (recurse)
            {
                DirectoryInfo[] _dirs = _dirInfo.GetDirectories();
                foreach (DirectoryInfo _dir in _dirs)
                {
                    SetReadOnly(_dir.FullName, isReadOnly, true);
                }
            }

            //remove or set DIRECTORY ReadOnly
            //At least in NTFS filesystem Directory cannot be ReadOnly, regardless in NTFS security,
            //even if its content files can become ReadOnly, new files still can be created/added
            //to the directory. So set Directory ReadOnly is no use at all.
            _dirInfo.Attributes = _dirInfo.Attributes & ~(FileAttributes.ReadOnly);

            FileInfo[] _fileInfos = _dirInfo.GetFiles();
            foreach (FileInfo fileInfo in _fileInfos)
            {
                fileInfo.IsReadOnly = isReadOnly;
            }
        }
    }
}
