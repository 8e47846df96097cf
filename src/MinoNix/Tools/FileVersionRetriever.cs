/*
 * Reads a file's version, company and description from its version resource once, in the
 * constructor, and exposes them as read-only properties that are empty when unknown. Read never
 * throws: an empty name, a missing file or any exception leaves the fields as they were.
 */
using System;
using System.IO;
using System.Diagnostics;

namespace MinoNix.Tools
{
    /// <summary>
    /// Summary description for FileVersionRetriever.
    /// </summary>
    public class FileVersionRetriever
    {
        private string _fileName = string.Empty;
        private string _version = string.Empty;
        private string _company = string.Empty;
        private string _description = string.Empty;

        public FileVersionRetriever(string fileName)
        {
            // A null fileName throws here, since Trim runs before the emptiness check.
            if (!string.IsNullOrEmpty(fileName.Trim()))
            {
                // Strips the "\??\" prefix, so "\??\C:\a.dll" becomes "C:\a.dll".
                _fileName = fileName.Trim().Replace(@"\??\", string.Empty);
            }

            Read();
        }

        /// <summary>
        /// Public, so it can be called again to refresh; fields are only overwritten when version
        /// info is found and are never cleared.
        /// </summary>
        public void Read()
        {
            try
            {
                if (string.IsNullOrEmpty(_fileName))
                {
                    return;
                }
                
                FileInfo fi = new FileInfo(_fileName);
                if (!fi.Exists)
                {
                    return;
                }
                FileVersionInfo ffvi = FileVersionInfo.GetVersionInfo(fi.FullName);
                if (ffvi != null)
                {
                    // Commas become dots, so "6,1,7600,16385" is stored as "6.1.7600.16385".
                    if (string.IsNullOrEmpty(ffvi.FileVersion))
                        _version = string.Empty;
                    else
                        _version = ffvi.FileVersion.Replace(',', '.').Trim();

                    if (string.IsNullOrEmpty(ffvi.CompanyName))
                        _company = string.Empty;
                    else
                        _company = ffvi.CompanyName.Trim();
                    
                    if (string.IsNullOrEmpty(ffvi.FileDescription))
                        _description = string.Empty;
                    else
                        _description = ffvi.FileDescription.Trim();
                }
            }
            catch
            {
            }
        }
        
        public string FileName
        {
            get { return _fileName; }
        }

        public string Version
        {
            get { return _version; }
        }

        public string Company
        {
            get { return _company; }
        }

        public string Description
        {
            get { return _description; }
        }

        public string FullVersionInfo
        {
            get
            {
                // Three CRLF-separated lines; empty fields still print their labels.
                return string.Format("Version: {0}\r\nCompany: {1}\r\nDescription: {2}", Version, Company, Description);
            }
        }
    }
}
