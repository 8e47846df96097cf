/*
 * Edits a registry rule that names only a host application, so the subject side of the shared
 * process-pair form is hidden, fixed to all subjects and left blank. UpdateGuiFromObject prepares
 * the form, Visit copies the form back into a new or existing RegistryRuleEntry, and
 * CheckForDuplicates asks the owning ContextHelper for other rules on the same host.
 * _currentRuleEntry mirrors RuleEntry as its registry type and stays null until an entry exists.
 */
using System;
using MinoNix.Hip.Workstation.Framework;
using MinoNix.Tools;

namespace MinoNix.Hip.Workstation.GUI
{
    public class RegistryEntryEditor : BaseProcessPairEntryEditor
    {
        private RegistryRuleEntry _currentRuleEntry = null;

        public RegistryEntryEditor(RuleEntry ruleEntry, ContextHelper contextHelper)
            : base(ruleEntry, contextHelper)
        {
            // The as cast leaves _currentRuleEntry null when no entry, or an entry of another
            // type, is given; the update branch in Visit relies on it matching RuleEntry.
            _currentRuleEntry = ruleEntry as RegistryRuleEntry;
        }

        protected override bool ValidateForm(FormSingleRuleEditor form)
        {
            // The result always equals the base validation; no registry-specific check is added.
            bool bIsValid = base.ValidateForm(form);
            if (bIsValid == false)
            {
                return false;
            }
            
            return bIsValid;
        }
        
        public override void UpdateGuiFromObject(FormSingleRuleEditor form)
        {
            base.UpdateGuiFromObject(form);

            // clear picture box
            form.imgSubjectIcon.Image = null;

            // Checked and hidden, so every rule built in Visit is valid for all subjects and the
            // user cannot change that.
            form.chkAllowHostForAllSubjects.Checked = true;
            form.chkAllowHostForAllSubjects.Visible = false;

            // clear subject icon + description
            form.tbSubject.Text = string.Empty;
            form.tbSubjectDetails.Text = string.Empty;

            form.btnOK.Enabled = ValidateForm(form);
            form.btnChangeSubject.Enabled = false;
        }

        public override void Visit(FormSingleRuleEditor form)
        {
            form.btnOK.Enabled = ValidateForm(form);
            form.btnChangeSubject.Enabled = false;

            // The trimmed host path names the file whose name, version, company, description and
            // content checksum make up the host ProcessItem.
            FileVersionRetriever fvr = new FileVersionRetriever(form.tbHost.Text.Trim());
            ProcessItem hostProcessItem = null;
            string sCheckSum = Md5ManagedHelper.EncodeFileContent(fvr.FileName);
            hostProcessItem = new ProcessItem(fvr.FileName, fvr.Version, fvr.Company, fvr.Description, sCheckSum);

            // A new entry gets the current time for both dates; an existing one keeps its first
            // date and only ModifiedOn advances.
            if (RuleEntry == null)
            {
                RuleEntry = new RegistryRuleEntry(form.chkRuleActive.Checked, form.chkRuleAllowed.Checked,
                    form.chkAllowHostForAllSubjects.Checked, hostProcessItem, form.tbRuleNotes.Text.Trim(), DateTime.Now, DateTime.Now);

                _currentRuleEntry = RuleEntry as RegistryRuleEntry;
            }
            else
            {
                _currentRuleEntry.RuleActive = form.chkRuleActive.Checked;
                _currentRuleEntry.RuleAllowed = form.chkRuleAllowed.Checked;
                _currentRuleEntry.RuleValidForAllSubjects = form.chkAllowHostForAllSubjects.Checked;
                _currentRuleEntry.HostProcessItem = hostProcessItem;
                _currentRuleEntry.RuleNotes = form.tbRuleNotes.Text.Trim();
                _currentRuleEntry.ModifiedOn = DateTime.Now;
            }

            // update subject label
            form.tbSubject.Text = GetSubjectLabelText(form.chkRuleAllowed.Checked, form.chkAllowHostForAllSubjects.Checked);
        }

        public override string GetTitle()
        {
            return "Rule entry for a registry modifications and rootkits";
        }

        public override string GetTextForAllowCheckBox(bool bAllowForHost, bool bAllowForAllSubjects)
        {
            string sCheckBoxText = "Allow host application to modify registry, disable services, and install drivers/rootkits";

            if (_currentRuleEntry == null) { return sCheckBoxText; }
            // Both parameters are ignored; the generic text stays when the host description is
            // "[]" or "[Not available]", otherwise a description of "[Foo]" gives "Allow host
            // application [Foo] to modify registry, ...".
            if (_currentRuleEntry.HostShortFileDescription == "[]" || _currentRuleEntry.HostShortFileDescription == string.Format("[{0}]", "Not available"))
            {
                return sCheckBoxText; //no changes..
            }

            sCheckBoxText = string.Format("Allow host application {0} to modify registry, disable services, and install drivers/rootkits", _currentRuleEntry.HostShortFileDescription);
            
            return sCheckBoxText;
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
            // Always empty, so Visit leaves the subject text box blank.
            return string.Empty;
        }

        public override bool CheckForDuplicates(bool bAllowForAllSubjects)
        {
            if (_currentRuleEntry == null)
            {
                return false;
            }

            // A one-element array is enough because RegistryContextHelper.GetRulesFor reads only
            // the host.
            System.Collections.Generic.IList<RuleEntry> existingRuleEntryList = ContextHelper.GetRulesFor(new object[] {_currentRuleEntry.HostProcessItem});

            if (existingRuleEntryList == null || existingRuleEntryList.Count == 0)
            {
                return false;
            }

            // Entries with the current Id are removed so a stored rule is not its own duplicate:
            // Ids {5, 8} with current Id 5 leave {8} and give true, while {5} alone leaves nothing
            // and gives false.
            for (int i = 0; i < existingRuleEntryList.Count; i++)
            {
                RuleEntry ruleEntry = existingRuleEntryList[i];
                if (ruleEntry.Id == _currentRuleEntry.Id)
                {
                    existingRuleEntryList.Remove(ruleEntry);
                }
            }

            return existingRuleEntryList.Count > 0 ? true : false;
        }
    }
}
