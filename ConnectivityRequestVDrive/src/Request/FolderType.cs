namespace Connectivity.Request.VDrive.Request
{
    /// <summary>
    /// Represents the state of a folder.
    /// </summary>
    public enum FolderType
    {
        /// <summary>
        /// The folder is open.
        /// </summary>
        Open = 0,
        /// <summary>
        /// The folder is closed.
        /// </summary>
        Closed = 1
    }
}
