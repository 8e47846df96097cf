using System;
using System.IO;
using System.Text;
using System.Xml;

namespace MinoNix.Tools
{
    /// <summary>
    /// Summary description for FileUtil.
    /// </summary>
    public static class FileUtil
    {
        #region Private Members
        /// <summary>
        /// Internals the get file buffer.
        /// </summary>
        private static byte[] InternalGetFileBuffer(string fileName)
        {
            byte[] fileBuffer = null;
            if (fileName.Trim() == string.Empty)
            {
                return null;
            }

            FileInfo fileInfo = new FileInfo(fileName);
            
            // If the file not exist, just return the empty bytes[]
            if (!fileInfo.Exists)
            {
                return null;
            }
            
            using (FileStream fs = File.Open(fileName,
                FileMode.Open, FileAccess.Read,
                FileShare.ReadWrite | FileShare.Delete))
            {
                fs.Seek(0, SeekOrigin.Begin);
                fs.Position = 0;
                if (fs.Position < fs.Length)
                {
                    fileBuffer = new byte[fs.Length];
                    fs.Read(fileBuffer, 0, (int)fs.Length);
                }
            }

            return fileBuffer;
        }

        #endregion // Private Members

        #region Public Members
        /// <summary>
        /// Gets the file buffer.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="throwError">if set to <c>true</c> [throw error].</param>
        /// <returns>The bytes in this file</returns>
        public static byte[] GetFileBuffer(string fileName, bool throwError)
        {
            byte[] fileBuffer = null;
            if (throwError)
            {
                fileBuffer = InternalGetFileBuffer(fileName);
            }
            else
            {
                try
                {
                    fileBuffer = InternalGetFileBuffer(fileName);
                }
                catch (System.Exception)
                {
                }
            }
            return fileBuffer;
        }

        /// <summary>
        /// Gets the text file as string.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>File contect.</returns>
        public static string GetTextFileAsString(String fileName)
        {
            StringBuilder sb = new StringBuilder();
            using (StreamReader reader = new StreamReader(fileName))
            {

                String line;
                while ((line = reader.ReadLine()) != null)
                {
                    sb.Append(line);
                    sb.Append("\r\n");
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Saves the XML to file.
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <param name="fileName">Name of the file.</param>
        public static void SaveXmlToFile(string xml, string fileName)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);

            FileInfo fi = new FileInfo(fileName);
            if (fi.Exists)
            {
                fi.Delete();
            }

            doc.Save(fileName);
        }

        /// <summary>
        /// Saves the string to file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="input">The input.</param>
        public static void SaveStringToFile(String fileName, String input)
        {
            using (StreamWriter writer = new StreamWriter(fileName, false, Encoding.Unicode))
            {

                writer.WriteLine(input);
            }
        }

        public static void SaveBufferToFile(byte[] bytes, string fileName)
        {
            if (bytes != null)
            {
                using (FileStream fs = File.Open(fileName,
                    FileMode.Create, FileAccess.Write,
                    FileShare.ReadWrite | FileShare.Delete))
                {
                    fs.Seek(0, SeekOrigin.Begin);
                    fs.Position = 0;
                    fs.Write(bytes, 0, bytes.Length);
                }
            }
            else
            {
                FileInfo fi = new FileInfo(fileName);
                if (fi.Exists)
                {
                    fi.Delete();
                }
            }

        }
        #endregion // Public Members
    }
}
