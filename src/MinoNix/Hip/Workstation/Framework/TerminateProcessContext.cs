/*
 * Context for a request in which the host process terminates a subject process. It adds the
 * terminated process's id to the path data from BasicProcessPairContext.
 */
using System;

namespace MinoNix.Hip.Workstation.Framework
{
    [Serializable]
    public class TerminateProcessContext : BasicProcessPairContext
    {
        /// <summary>
        /// Set only by the constructor, since the property has no setter.
        /// </summary>
        private ulong _processBeingTerminatedId;

        public TerminateProcessContext(
            ulong hostProcessId,
            string hostProcessName,
            bool pebBasedHostProcessName,
            ulong hostThreadId,
            ulong requestId,
            string apiBeingCalled,
            string subjectProcessName,
            bool pebBasedSubjectProcessName,
            ulong processBeingTerminatedId,
            DateTime gmtSystemTime,
            DateTime presentLocalTime)
            : base(hostProcessId, hostProcessName, pebBasedHostProcessName, hostThreadId, requestId, apiBeingCalled, subjectProcessName, pebBasedSubjectProcessName, gmtSystemTime, presentLocalTime)
        {
            this._processBeingTerminatedId = processBeingTerminatedId;
        }

        public ulong ProcessBeingTerminatedId
        {
            get
            {
                return this._processBeingTerminatedId;
            }
        }

        /// <summary>
        /// The allowed flag is ignored; the drive-based subject path is the target in both cases.
        /// </summary>
        public override string GetTarget(bool allowed)
        {
            return this.DriveBasedSubjectProcessName;
        }

        /// <summary>
        /// With short names "a.exe" and "b.exe", this gives "a.exe terminated b.exe" when allowed
        /// and "a.exe has been blocked from terminating b.exe" otherwise.
        /// </summary>
        public override string GetEventDescription(bool allowed)
        {
            if (allowed)
            {
                return string.Format("{0} terminated {1}", this.ShortHostProcessName, this.ShortSubjectProcessName);
            }

            return string.Format("{0} has been blocked from terminating {1}", this.ShortHostProcessName, this.ShortSubjectProcessName);
        }
    }
}
