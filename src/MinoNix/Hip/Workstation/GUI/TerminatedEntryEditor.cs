using System;
using MinoNix.Hip.Workstation.Framework;

namespace MinoNix.Hip.Workstation.GUI
{
    /// <summary>
    /// This class is used to edit a rule for a "terminating application"
    /// I.e. an application that terminates other applications. It edits the form the way the
    /// launched editor does; only the rule type and the wording differ.
    /// </summary>
    public class TerminatedEntryEditor : LaunchedEntryEditor
    {
        public TerminatedEntryEditor(RuleEntry ruleEntry, ContextHelper contextHelper)
            : base(ruleEntry, contextHelper)
        {
        }

        protected override BaseProcessPairRuleEntry CreateRuleEntry(bool ruleActive, bool ruleAllowed, bool ruleAllowedForAllSubjects,
            ProcessItem hostProcessItem, string ruleNotes, DateTime dtCreatedOn, DateTime dtModifiedOn, ProcessItem subjectProcessItem)
        {
            return new TerminatedProcessRuleEntry(ruleActive, ruleAllowed, ruleAllowedForAllSubjects,
                hostProcessItem, ruleNotes, dtCreatedOn, dtModifiedOn, subjectProcessItem);
        }

        protected override string Verb
        {
            get { return "terminate"; }
        }

        public override string GetTitle()
        {
            return "Rule entry for a terminating application";
        }

        public override string GetSubjectGroupText()
        {
            return "Program being terminated";
        }

        protected override string GetSubjectPrompt(bool bAllowForHost)
        {
            if (bAllowForHost)
            {
                return "Select a program that the host is allowed to terminate ...";
            }
            else
            {
                return "Select a program that the host is NOT allowed to terminate ...";
            }
        }
    }
}
