/*
 * Context for a request in which the host process launches another process. It keeps the host's
 * system process name and a special-folder form of the new process's path. Its target is the
 * drive-based path, and its event text names both processes by short name.
 */
using System;
using MinoNix.Tools;

namespace MinoNix.Hip.Workstation.Framework
{
    [Serializable]
    public class CreateProcessContext : BasicProcessPairContext
    {
        private string _hostSystemProcessName;
        private string _formattedSubjectProcessName;

        public CreateProcessContext(
            ulong hostProcessId,
            string hostProcessName,
            bool pebBasedHostProcessName,
            ulong hostThreadId,
            ulong requestId,
            string apiBeingCalled,
            string subjectProcessName,
            bool pebBasedSubjectProcessName,
            DateTime gmtSystemTime,
            DateTime presentLocalTime,
            string hostSystemProcessName)
            : base(hostProcessId, hostProcessName, pebBasedHostProcessName, hostThreadId, requestId, apiBeingCalled, subjectProcessName, pebBasedSubjectProcessName, gmtSystemTime, presentLocalTime)
        {
            this._hostSystemProcessName = hostSystemProcessName;
            // DriveBasedSubjectProcessName can be read here because the base constructor has
            // already set it.
            this._formattedSubjectProcessName = SpecialFolders.Instance.ToFormatted(this.DriveBasedSubjectProcessName);
        }

        public string HostSystemProcessName
        {
            get
            {
                return this._hostSystemProcessName;
            }
        }

        public string FormattedSubjectProcessName
        {
            get
            {
                return this._formattedSubjectProcessName;
            }
        }

        /// <summary>
        /// The allowed flag is ignored, so the target is the same either way.
        /// </summary>
        public override string GetTarget(bool allowed)
        {
            return this.DriveBasedSubjectProcessName;
        }

        /// <summary>
        /// With short names "explorer.exe" and "notepad.exe", this gives "explorer.exe launched
        /// notepad.exe" when allowed and "explorer.exe has been blocked from launching notepad.exe"
        /// otherwise.
        /// </summary>
        public override string GetEventDescription(bool allowed)
        {
            if (allowed)
            {
                return string.Format("{0} launched {1}", this.ShortHostProcessName, this.ShortSubjectProcessName);
            }
            return string.Format("{0} has been blocked from launching {1}", this.ShortHostProcessName, this.ShortSubjectProcessName);
        }
    }
}
