/*
 * Exposes a single constant string that names the class of folder entities.
 */
using System.Security.AccessControl;
using System.Security.Principal;

namespace Connect.Content
{
    public class Folders
    {
        #region Public constants

        public const string FOLDER_ENTITY_CLASS = "Connect.FileSystem.Folder";

        #endregion Public constants
    }
}
