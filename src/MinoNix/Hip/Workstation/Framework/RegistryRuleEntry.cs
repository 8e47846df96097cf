/*
 * Rule entry that decides whether a host process may modify the registry and install drivers. New
 * entries draw their ids from the RegistryRuleEntry counter, while Clone passes an id explicitly.
 */
using MinoNix.Tools;
using System;

namespace MinoNix.Hip.Workstation.Framework
{
    [Serializable]
    public class RegistryRuleEntry : RuleEntry
    {
        /// <summary>
        /// Takes the next id from the counter kept for RegistryRuleEntry alone, so ids of other
        /// rule types do not affect it.
        /// </summary>
        public RegistryRuleEntry(bool ruleActive, bool ruleAllowed, bool ruleAllowedForAllSubjects, ProcessItem hostProcessItem, string ruleNotes, DateTime dtCreatedOn, DateTime dtModifiedOn)
            : this(RuleEntryNextId<RegistryRuleEntry>.Instance.GetNextId(), ruleActive, ruleAllowed, ruleAllowedForAllSubjects, hostProcessItem, ruleNotes, dtCreatedOn, dtModifiedOn)
        {
        }

        public RegistryRuleEntry(ulong id, bool ruleActive, bool ruleAllowed, bool ruleAllowedForAllSubjects, ProcessItem hostProcessItem, string ruleNotes, DateTime dtCreatedOn, DateTime dtModifiedOn)
            : base(id, ruleActive, ruleAllowed, ruleAllowedForAllSubjects, hostProcessItem, ruleNotes, dtCreatedOn, dtModifiedOn)
        {
        }

        public override string RuleDescription
        {
            get
            {
                return string.Format("{0} {1} to modify registry and install drivers",
                    this.VerbAllow,
                    this.HostShortFileDescription);
            }
        }

        /// <summary>
        /// Recomputes the host's content hash from the file now at its drive-based path, replacing
        /// the stored value.
        /// </summary>
        public override void Rehash()
        {
            this.HostProcessItem.HashOfProcessFileContent = Md5ManagedHelper.EncodeFileContent(this.HostProcessItem.DriveBasedProcessName);
        }

        /// <summary>
        /// Uses the id-taking constructor, so the copy keeps this entry's Id instead of drawing a
        /// new one.
        /// </summary>
        public override RuleEntry Clone()
        {
            return new RegistryRuleEntry(this.Id,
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
