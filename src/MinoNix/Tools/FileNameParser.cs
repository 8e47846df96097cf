/*
 * Returns the part of a path after its last backslash or forward slash, so "C:\dir/a.txt" gives
 * "a.txt" and null gives an empty string.
 */
using System;

namespace MinoNix.Tools
{
    /// <summary>
    /// Parses a file name
    /// </summary>
    public static class FileNameParser
    {
        public static string GetShortFileName(string fullFileName)
        {
            if (fullFileName == null)
            {
                return string.Empty;
            }

            // Search from right side until we get a back slash or a slash
            // ... the portion to right of it is the short name 
            int lastBackSlashPos = fullFileName.LastIndexOfAny(new char[] { '\\', '/' });
            // With no separator, or with one as the last character as in "C:\dir\", there is no
            // name after it, so the whole input comes back unchanged.
            if (lastBackSlashPos == -1 || lastBackSlashPos == fullFileName.Length - 1)
            {
                return fullFileName;
            }

            // Note: we need +1 here so as to not include the backslash or slash
            return fullFileName.Substring(lastBackSlashPos + 1);
        }
    
    }
}
