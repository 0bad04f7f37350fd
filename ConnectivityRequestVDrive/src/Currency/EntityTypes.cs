namespace Connectivity.Request.VDrive.Currency
{
    using System;

    /// <summary>
    /// Values are distinct bits so they can be combined and tested with bitwise AND. For example,
    /// Folder | File gives 3, and All gives 7. There is no zero member, so a zero value matches no
    /// name.
    /// </summary>
    [Flags]
    public enum EntityTypes
    {
        /// <summary>
        /// This value indicates the API item being queried is an
        /// entity that represents a folder
        /// </summary>
        Folder = 1,
        /// <summary>
        /// This value indicates the API item being queried is an
        /// entity that represents a file
        /// </summary>
        File = 2,
        /// <summary>
        /// This value indicates the API items being queried are
        /// individual entities that are contained within a file, like
        /// tables, schemas, and sheets
        /// </summary>
        FileElement = 4,
        /// <summary>
        /// This value indicates the API item being queried represents
        /// an entity that is stored in Synapse (like a folder, or file,
        /// or database column etc.)
        /// </summary>
        All = Folder | File | FileElement
    }
}
