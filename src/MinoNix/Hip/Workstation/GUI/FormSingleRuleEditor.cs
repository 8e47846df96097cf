using System;
using System.IO;
using System.Windows.Forms;
using MinoNix.Tools;

namespace MinoNix.Hip.Workstation.GUI
{
    /// <summary>
    /// Dialog that adds or changes one rule. The editor it is given fills it from the rule when it
    /// opens and reads it back into the rule as the user edits; OK is enabled only while the
    /// editor finds the form valid.
    /// </summary>
    public partial class FormSingleRuleEditor : Form
    {
        private readonly EntryEditor _editor;

        /// <summary>
        /// True while the editor fills the form, so the fields it sets one by one are not read
        /// back into the rule half-filled.
        /// </summary>
        private bool _updatingGui = false;

        public FormSingleRuleEditor(EntryEditor editor)
        {
            InitializeComponent();
            _editor = editor;
        }

        internal void UpdateAllowDisallowForAllSubjectsCheckBox()
        {
            chkAllowHostForAllSubjects.Text = _editor.GetTextForAllowAll(chkRuleAllowed.Checked);
        }

        internal void chkRuleAllowed_CheckedChanged(object sender, EventArgs e)
        {
            UpdateAllowDisallowForAllSubjectsCheckBox();
            VisitEditor();
        }

        internal void chkAllowHostForAllSubjects_CheckedChanged(object sender, EventArgs e)
        {
            VisitEditor();
        }

        private void FormSingleRuleEditor_Load(object sender, EventArgs e)
        {
            _updatingGui = true;
            try
            {
                _editor.UpdateGuiFromObject(this);
            }
            finally
            {
                _updatingGui = false;
            }
        }

        private void tbHost_TextChanged(object sender, EventArgs e)
        {
            VisitEditor();
        }

        private void btnChangeSubject_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Title = grpSubject.Text;
                dlg.Filter = "Programs (*.exe)|*.exe|All files (*.*)|*.*";
                dlg.CheckFileExists = true;
                if (File.Exists(tbSubject.Text.Trim()))
                {
                    dlg.FileName = tbSubject.Text.Trim();
                }

                if (DialogResult.OK == dlg.ShowDialog(this))
                {
                    tbSubject.Text = dlg.FileName;
                    VisitEditor();
                }
            }
        }

        /// <summary>
        /// The rule is read from the form once more; the dialog closes only when it is valid and no
        /// other rule already covers the same host (and subject).
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            _editor.Visit(this);
            if (!btnOK.Enabled)
            {
                return;
            }

            if (_editor.CheckForDuplicates(chkAllowHostForAllSubjects.Checked))
            {
                MessageBox.Show(this
                              , "Another rule already covers this application. Change that rule instead."
                              , Text
                              , MessageBoxButtons.OK
                              , MessageBoxIcon.Warning);
                return;
            }

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Hands the user's edit to the editor, then shows what it made of it: the captions, the
        /// host's details and the chosen subject.
        /// </summary>
        private void VisitEditor()
        {
            if (_updatingGui)
            {
                return;
            }

            _editor.Visit(this);

            chkRuleAllowed.Text = _editor.GetTextForAllowCheckBox(chkRuleAllowed.Checked, chkAllowHostForAllSubjects.Checked);
            tbHostVersion.Text = _editor.HostVersion;
            tbHostCompany.Text = _editor.HostCompany;
            tbHostDescription.Text = _editor.HostDescription;

            string subjectPath = tbSubject.Text.Trim();
            if (File.Exists(subjectPath))
            {
                FileVersionRetriever subject = new FileVersionRetriever(subjectPath);
                tbSubjectDetails.Text = string.Format("Version: {0}\r\nCompany: {1}\r\nDescription: {2}",
                    subject.Version, subject.Company, subject.Description);
                using (System.Drawing.Icon icon = IconReader.GetFileIcon(subjectPath, IconReader.EnumIconSize.Small, false))
                {
                    imgSubjectIcon.Image = icon.ToBitmap();
                }
            }
            else
            {
                tbSubjectDetails.Text = string.Empty;
                imgSubjectIcon.Image = null;
            }
        }
    }
}
