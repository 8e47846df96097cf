/*
 * Rule entry that decides whether a host process may install a system-wide Windows hook. Its ids
 * come from a counter kept separate from other rule types.
 */
using MinoNix.Tools;
using System;

namespace MinoNix.Hip.Workstation.Framework
{
    [Serializable]
    public class WindowsHookRuleEntry : RuleEntry
    {
        /// <summary>
        /// Draws the next id from the counter for WindowsHookRuleEntry; the other constructor takes
        /// an id explicitly.
        /// </summary>
        public WindowsHookRuleEntry(bool ruleActive, bool ruleAllowed, bool ruleAllowedForAllSubjects, ProcessItem hostProcessItem, string ruleNotes, DateTime dtCreatedOn, DateTime dtModifiedOn)
            : this(RuleEntryNextId<WindowsHookRuleEntry>.Instance.GetNextId(), ruleActive, ruleAllowed, ruleAllowedForAllSubjects, hostProcessItem, ruleNotes, dtCreatedOn, dtModifiedOn)
        {
        }

        public WindowsHookRuleEntry(ulong id, bool ruleActive, bool ruleAllowed, bool ruleAllowedForAllSubjects, ProcessItem hostProcessItem, string ruleNotes, DateTime dtCreatedOn, DateTime dtModifiedOn)
            : base(id, ruleActive, ruleAllowed, ruleAllowedForAllSubjects, hostProcessItem, ruleNotes, dtCreatedOn, dtModifiedOn)
        {
        }

        public override string RuleDescription
        {
            get
            {
                return string.Format("{0} {1} to install a system wide Windows Hook",
                    this.VerbAllow,
                    this.HostShortFileDescription);
            }
        }

        /// <summary>
        /// Replaces the host item's stored hash with one computed from the file currently at its
        /// drive-based path.
        /// </summary>
        public override void Rehash()
        {
            this.HostProcessItem.HashOfProcessFileContent = Md5ManagedHelper.EncodeFileContent(this.HostProcessItem.DriveBasedProcessName);
        }

        /// <summary>
        /// Passes the existing Id, so the copy matches the original and no new id is drawn from the
        /// counter.
        /// </summary>
        public override RuleEntry Clone()
        {
            return new WindowsHookRuleEntry(this.Id,
                this.RuleActive,
                this.RuleAllowed,
                this.RuleValidForAllSubjects,
                this.HostProcessItem,
                this.RuleNotes,
                this.CreatedOn,
                this.ModifiedOn);
        }
    }
}
