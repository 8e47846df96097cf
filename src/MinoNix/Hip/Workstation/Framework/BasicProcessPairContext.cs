/*
 * Holds an intercepted call in which one process acts on another, adding the target (subject)
 * process to what the base context records about the calling process. The constructor settles the
 * subject path once. It normalizes the path to a drive-letter form and then hashes the file at
 * that path, so both values reflect the file as it was when the context was built. Subclasses read
 * DriveBasedSubjectProcessName for their targets and ShortSubjectProcessName for event text.
 */
using MinoNix.Tools;

using System;

namespace MinoNix.Hip.Workstation.Framework
{
    [Serializable]
    public abstract class BasicProcessPairContext : ExecutionContext
    {
        private string _subjectProcessName;
        private bool _pebBasedSubjectProcessName;
        private string _driveBasedSubjectProcessName;
        private string _hashOfSubjectProcessFileContent;
        /// <summary>
        /// Filled lazily by ShortSubjectProcessName rather than in the constructor.
        /// </summary>
        private string _shortSubjectProcessName;

        public BasicProcessPairContext(
            ulong hostProcessId,
            string hostProcessName,
            bool pebBasedHostProcessName,
            ulong hostThreadId,
            ulong requestId,
            string apiBeingCalled,
            string subjectProcessName,
            bool pebBasedSubjectProcessName,
            DateTime gmtSystemTime,
            DateTime presentLocalTime)
            : base(hostProcessId, hostProcessName, pebBasedHostProcessName, hostThreadId, requestId, apiBeingCalled, gmtSystemTime, presentLocalTime)
        {
            this._subjectProcessName = subjectProcessName;
            this._pebBasedSubjectProcessName = pebBasedSubjectProcessName;
            // A PEB-based name only needs the \??\ prefix stripped, and every occurrence is
            // removed: "\??\C:\Windows\notepad.exe" becomes "C:\Windows\notepad.exe". Other names
            // are handed to DeviceNameUtility for conversion to a drive name.
            if (this.PebBasedSubjectProcessName)
            {
                this._driveBasedSubjectProcessName = this.SubjectProcessName.Replace(@"\??\", string.Empty);
            }
            else
            {
                this._driveBasedSubjectProcessName = DeviceNameUtility.Instance.ToDriveName(this.SubjectProcessName);
            }
            // Must follow the branch above, since the file is read through the drive-based path
            // that branch sets.
            this._hashOfSubjectProcessFileContent = Md5ManagedHelper.EncodeFileContent(this.DriveBasedSubjectProcessName);
        }

        public string SubjectProcessName
        {
            get
            {
                return this._subjectProcessName;
            }
        }

        public bool PebBasedSubjectProcessName
        {
            get
            {
                return this._pebBasedSubjectProcessName;
            }
        }

        public string DriveBasedSubjectProcessName
        {
            get
            {
                return this._driveBasedSubjectProcessName;
            }
        }
        public string HashOfSubjectProcessFileContent
        {
            get
            {
                return this._hashOfSubjectProcessFileContent;
            }
        }

        public string ShortSubjectProcessName
        {
            get
            {
                // Cached after first use. An empty result, such as from a name ending in a
                // backslash or slash, is recomputed on each call.
                if (string.IsNullOrEmpty(this._shortSubjectProcessName))
                {
                    // For example, "C:\Windows\notepad.exe" and "/usr/bin/notepad.exe" give "notepad.exe".
                    string[] parts = this.SubjectProcessName.Split('\\', '/');
                    if (parts.Length > 0)
                    {
                        this._shortSubjectProcessName = parts[parts.Length - 1];
                    }
                    else {
                        this._shortSubjectProcessName = string.Empty;
                    }
                }
                return this._shortSubjectProcessName;
            }
        }
    }
}
