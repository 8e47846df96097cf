using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using MinoNix.Hip.Workstation.Framework;

namespace MinoNix.Hip.Workstation.GUI
{
    /// <summary>
    /// This class is used to edit a rule for a "launching application"
    /// I.e. an application that launches other applications.
    /// </summary>
    public class LaunchedEntryEditor : BaseProcessPairEntryEditor
    {
        private MinoNix.Hip.Workstation.Framework.BaseProcessPairRuleEntry _currentRuleEntry = null;

        public LaunchedEntryEditor(MinoNix.Hip.Workstation.Framework.RuleEntry ruleEntry, ContextHelper contextHelper)
            : base(ruleEntry, contextHelper)
        {
            // Holds the same object as the base RuleEntry, typed as a process-pair rule. It
            // stays null when the entry passed in is null or of another rule type, and the text
            // and duplicate methods below treat null as "no rule yet".
            this._currentRuleEntry = ruleEntry as MinoNix.Hip.Workstation.Framework.BaseProcessPairRuleEntry;
        }

        protected override bool ValidateForm(MinoNix.Hip.Workstation.GUI.FormSingleRuleEditor form)
        {
            bool bRet = base.ValidateForm(form);
            if (bRet == false)
            {
                return false;
            }

            return bRet;
        }
        

        public override void UpdateGuiFromObject(MinoNix.Hip.Workstation.GUI.FormSingleRuleEditor form)
        {
            base.UpdateGuiFromObject(form);

            // Check the new RuleEntry object
            if ((null == this.RuleEntry))
            {
                // There is no RuleEntry object
                // It's a completely new window.

                // Make sure the icon control is empty
                form.imgSubjectIcon.Image = null;

                // A new rule has no subject yet, so the box shows a prompt matching the allow/deny
                // state.
                form.tbSubject.Text = GetSubjectLabelText(form.chkRuleAllowed.Checked, form.chkAllowHostForAllSubjects.Checked);
                form.tbSubjectDetails.Text = string.Empty;
            }
            else
            {
                // Get the rule entry object
                form.tbSubject.Text = _currentRuleEntry.SubjectDriveProcessName;

                // Get details for the subject
                if (_currentRuleEntry.SubjectProcessItem != null)
                {
                    // Show our version, company, and description in the details entry field
                    form.tbSubjectDetails.Text =
                          string.Format("Version: {0}"
                        + "\r\n"
                        + "Company: {1}"
                        + "\r\n"
                        + "Description: {2}",
                        _currentRuleEntry.SubjectProcessItem.Version,
                        _currentRuleEntry.SubjectProcessItem.Company,
                        _currentRuleEntry.SubjectProcessItem.Description);

                    // An empty drive-based path means there is no file to read an icon from, so
                    // the icon is cleared instead.
                    if (string.Empty != _currentRuleEntry.SubjectProcessItem.DriveBasedProcessName)
                    {
                        System.IO.FileInfo fInfo =
                            new System.IO.FileInfo(_currentRuleEntry.SubjectProcessItem.DriveBasedProcessName);
                        // The icon is read only from a file that still exists on disk.
                        if (fInfo.Exists == true)
                        {
                            System.Drawing.Icon result;
                            result = MinoNix.Tools.IconReader.GetFileIcon(
                                fInfo.FullName,
                                MinoNix.Tools.IconReader.EnumIconSize.Small,
                                false);

                            // Set the icon
                            form.imgSubjectIcon.Image = result.ToBitmap();
                            result.Dispose();
                        }
                    }
                    else
                    {
                        // Make sure the icon control is empty
                        form.imgSubjectIcon.Image = null;
                    }
                }
                else
                {
                    form.tbSubjectDetails.Text = string.Empty;
                }
            }

            // The OK button follows the form's validation result each time the GUI is refreshed
            // from the rule.
            form.btnOK.Enabled = ValidateForm(form);
            // Choosing a subject only makes sense once a host is given and the rule is limited to
            // specific programs.
            form.btnChangeSubject.Enabled = form.tbHost.Text.Trim() != string.Empty && ! form.chkAllowHostForAllSubjects.Checked;
            // With subject selection disabled, any subject details loaded above are wiped so the
            // form does not show a program the rule does not target.
            if (form.btnChangeSubject.Enabled == false)
            {
                // Make sure the icon control is empty
                form.imgSubjectIcon.Image = null;

                form.tbSubject.Text = GetSubjectLabelText(form.chkRuleAllowed.Checked, form.chkAllowHostForAllSubjects.Checked);
                form.tbSubjectDetails.Text = string.Empty;
            }
        }

        public override void Visit(MinoNix.Hip.Workstation.GUI.FormSingleRuleEditor form)
        {
            // Check the ok button
            form.btnOK.Enabled = ValidateForm(form);
            form.btnChangeSubject.Enabled = form.tbHost.Text.Trim() != string.Empty && ! form.chkAllowHostForAllSubjects.Checked;

            MinoNix.Tools.FileVersionRetriever hostProcess =
                new MinoNix.Tools.FileVersionRetriever(form.tbHost.Text.Trim());

            MinoNix.Tools.FileVersionRetriever subjectProcess =
                new MinoNix.Tools.FileVersionRetriever(form.tbSubject.Text.Trim());

            ProcessItem hostProcessItem = null;
            ProcessItem subjectProcessItem = null;

            // Calculate the MD5 for the host file
            string md5Hash = MinoNix.Tools.Md5ManagedHelper.EncodeFileContent(hostProcess.FileName);
            // The host file's content hash is computed again on every Visit. A rule built from an
            // edited host path therefore never keeps an older file's hash.
            hostProcessItem = new ProcessItem(hostProcess.FileName, hostProcess.Version, hostProcess.Company, hostProcess.Description, md5Hash);

            // Calculate the MD5 for the subject file
            string md5Subject = MinoNix.Tools.Md5ManagedHelper.EncodeFileContent(subjectProcess.FileName);
            subjectProcessItem = new ProcessItem(subjectProcess.FileName, subjectProcess.Version, subjectProcess.Company, subjectProcess.Description, md5Subject);

            // Check if the this._currentRuleEntry is empty
            // If it is - then we create a new object
            // If it is not - we update the current
            if (null == this.RuleEntry)
            {
                // Create the instance
                this.RuleEntry = CreateRuleEntry(
                    form.chkRuleActive.Checked,
                    form.chkRuleAllowed.Checked,
                    form.chkAllowHostForAllSubjects.Checked,
                    hostProcessItem,
                    form.tbRuleNotes.Text.Trim(),
                    DateTime.Now,
                    DateTime.Now,
                    subjectProcessItem);

                // Keeps the typed field pointing at the new rule. The label, checkbox text and
                // duplicate checks all read _currentRuleEntry rather than RuleEntry.
                this._currentRuleEntry = this.RuleEntry as BaseProcessPairRuleEntry;
            }
            else
            {
                this._currentRuleEntry.RuleActive = form.chkRuleActive.Checked;
                this._currentRuleEntry.RuleAllowed = form.chkRuleAllowed.Checked;
                this._currentRuleEntry.RuleValidForAllSubjects = form.chkAllowHostForAllSubjects.Checked;
                this._currentRuleEntry.HostProcessItem = hostProcessItem;
                this._currentRuleEntry.RuleNotes = form.tbRuleNotes.Text.Trim();
                // Only the modification time changes here. The creation time set when the rule was
                // first built is kept.
                this._currentRuleEntry.ModifiedOn = DateTime.Now;

                // The subject is replaced even when "all subjects" is checked, so the stored rule
                // always carries whatever path the subject box held.
                this._currentRuleEntry.SubjectProcessItem = subjectProcessItem;
            }

            // Set the text field
            form.tbSubject.Text = this.GetSubjectLabelText(form.chkRuleAllowed.Checked, form.chkAllowHostForAllSubjects.Checked);
        }

        public override string GetTitle()
        {
            return "Rule entry for a launching application";
        }

        /// <summary>
        /// Builds the rule this editor edits; a derived editor builds its own rule type.
        /// </summary>
        protected virtual BaseProcessPairRuleEntry CreateRuleEntry(bool ruleActive, bool ruleAllowed, bool ruleAllowedForAllSubjects,
            ProcessItem hostProcessItem, string ruleNotes, DateTime dtCreatedOn, DateTime dtModifiedOn, ProcessItem subjectProcessItem)
        {
            return new LaunchedProcessRuleEntry(ruleActive, ruleAllowed, ruleAllowedForAllSubjects,
                hostProcessItem, ruleNotes, dtCreatedOn, dtModifiedOn, subjectProcessItem);
        }

        /// <summary>
        /// What the host does to the subject, as the captions word it.
        /// </summary>
        protected virtual string Verb
        {
            get { return "launch"; }
        }

        public override string GetTextForAllowCheckBox(bool bAllowForHost, bool bAllowForAllSubjects)
        {
            string sRet = string.Format("Allow host application to {0} a program", Verb);

            // Without a launched-process rule there are no descriptions to use, so the generic
            // text is returned.
            if (null == _currentRuleEntry)
            {
                return sRet;
            }

            if (false == bAllowForAllSubjects)
            {
                // "[Not available]" marks a host with no short description; such a host is left out
                // of the sentence.
                if ("[Not available]" == _currentRuleEntry.HostShortFileDescription)
                {
                    sRet = string.Format("Allow host application to {0} a program", Verb);
                }
                else if ("[]" == _currentRuleEntry.SubjectShortFileDescription
                    || "Not available" == _currentRuleEntry.SubjectShortFileDescription)
                {
                    sRet = string.Format(
                    "Allow host application {0} to {1} a program",
                    _currentRuleEntry.HostShortFileDescription, Verb);
                }
                else
                {
                    sRet = string.Format(
                    "Allow host application {0} to {1} program {2}",
                    _currentRuleEntry.HostShortFileDescription, Verb,
                    _currentRuleEntry.SubjectShortFileDescription);
                }
            }
            else
            {
                // With all subjects allowed, the subject is never named; only the host's
                // description can appear.
                if ("[Not available]" == _currentRuleEntry.HostShortFileDescription)
                {
                    sRet = string.Format("Allow host application to {0} any program", Verb);
                }
                else
                {
                    sRet = string.Format(
                        "Allow host application {0} to {1} any program",
                        _currentRuleEntry.HostShortFileDescription, Verb);
                } 
            }

            return sRet;
        }

        public override string GetTextForAllowAll(bool bAllow)
        {
            string sRet = string.Empty;

            // Wording for the "all programs" choice; it depends only on whether launching is
            // allowed.
            if (bAllow)
            {
                sRet = string.Format("Allow host application to {0} any program", Verb);
            }
            else
            {
                sRet = string.Format("Do NOT allow host application to {0} any program", Verb);
            }

            return sRet;
        }

        public override string GetSubjectGroupText()
        {
            return "Program being launched";
        }

        public override string GetSubjectLabelText(bool bAllowForHost, bool bAllowForAllSubjects)
        {
            // A rule for all subjects has no single program to show, so the label is empty.
            if (true == bAllowForAllSubjects)
            {
                return string.Empty;
            }

            // No rule or no subject yet: prompt the user, and word the prompt by whether launching
            // is allowed.
            if (null == _currentRuleEntry || null == _currentRuleEntry.SubjectProcessItem)
            {
                return GetSubjectPrompt(bAllowForHost);
            }
            else
            {
                if (null != _currentRuleEntry.SubjectProcessItem)
                {
                    return _currentRuleEntry.SubjectProcessItem.DriveBasedProcessName;
                }
                else
                {
                    return string.Empty;
                }
            }           
        }

        /// <summary>
        /// The subject box's prompt while no program is chosen, worded by whether the host is
        /// allowed.
        /// </summary>
        protected virtual string GetSubjectPrompt(bool bAllowForHost)
        {
            if (bAllowForHost)
            {
                return "Select a program that will be allowed to run ...";
            }
            else
            {
                return "Select a program that will NOT be allowed to run ...";
            }
        }

        public override bool CheckForDuplicates(bool bAllowForAllSubjects)
        {
            // With no rule built yet, there is nothing to compare, so no duplicate is reported.
            if (null == _currentRuleEntry)
            {
                return false;
            }

            // Get the duplicates
            IList<RuleEntry> duplicatesList =
                this.ContextHelper.GetRulesFor(_currentRuleEntry.HostProcessItem, _currentRuleEntry.SubjectProcessItem);

            // Any error checking
            if (null == duplicatesList || 0 == duplicatesList.Count)
            {
                return false;
            }

            // There are duplicates
            // Check if one of the entries IS "this._currentRuleEntry"
            int i = 0;
            while (i < duplicatesList.Count)
            {
                RuleEntry entry = duplicatesList[i++];
                // Entries are matched by Id, so the rule being edited is not counted as a
                // duplicate of itself.
                if (entry.Id == this._currentRuleEntry.Id)
                {
                    duplicatesList.Remove(entry);
                }
            }

            // Any entry left after removing this rule is a different rule for the same host and
            // subject.
            return duplicatesList.Count > 0;
        }
    }
}
