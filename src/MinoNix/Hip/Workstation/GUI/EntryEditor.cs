/*
 * Fills a single-rule editor form from a rule entry and checks the host and subject paths typed
 * into it. The entry may be null when a rule is new, and the properties then give defaults:
 * active, allowed, not valid for all subjects, empty notes and the current time.
 * UpdateGuiFromObject copies these values into the form with its two checkbox handlers detached,
 * and asks subclasses for the titles and label texts. ValidateForm accepts only a non-blank host
 * path that names an existing file, and the process-pair subclass adds the same test for the
 * subject unless the rule covers all subjects.
 */
using System;
using System.IO;
using MinoNix.Hip.Workstation.Framework;

namespace MinoNix.Hip.Workstation.GUI
{
	/// <summary>
	/// Base class for the editors that fill the single rule editor form from a rule entry.
	/// </summary>
	public abstract class EntryEditor
	{
		/// <summary>
		/// May be null; every property below then falls back to a default instead of reading the
		/// entry.
		/// </summary>
		private RuleEntry _ruleEntry;
		private readonly ContextHelper _contextHelper;

		public abstract void Visit(FormSingleRuleEditor form);
		public abstract string GetTitle();
		public abstract string GetTextForAllowCheckBox(bool bAllowForHost, bool bAllowForAllSubjects);
		public abstract string GetTextForAllowAll(bool bAllow);
		public abstract string GetSubjectGroupText();
		public abstract string GetSubjectLabelText(bool bAllowForHost, bool bAllowForAllSubjects);
		public abstract bool CheckForDuplicates(bool bAllowForAllSubjects);

		public EntryEditor(RuleEntry ruleEntry, ContextHelper contextHelper)
		{
			_ruleEntry = ruleEntry;
			_contextHelper = contextHelper;
		}

		public virtual void UpdateGuiFromObject(FormSingleRuleEditor form)
		{
			// Detached so that setting Checked below does not run the form's handlers; they are
			// attached again at the end of this method.
			form.chkRuleAllowed.CheckedChanged -= new EventHandler(form.chkRuleAllowed_CheckedChanged);
			form.chkAllowHostForAllSubjects.CheckedChanged -= new EventHandler(form.chkAllowHostForAllSubjects_CheckedChanged);

			form.Text = GetTitle();
			form.chkRuleActive.Checked = RuleActive;
			form.chkRuleAllowed.Checked = RuleAllowed;
			form.lblRuleCreatedOn.Text = "Created on: " + RuleCreatedOn.ToString("yyyy-MM-dd");
			form.lblRuleModifiedOn.Text = "Modified on: " + RuleModifiedOn.ToString("yyyy-MM-dd");
			// Runs before the all-subjects box is set from the entry, so it sees that box's
			// earlier state.
			form.UpdateAllowDisallowForAllSubjectsCheckBox();
			form.chkAllowHostForAllSubjects.Checked = RuleValidForAllSubjects;
			// Uses the two boxes just loaded, so the label matches the entry rather than the
			// form's earlier state.
			form.chkRuleAllowed.Text = GetTextForAllowCheckBox(form.chkRuleAllowed.Checked, form.chkAllowHostForAllSubjects.Checked);

			// With no entry the host fields are cleared, so values left from an earlier rule do
			// not remain.
			if (RuleEntry == null)
			{
				form.tbHost.Text = string.Empty;
				form.tbHostVersion.Text = string.Empty;
				form.tbHostCompany.Text = string.Empty;
				form.tbHostDescription.Text = string.Empty;
			}
			else
			{
				form.tbHost.Text = RuleEntry.HostDriveProcessName;
				form.tbHostVersion.Text = RuleEntry.HostProcessItem.Version;
				form.tbHostCompany.Text = RuleEntry.HostProcessItem.Company;
				form.tbHostDescription.Text = RuleEntry.HostProcessItem.Description;
			}

			form.tbRuleNotes.Text = RuleNotes;
			form.grpSubject.Text = GetSubjectGroupText();

			form.chkRuleAllowed.CheckedChanged += new EventHandler(form.chkRuleAllowed_CheckedChanged);
			form.chkAllowHostForAllSubjects.CheckedChanged += new EventHandler(form.chkAllowHostForAllSubjects_CheckedChanged);
		}

		protected virtual bool ValidateForm(FormSingleRuleEditor form)
		{
			// Trimming makes a path of only spaces count as blank, for example "   " gives false.
			string hostPath = form.tbHost.Text.Trim();
			if (hostPath == string.Empty)
			{
				return false;
			}
			FileInfo hostFile = new FileInfo(hostPath);
			// A missing file gives false, and so does a path naming a directory, since
			// FileInfo.Exists is false for directories.
			return hostFile.Exists;
		}

		protected internal RuleEntry RuleEntry
		{
			get { return _ruleEntry; }
			set { _ruleEntry = value; }
		}

		public bool RuleActive
		{
			get
			{
				if (_ruleEntry == null)
				{
					// A new rule starts out active.
					return true;
				}
				return _ruleEntry.RuleActive;
			}
		}

		public bool RuleAllowed
		{
			get
			{
				if (_ruleEntry == null)
				{
					return true;
				}
				return _ruleEntry.RuleAllowed;
			}
		}

		public bool RuleValidForAllSubjects
		{
			get
			{
				if (_ruleEntry == null)
				{
					return false;
				}
				return _ruleEntry.RuleValidForAllSubjects;
			}
		}

		public string RuleNotes
		{
			get
			{
				if (_ruleEntry == null)
				{
					return string.Empty;
				}
				return _ruleEntry.RuleNotes;
			}
		}

		public DateTime RuleCreatedOn
		{
			get
			{
				if (_ruleEntry == null)
				{
					// Each read takes the clock again, so a new rule shows today's date as both
					// created and modified date.
					return DateTime.Now;
				}
				return _ruleEntry.CreatedOn;
			}
		}

		public DateTime RuleModifiedOn
		{
			get
			{
				if (_ruleEntry == null)
				{
					return DateTime.Now;
				}
				return _ruleEntry.ModifiedOn;
			}
		}

		public string HostVersion
		{
			get
			{
				string version;
				// The same value UpdateGuiFromObject reads straight from the entry, with an empty
				// string for a new rule.
				if (_ruleEntry == null)
				{
					version = string.Empty;
				}
				else
				{
					version = _ruleEntry.HostProcessItem.Version;
				}
				return version;
			}
		}

		public string HostCompany
		{
			get
			{
				string company;
				if (_ruleEntry == null)
				{
					company = string.Empty;
				}
				else
				{
					company = _ruleEntry.HostProcessItem.Company;
				}
				return company;
			}
		}

		public string HostDescription
		{
			get
			{
				string description;
				if (_ruleEntry == null)
				{
					description = string.Empty;
				}
				else
				{
					description = _ruleEntry.HostProcessItem.Description;
				}
				return description;
			}
		}

		public ContextHelper ContextHelper
		{
			get { return _contextHelper; }
		}
	}

	/// <summary>
	/// Base class for the editors of rules that pair a host process with a subject process.
	/// </summary>
	public abstract class BaseProcessPairEntryEditor : EntryEditor
	{
		private BaseProcessPairRuleEntry _currentRuleEntry;

		public BaseProcessPairEntryEditor(RuleEntry ruleEntry, ContextHelper contextHelper)
			: base(ruleEntry, contextHelper)
		{
			// The "as" cast gives null when the entry is null or is not a process-pair entry.
			_currentRuleEntry = ruleEntry as BaseProcessPairRuleEntry;
		}

		public override void UpdateGuiFromObject(FormSingleRuleEditor form)
		{
			base.UpdateGuiFromObject(form);
		}

		protected override bool ValidateForm(FormSingleRuleEditor form)
		{
			bool isValid = base.ValidateForm(form);
			if (!isValid)
			{
				return false;
			}
			// When the rule applies to all subjects, the subject box is not checked at all, even
			// if it is blank.
			if (form.chkAllowHostForAllSubjects.Checked)
			{
				return isValid;
			}
			// The subject gets the same test as the host: it must be non-blank after trimming and
			// name an existing file.
			string subjectPath = form.tbSubject.Text.Trim();
			if (subjectPath == string.Empty)
			{
				return false;
			}
			FileInfo subjectFile = new FileInfo(subjectPath);
			return subjectFile.Exists;
		}
	}
}
