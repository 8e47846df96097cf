/*
 * Maps a rule type to its own storage file: a .ah3 file in the Data folder under the application
 * base directory, named by an MD5 encoding of the type's ToString() text.
 */
using System;
using System.IO;

using MinoNix.Tools;

namespace MinoNix.Hip.Workstation.Framework
{
    public static class FileNameRuleEntry
    {
        public static string GetFileName<T>()
        {
            return GetFileName(typeof(T));
        }

        public static string GetFileName(Type type)
        {
            string root = AppDomain.CurrentDomain.BaseDirectory + "Data\\";
            
            DirectoryInfo dataFolder = new DirectoryInfo(root);
            // Any error while creating the folder is discarded, and the path is returned either
            // way.
            try
            {
                if (!dataFolder.Exists)
                {
                    dataFolder.Create();
                }
            }
            catch (Exception)
            {
            }
            
            return string.Format("{0}{1}.ah3",
                root,
                Md5ManagedHelper.EncodeString(type.ToString(), false));
        }
    }
}
