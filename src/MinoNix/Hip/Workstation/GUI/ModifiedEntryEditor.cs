/*
 * Backs the single-rule editor form for a rule in which a host process modifies another program,
 * the subject. UpdateGuiFromObject copies the rule into the form. Visit copies the form back into
 * the rule, and creates the rule if there is none yet. The remaining overrides supply the form's
 * titles and labels and the duplicate check. The base RuleEntry and the typed field
 * _currentRuleEntry must point to the same object, because most of the text methods read only the
 * typed field. Both UpdateGuiFromObject and Visit recompute whether the OK and change-subject
 * buttons are enabled.
 */
using System;
using System.Collections.Generic;
using System.IO;
// Tools namespace
using MinoNix.Tools;
using MinoNix.Hip.Workstation.Framework;

namespace MinoNix.Hip.Workstation.GUI
{
    public class ModifiedEntryEditor : BaseProcessPairEntryEditor
    {
        /// <summary>
        /// Typed view of the base RuleEntry; the "as" cast leaves it null when there is no entry
        /// yet or the entry is of another type.
        /// </summary>
        private ModifiedProcessRuleEntry _currentRuleEntry = null;

        public ModifiedEntryEditor(RuleEntry ruleEntry, ContextHelper contextHelper) : base(ruleEntry, contextHelper)
        {
            _currentRuleEntry = ruleEntry as ModifiedProcessRuleEntry;
        }

        protected override bool ValidateForm(FormSingleRuleEditor form)
        {
            // Both paths return the base validation result, so this override adds no check of its
            // own.
            bool baseResult = base.ValidateForm(form);
            if (!baseResult)
            {
                return false;
            }

            return baseResult;
        }

        public override void UpdateGuiFromObject(FormSingleRuleEditor form)
        {
            base.UpdateGuiFromObject(form);

            // With no rule yet, the subject area shows only the prompt text, chosen from the allow
            // and all-subjects check boxes.
            if (RuleEntry == null)
            {
                form.imgSubjectIcon.Image = null;
                form.tbSubject.Text = GetSubjectLabelText(form.chkRuleAllowed.Checked, form.chkAllowHostForAllSubjects.Checked);
                form.tbSubjectDetails.Text = string.Empty;
            }
            else
            {
                form.tbSubject.Text = _currentRuleEntry.SubjectDriveProcessName;
                if (_currentRuleEntry.SubjectProcessItem != null)
                {
                    // Version, company and description go on three lines, separated by CRLF.
                    form.tbSubjectDetails.Text = string.Format("Version: {0}\r\nCompany: {1}\r\nDescription: {2}",
                        _currentRuleEntry.SubjectProcessItem.Version,
                        _currentRuleEntry.SubjectProcessItem.Company,
                        _currentRuleEntry.SubjectProcessItem.Description);

                    // An icon is loaded only for a non-empty path naming an existing file; if no
                    // file exists at that path, the image keeps whatever it showed before.
                    if (_currentRuleEntry.SubjectProcessItem.DriveBasedProcessName != string.Empty)
                    {
                        FileInfo fileInfo = new FileInfo(_currentRuleEntry.SubjectProcessItem.DriveBasedProcessName);
                        if (fileInfo.Exists)
                        {
                            System.Drawing.Icon fileIcon = IconReader.GetFileIcon(fileInfo.FullName, IconReader.EnumIconSize.Small, false);
                            form.imgSubjectIcon.Image = fileIcon.ToBitmap();
                            // ToBitmap returns a separate Bitmap, so the icon can be disposed once
                            // it has been copied into the picture box.
                            fileIcon.Dispose();
                        }
                    }
                    else
                    {
                        form.imgSubjectIcon.Image = null;
                    }
                }
                else
                {
                    form.tbSubjectDetails.Text = String.Empty;
                }
            }

            form.btnOK.Enabled = ValidateForm(form);
            // The subject can be changed only when a host path has been entered and the rule is
            // not meant for all subjects.
            form.btnChangeSubject.Enabled = (form.tbHost.Text.Trim() != string.Empty) && (form.chkAllowHostForAllSubjects.Checked == false);
            // While the subject is locked, the details loaded above are replaced by the label
            // text; with all subjects checked, the label text is empty.
            if (form.btnChangeSubject.Enabled == false)
            {
                form.imgSubjectIcon.Image = null;
                form.tbSubject.Text = GetSubjectLabelText(form.chkRuleAllowed.Checked, form.chkAllowHostForAllSubjects.Checked);
                form.tbSubjectDetails.Text = string.Empty;
            }
        }

        public override void Visit(FormSingleRuleEditor form)
        {
            form.btnOK.Enabled = ValidateForm(form);

            form.btnChangeSubject.Enabled = (form.tbHost.Text.Trim() != string.Empty) && (form.chkAllowHostForAllSubjects.Checked == false);

            // Host and subject are both rebuilt from the trimmed paths in the text boxes, and each
            // carries an MD5 hash of its file's content.
            FileVersionRetriever fvrHostProcess = new FileVersionRetriever(form.tbHost.Text.Trim());
            FileVersionRetriever fvrSubjectProcess = new FileVersionRetriever(form.tbSubject.Text.Trim());

            ProcessItem hostProcessItem;
            ProcessItem subjectProcessItem;

            string hostHash = Md5ManagedHelper.EncodeFileContent(fvrHostProcess.FileName);
            hostProcessItem = new ProcessItem(fvrHostProcess.FileName,
                                                fvrHostProcess.Version,
                                                fvrHostProcess.Company,
                                                fvrHostProcess.Description,
                                                hostHash);

            string subjectHash = Md5ManagedHelper.EncodeFileContent(fvrSubjectProcess.FileName);
            subjectProcessItem = new ProcessItem(fvrSubjectProcess.FileName,
                                                fvrSubjectProcess.Version,
                                                fvrSubjectProcess.Company,
                                                fvrSubjectProcess.Description,
                                                subjectHash);

            // A new rule gets the same current time for both of its timestamps.
            if (RuleEntry == null)
            {
                RuleEntry = new ModifiedProcessRuleEntry(form.chkRuleActive.Checked,
                        form.chkRuleAllowed.Checked,
                        form.chkAllowHostForAllSubjects.Checked,
                        hostProcessItem,
                        form.tbRuleNotes.Text.Trim(),
                        DateTime.Now,
                        DateTime.Now,
                        subjectProcessItem);

                // Re-syncs the typed field with the new base entry, so that the text and duplicate
                // methods see the rule just created.
                _currentRuleEntry = RuleEntry as ModifiedProcessRuleEntry;
            }
            else
            {
                // An existing rule is updated in place; only its modified time moves, and its
                // creation time is left as it was.
                _currentRuleEntry.RuleActive = form.chkRuleActive.Checked;
                _currentRuleEntry.RuleAllowed = form.chkRuleAllowed.Checked;
                _currentRuleEntry.RuleValidForAllSubjects = form.chkAllowHostForAllSubjects.Checked;
                _currentRuleEntry.HostProcessItem = hostProcessItem;
                _currentRuleEntry.RuleNotes = form.tbRuleNotes.Text.Trim();
                _currentRuleEntry.ModifiedOn = DateTime.Now;
                _currentRuleEntry.SubjectProcessItem = subjectProcessItem;
            }

            // Now that the rule has a subject item, this shows that item's drive-based path, or
            // nothing when the rule covers all subjects.
            form.tbSubject.Text = GetSubjectLabelText(form.chkRuleAllowed.Checked, form.chkAllowHostForAllSubjects.Checked);
        }

        #region BaseEditor

        public override string GetTitle()
        {
            return "Rule entry for a modifying application";
        }

        public override string GetTextForAllowCheckBox(bool bAllowForHost, bool bAllowForAllSubjects)
        {
            string msgTemplate = "Allow host application to modify a program";

            // Until a rule exists there are no descriptions to name, so the generic wording is
            // used.
            if (_currentRuleEntry == null)
            {
                return msgTemplate;
            }

            if (bAllowForAllSubjects == false)
            {
                // "[Not available]" marks a host without a usable description, so no host name goes
                // into the text.
                if (_currentRuleEntry.HostShortFileDescription == "[Not available]")
                {
                    msgTemplate = "Allow host application to modify a program";
                }
                else if (_currentRuleEntry.SubjectShortFileDescription == "[]"
                    || _currentRuleEntry.SubjectShortFileDescription == "Not available")
                {
                    msgTemplate = string.Format("Allow host application {0} to modify a program", _currentRuleEntry.HostShortFileDescription);
                }
                else
                {
                    msgTemplate = string.Format("Allow host application {0} to modify program {1}",
                    _currentRuleEntry.HostShortFileDescription,
                    _currentRuleEntry.SubjectShortFileDescription);

                }

            }
            else
            {
                // In all-subjects mode only the host can be named, for example "Allow host
                // application Editor to modify any program".
                if (_currentRuleEntry.HostShortFileDescription == "[Not available]")
                {
                    msgTemplate = "Allow host application to modify any program";
                }
                else
                {
                    msgTemplate = string.Format("Allow host application {0} to modify any program", _currentRuleEntry.HostShortFileDescription);
                }
            }

            return msgTemplate;
        }

        public override string GetTextForAllowAll(bool bAllow)
        {
            // The wording depends only on bAllow and not on the current rule.
            string msgTemplate = string.Empty;

            if (bAllow)
            {
                msgTemplate = "Allow host application to modify any program";
            }
            else
            {
                msgTemplate = "Do NOT allow host application to modify any program";
            }

            return msgTemplate;
        }

        public override string GetSubjectGroupText()
        {
            return "Program being modified";
        }

        public override string GetSubjectLabelText(bool bAllowForHost, bool bAllowForAllSubjects)
        {
            // A rule for all subjects has no single subject to show, so the label is empty.
            if (bAllowForAllSubjects)
            {
                return string.Empty;
            }


            // Without a chosen subject, the label prompts for one; the wording follows whether the
            // rule allows or denies the change.
            if ((_currentRuleEntry == null) || (_currentRuleEntry.SubjectProcessItem == null))
            {
                if (bAllowForHost)
                {
                    return "Select a program that the host is allowed to modify ...";
                }
                return "Select a program that the host is not allowed to modify ...";
            }
            else
            {
                if (_currentRuleEntry.SubjectProcessItem != null)
                {
                    // Once a subject is set, the label is its drive-based path.
                    return _currentRuleEntry.SubjectProcessItem.DriveBasedProcessName;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public override bool CheckForDuplicates(bool bAllowForAllSubjects)
        {
            // A rule that does not exist yet cannot collide with anything.
            if (_currentRuleEntry == null)
            {
                return false;
            }

            // Looks up the rules the context holds for this exact host and subject pair.
            IList<RuleEntry> rules = ContextHelper.GetRulesFor(_currentRuleEntry.HostProcessItem, _currentRuleEntry.SubjectProcessItem);
            if (rules == null || rules.Count == 0)
            {
                return false;
            }

            // Find current rule entry and remove it from the list
            for (int i = 0; i < rules.Count; )
            {
                RuleEntry rule = rules[i++];
                if (rule.Id == _currentRuleEntry.Id)
                {
                    rules.Remove(rule);
                }
            }

            // Any rule left over for the same pair counts as a duplicate.
            return rules.Count > 0;
        }
        #endregion
    }
}
