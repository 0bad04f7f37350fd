/*
 * Converts folder paths to and from a space-separated chain of numeric path ids obtained from
 * Objects. A lone "*" passes through, and paths that can't be mapped become a sentinel string.
 */
using System;
using Connect.ChangeJournal;
using System.Text;

namespace Connect.Content
{
    public class FolderPath
    {
        private static readonly char IndexablePathDelimiterChar = ' ';
        public static readonly string InvalidManagedPathString = "NOT_A_MANAGED_PATH";
        private static readonly char[] ExtraInvalidPathChars = new char[] { '?', '*' };

        public static string ToIndexablePath(string folderPath)
        {
            if (folderPath == "*")
                return folderPath;
            // Besides the platform's invalid path characters, "?" and "*" are rejected too, since
            // a lone "*" has already returned.
            if (folderPath.IndexOfAny(System.IO.Path.GetInvalidPathChars()) > -1
                || folderPath.IndexOfAny(ExtraInvalidPathChars) > -1)
                return InvalidManagedPathString;

            System.IO.DirectoryInfo parsedPath = new System.IO.DirectoryInfo(folderPath);
            long[] pathIdArray = Objects.PathStringToIdArray(parsedPath.FullName);

            if (pathIdArray == null || pathIdArray.Length == 0)
                return InvalidManagedPathString;

            // Ids [12, 40, 7] give "12 40 7".
            StringBuilder buffer = new StringBuilder();
            buffer.Append(pathIdArray[0].ToString());
            for (int i = 1; i < pathIdArray.Length; i++)
            {
                buffer.AppendFormat("{0}{1}", IndexablePathDelimiterChar, pathIdArray[i]);
            }
            return buffer.ToString();
        }

        public static string ToEntityPath(string pathId)
        {
            if (String.IsNullOrEmpty(pathId) || pathId == InvalidManagedPathString)
                return string.Empty;
            // Only the last id is used, so "12 40 7" resolves via TipPathIdToFullPath(7); a
            // non-numeric last token makes long.Parse throw.
            string[] factors = pathId.ToLower().Split(IndexablePathDelimiterChar);
            return Objects.TipPathIdToFullPath(long.Parse(factors[factors.Length - 1]));
        }
    }
}
