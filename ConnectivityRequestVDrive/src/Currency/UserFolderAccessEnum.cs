namespace Connectivity.Request.VDrive.Currency
{
    /// <summary>
    /// Enum that describes the user's access to a folder.
    /// </summary>
    public enum UserFolderAccessEnum
    {
        /// <summary>
        /// The user does not have any permissions to this folder.
        /// </summary>
        None,
        /// <summary>
        /// The user has write only permission to this folder.
        /// </summary>
        WriteOnly,
        /// <summary>
        /// The user has both read and write permissions to this folder.
        /// </summary>
        ReadAndWrite
    }
}
