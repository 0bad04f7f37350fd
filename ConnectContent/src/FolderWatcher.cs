using System;
using System.Security.Permissions;

namespace Connect.Content
{
    /// <summary>
    /// Folder Watcher EventArgs class
    /// </summary>
    public class FolderWatcherEventArgs : EventArgs
    {
        /// <summary>
        /// Full path or name the event concerns, as given by the raiser.
        /// </summary>
        private string m_target;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="target">The target that the event applies to</param>
        public FolderWatcherEventArgs(string target)
        {
            m_target = target;
        }

        /// <summary>
        /// Returns the target that the event applies to
        /// </summary>
        public string Target
        {
            get { return m_target; }
        }
    }

    /// <summary>
    /// Folder Watcher Rename EventArgs class
    /// </summary>
    public class FolderWatcherRenameEventArgs : FolderWatcherEventArgs
    {
        private string m_oldTarget;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="oldTarget">The old target that was renamed</param>
        /// <param name="newTarget">The new target that was renamed to</param>

        public FolderWatcherRenameEventArgs(string oldTarget, string newTarget)
            : base(newTarget)
        {
            m_oldTarget = oldTarget;
        }

        /// <summary>
        /// Returns the old target of the event
        /// </summary>
        public string OldTarget
        {
            get { return m_oldTarget; }
        }
    }
}
