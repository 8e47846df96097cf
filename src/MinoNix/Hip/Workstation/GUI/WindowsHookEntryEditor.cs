/*
 * Edits a system wide Windows Hook rule, which names only a host process and no subject.
 * UpdateGuiFromObject prepares the shared rule form by hiding and clearing the subject controls.
 * Visit copies the form back into a new or existing WindowsHookRuleEntry. The text and duplicate
 * helpers read that entry through _currentRuleEntry, and while it is null they return default text
 * or false.
 */
namespace MinoNix.Hip.Workstation.GUI
{
    using System;
    using System.Collections.Generic;

    using MinoNix.Hip.Workstation.Framework;
    using MinoNix.Tools;

    public class WindowsHookEntryEditor : BaseProcessPairEntryEditor
    {
        /// <summary>
        /// Typed view of the base RuleEntry. It is null when the entry passed in is null or of
        /// another rule type, until Visit creates one.
        /// </summary>
        WindowsHookRuleEntry _currentRuleEntry = null;

        public WindowsHookEntryEditor(RuleEntry ruleEntry, ContextHelper contextHelper)
            : base(ruleEntry, contextHelper)
        {
            _currentRuleEntry = ruleEntry as WindowsHookRuleEntry;
        }

        protected override bool ValidateForm(FormSingleRuleEditor form)
        {
            // No checks are added beyond the base, so both returns yield the base result.
            bool formIsValid = base.ValidateForm(form); ;
            if (!formIsValid)
            {
                return false;
            }

            return formIsValid;
        }

        public override void UpdateGuiFromObject(FormSingleRuleEditor form)
        {
            base.UpdateGuiFromObject(form);
            form.imgSubjectIcon.Image = null;
            // The box stays checked while hidden, so Visit stores RuleValidForAllSubjects as true
            // unless other code changes it.
            form.chkAllowHostForAllSubjects.Checked = true;
            form.chkAllowHostForAllSubjects.Visible = false;
            form.tbSubject.Text = string.Empty;
            form.tbSubjectDetails.Text = string.Empty;
            form.btnOK.Enabled = ValidateForm(form);
            form.btnChangeSubject.Enabled = false;
        }

        public override void Visit(FormSingleRuleEditor form)
        {
            form.btnOK.Enabled = ValidateForm(form);
            form.btnChangeSubject.Enabled = false;

            // The host path typed in the form is read for its version, company and description.
            // Its file content is hashed with MD5 for the stored ProcessItem.
            FileVersionRetriever hostProcess = new FileVersionRetriever(form.tbHost.Text.Trim());
            MinoNix.Hip.Workstation.Framework.ProcessItem procHost = new ProcessItem(hostProcess.FileName, hostProcess.Version, hostProcess.Company, hostProcess.Description, Md5ManagedHelper.EncodeFileContent(hostProcess.FileName));
            if (RuleEntry == null)
            {
                // On first save, the created and modified times both take the current moment.
                RuleEntry = new WindowsHookRuleEntry(form.chkRuleActive.Checked, form.chkRuleAllowed.Checked, form.chkAllowHostForAllSubjects.Checked, procHost, form.tbRuleNotes.Text.Trim(), DateTime.Now, DateTime.Now);
                _currentRuleEntry = RuleEntry as WindowsHookRuleEntry;
            }
            else
            {
                _currentRuleEntry.RuleActive = form.chkRuleActive.Checked;
                _currentRuleEntry.RuleAllowed = form.chkRuleAllowed.Checked;
                _currentRuleEntry.RuleValidForAllSubjects = form.chkAllowHostForAllSubjects.Checked;
                _currentRuleEntry.HostProcessItem = procHost;
                _currentRuleEntry.RuleNotes = form.tbRuleNotes.Text.Trim();
                _currentRuleEntry.ModifiedOn = DateTime.Now;
            }
            // GetSubjectLabelText returns an empty string here, so this clears the subject box.
            form.tbSubject.Text = GetSubjectLabelText(form.chkRuleAllowed.Checked, form.chkAllowHostForAllSubjects.Checked);
        }
        
        public override string GetTitle()
        {
            return "Rule entry for system wide Windows Hooks";
        }

        public override string GetTextForAllowCheckBox(bool bAllowForHost, bool bAllowForAllSubjects)
        {
            string methodText = "Allow host application to install a system wide Windows Hook";
            if (_currentRuleEntry == null)
            {
                return methodText;
            }

            // Descriptions of "[]" or "[Not available]" fall back to the generic text. A
            // description of "[Tool]" yields "Allow host application [Tool] to install a system
            // wide Windows Hook".
            if (_currentRuleEntry.HostShortFileDescription == "[]" || _currentRuleEntry.HostShortFileDescription == string.Format("[{0}]", "Not available"))
            {
                return methodText;
            }

            methodText = string.Format("Allow host application {0} to install a system wide Windows Hook", _currentRuleEntry.HostShortFileDescription);
            return methodText;
        }

        public override string GetTextForAllowAll(bool bAllow)
        {
            return string.Empty;
        }

        public override string GetSubjectGroupText()
        {
            return string.Empty;
        }

        public override string GetSubjectLabelText(bool bAllowForHost, bool bAllowForAllSubjects)
        {
            return string.Empty;
        }

        public override bool CheckForDuplicates(bool bAllowForAllSubjects)
        {
            if (_currentRuleEntry == null)
            {
                return false;
            }

            // Rules stored for the same host process. Entries carrying the current rule's Id are
            // taken out below so the rule being edited does not count as its own duplicate.
            IList<RuleEntry> rules = ContextHelper.GetRulesFor(_currentRuleEntry.HostProcessItem);
            if (rules == null || rules.Count == 0)
            {
                return false;
            }

            int i = 0;
            while (i < rules.Count)
            {
                RuleEntry rule = rules[i++];
                if (rule.Id == _currentRuleEntry.Id)
                {
                    rules.Remove(rule);
                }
            }

            // True when any rule still remains in the list for this host.
            return rules.Count > 0;
        }
    }
}
