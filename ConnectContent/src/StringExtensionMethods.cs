/*
 * Adds a string extension that tests for a substring while ignoring case under the current
 * culture.
 */
using System;

namespace Connect.Content
{
    public static class StringExtensionMethods
    {
        public static bool ContainsCaseInsensitive(this string source, string value)
        {
            int index = source.IndexOf(value, StringComparison.CurrentCultureIgnoreCase);
            if (index != -1)
                return true;
            return false;
        }
    }
}
