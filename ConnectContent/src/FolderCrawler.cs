/*
 * Lists files and folders under a root path fixed at construction, applying the caller's FileInfo
 * predicate to files but not to folders. The single-level listings catch exceptions from
 * enumeration or from the predicate, log them, and report "FileAccess" or "FolderAccess" through
 * an out error id while still returning whatever was gathered. The overloads without that out
 * parameter discard the id. The recursive listings walk the whole tree depth-first and let any
 * exception propagate to the caller.
 */
using System;
using System.Collections.Generic;
using Connect.Exceptions;
using Connect.Logging;
using Connect.Shared.ResourcesAndLocale;
using System.IO;

namespace Connect.Content
{
    internal class FolderCrawler
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="path"></param>
        /// <param name="filter"></param>
        public FolderCrawler(string path, Predicate<FileInfo> filter)
        {
            m_path = path;
            m_filter = filter;
        }

        /// <summary>
        /// Returns all the files that the predicate is satisfied by
        /// </summary>
        /// <returns></returns>
        public string[] GetAllFiles()
        {
            // Recursive, so one unreadable subdirectory anywhere aborts the whole call with an
            // exception rather than an error id.
            List<string> files = GetAllFiles(new DirectoryInfo(m_path));
            return files.ToArray();
        }

        /// <summary>
        /// Returns the list of files that satisfy the filter provided.
        /// </summary>
        /// <returns></returns>
        public string[] GetFiles()
        {
            string errorId = string.Empty;
            return GetFiles(out errorId);
        }

        /// <summary>
        /// Returns the list of files that satisfy the filter provided.
        /// </summary>
        /// <returns></returns>
        public string[] GetFiles(out string errorId)
        {
            errorId = string.Empty;
            DirectoryInfo dir = new DirectoryInfo(m_path);
            FileInfo[] infos = null;

            List<string> files = new List<string>();

            try
            {
                // If the directory can't be read, the caller gets an empty array with errorId set.
                infos = dir.GetFiles();
            }
            catch(Exception e)
            {
                errorId = "FileAccess";
                Logger.Error(e.ToString());
                return files.ToArray();
            }

            foreach (FileInfo info in infos)
            {
                // A predicate that throws only skips that file; the scan goes on, and errorId
                // stays "FileAccess" even if later files succeed.
                try
                {
                    if (m_filter(info))
                        files.Add(info.FullName);
                }
                catch (Exception e)
                {
                    errorId = "FileAccess";
                    Logger.Error(e.ToString());
                }
            }
            return files.ToArray();
        }

        /// <summary>
        /// Returns the list of folders in the path
        /// </summary>
        /// <returns></returns>
        public string[] GetFolders()
        {
            string errorId = string.Empty;
            return GetFolders(out errorId);
        }

        /// <summary>
        /// Returns the list of folders in the path
        /// </summary>
        /// <returns></returns>
        public string[] GetFolders(out string errorId)
        {
            errorId = string.Empty;
            DirectoryInfo dir = new DirectoryInfo(m_path);
            List<string> folders = new List<string>();

            DirectoryInfo[] infos = null;
            try
            {
                // An unreadable directory yields an empty array and "FolderAccess"; the predicate
                // plays no part here.
                infos = dir.GetDirectories();
            }
            catch (Exception e)
            {
                errorId = "FolderAccess";
                Logger.Error(e.ToString());
                return folders.ToArray();
            }

            foreach (DirectoryInfo info in infos)
            {
                folders.Add(info.FullName);
            }

            return folders.ToArray();
        }

        public Dictionary<string, List<string>> GetAllFolders()
        {
            return GetAllFolders(new DirectoryInfo(m_path));
        }

        /// <summary>
        /// Maps each directory's full path to the full paths of its immediate subfolders, including
        /// the starting directory itself, so root with A and B, and C under A, gives root:[root\A,
        /// root\B], root\A:[root\A\C], root\A\C:[], root\B:[].
        /// </summary>
        private Dictionary<string, List<string>> GetAllFolders(DirectoryInfo parent)
        {
            Dictionary<string, List<string>> folderList = new Dictionary<string, List<string>>();

            // Not going to use Connect.Content.FolderCrawler.GetFolders() here
            // for performance reasons
            List<string> folders = new List<string>();
            foreach(DirectoryInfo info in parent.GetDirectories())
            {
                folders.Add(info.FullName);
            }
            folderList.Add(parent.FullName, folders);

            // The directories are listed a second time to recurse, and each child's map is merged
            // into this one; Dictionary.Add throws if a key repeats.
            foreach (DirectoryInfo info in parent.GetDirectories())
            {
                Dictionary<string, List<string>> d = GetAllFolders(info);
                foreach (KeyValuePair<string, List<string>> folder in d)
                {
                    folderList.Add(folder.Key, folder.Value);
                }
            }

            return folderList;
        }


        /// <summary>
        /// Gets all file paths with in a directory
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        private List<string> GetAllFiles(DirectoryInfo parent)
        {
            List<string> files = new List<string>();
            // A directory's own matching files come before those of its subdirectories, and a
            // throwing predicate propagates.
            foreach (FileInfo file in parent.GetFiles())
            {
                if (m_filter(file))
                    files.Add(file.FullName);
            }
            foreach (DirectoryInfo dir in parent.GetDirectories())
            {
                files.AddRange(GetAllFiles(dir));
            }
            return files;
        }
        #region Private members

        private string m_path;
        private Predicate<FileInfo> m_filter;

        #endregion Private members
    }
}
