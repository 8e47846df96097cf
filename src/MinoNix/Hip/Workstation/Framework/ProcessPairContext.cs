/*
 * Context for a request in which the host process alters a subject process. It carries the
 * subject's id alongside the path data from BasicProcessPairContext.
 */
using System;

namespace MinoNix.Hip.Workstation.Framework
{
    // Process is being altered (the host process wants to change itself or another process)
    [Serializable]
    public class ProcessPairContext : BasicProcessPairContext
    {
        /// <summary>
        /// Set only by the constructor, since the property has no setter.
        /// </summary>
        private ulong _processBeingAlteredId;

        public ProcessPairContext(
            ulong hostProcessId,
            string hostProcessName,
            bool pebBasedHostProcessName,
            ulong hostThreadId,
            ulong requestId,
            string apiBeingCalled,
            string subjectProcessName,
            bool pebBasedSubjectProcessName,
            ulong processBeingAlteredId,
            DateTime gmtSystemTime,
            DateTime presentLocalTime)
            : base(hostProcessId, hostProcessName, pebBasedHostProcessName, hostThreadId, requestId, apiBeingCalled, subjectProcessName, pebBasedSubjectProcessName, gmtSystemTime, presentLocalTime)
        {
            this._processBeingAlteredId = processBeingAlteredId;
        }

        public ulong ProcessBeingAlteredId
        {
            get
            {
                return this._processBeingAlteredId;
            }
        }

        /// <summary>
        /// Ignores the allowed flag and always reports the drive-based subject path.
        /// </summary>
        public override string GetTarget(bool allowed)
        {
            return this.DriveBasedSubjectProcessName;
        }

        /// <summary>
        /// With short names "a.exe" and "b.exe", this gives "a.exe modified b.exe" when allowed and
        /// "a.exe has been blocked from modifying b.exe" otherwise.
        /// </summary>
        public override string GetEventDescription(bool allowed)
        {
            if (allowed)
            {
                return string.Format("{0} modified {1}", this.ShortHostProcessName, this.ShortSubjectProcessName);
            }
            return string.Format("{0} has been blocked from modifying {1}", this.ShortHostProcessName, this.ShortSubjectProcessName);
        }
    }
}
