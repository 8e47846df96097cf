/*
 * Shows the rules for one rule type as a read-only grid and keeps the grid in step with that
 * type's rule file through a FileSystemWatcher. Initialise must run before any edit method, since
 * it creates the binding source and the watcher that AddNew, ModifyExisting and DeleteExisting
 * use. Each edit pauses the watcher, changes the context's rule cache or the bound list, then
 * hands the whole list to SubmitRules. Watcher events arrive off the UI thread and are passed to
 * the grid's thread before RefreshGui rebinds it. The context menu items call the same edit
 * overrides.
 */
using System;
using System.Windows.Forms;
using System.IO;

using MinoNix.Hip.Workstation.Framework;
using MinoNix.Hip.Globals;
using MinoNix.Enforce.Desktop.RegistrationClient;

namespace MinoNix.Hip.Workstation.GUI
{
    /// <summary>
    /// FormProcessPair only serve as a presentation. Editing/creation is done through FormSingleRuleEditor matching
    /// type of entries. 
    /// </summary>
    public partial class FormProcessPair : FormBaseTabPage
    {

        /// <summary>
        /// Replaced by RefreshGui, by DeleteExisting and by AddNew when the list was empty; each
        /// replacement is followed by reassigning the grid's DataSource, or the grid keeps showing
        /// the old source.
        /// </summary>
        private System.Windows.Forms.BindingSource _bindingSource;
        /// <summary>
        /// Watches the single rule file named for the context's entry type; the edit methods set
        /// EnableRaisingEvents to false while they submit rules.
        /// </summary>
        private System.IO.FileSystemWatcher _fileSystemWatcher;

        public FormProcessPair()
        {
            InitializeComponent();
        }
        public override void Initialise(Control parent, Form host, ContextHelper context, EventHandler<GuiNeedsToUpdateEditorButtonsEventArgs> guiNeedsToUpdateEditorButtons, DesktopDataClient service)
        {
            base.Initialise(parent, host, context, guiNeedsToUpdateEditorButtons, service);

            toolStripLabelTitle.Text = context.Title;

            // With auto-generation off, only the designer columns appear, each bound through its
            // DataPropertyName.
            dataGridViewRules.AutoGenerateColumns = false;
            // The argument is true here and in RefreshGui, and false in AddNew and DeleteExisting
            // right after the cache has been changed.
            _bindingSource = context.GetBindingSource(true);
            dataGridViewRules.DataSource = _bindingSource;

            ProcessPairContextHelper myContext = context as ProcessPairContextHelper;

            // The context cast must succeed here, because the header text and the entry type come
            // from ProcessPairContextHelper.
            columnSubjectDriveProcessName.HeaderText = myContext.HeaderTextForSubjectProcess;

            string fileName = FileNameRuleEntry.GetFileName(myContext.GetUnderlyingRuleEntryType());

            System.IO.FileInfo fi = new System.IO.FileInfo(fileName);
            // The file name is the filter, so other files in the same directory raise no events.
            _fileSystemWatcher = new System.IO.FileSystemWatcher(fi.DirectoryName, fi.Name);

            // LastAccess is left out: the reload reads the file, and a read would raise the next
            // reload.
            _fileSystemWatcher.NotifyFilter = System.IO.NotifyFilters.FileName
                                            | System.IO.NotifyFilters.LastWrite;
                
            // Changed, Created and Deleted all lead to the same full reload; a rename goes to
            // OnRenamed, which checks both paths first.
            _fileSystemWatcher.Changed += new FileSystemEventHandler(OnChanged);
            _fileSystemWatcher.Created += new FileSystemEventHandler(OnChanged);
            _fileSystemWatcher.Deleted += new FileSystemEventHandler(OnChanged);
            _fileSystemWatcher.Renamed += new RenamedEventHandler(OnRenamed);
            _fileSystemWatcher.EnableRaisingEvents = true;
        }

        public override DataGridView GetCurrentGridView()
        {
            return dataGridViewRules;
        }
        public override ContextMenuStrip GetCurrentContextMenuStrip()
        {
            return contextMenuStrip;
        }
        


        public override void AddNew()
        {
            bool added;
            // Pausing the watcher stops this form's own save from raising a reload while the edit
            // is still in progress.
            _fileSystemWatcher.EnableRaisingEvents = false;
            try
            {
                UpdateDataSourceFromGui();

                // Passing null asks the context for an editor with a new entry rather than an
                // existing one.
                EntryEditor editor = _context.CreateInstanceOfEntryEditor(null);

                FormSingleRuleEditor dlg = new FormSingleRuleEditor(editor);

                if (DialogResult.OK == dlg.ShowDialog(this))
                {
                    _context.UpdateRuleInCache(editor.RuleEntry, out added);

                    //Cause BindingList is disconnected we need to handle it Add ourselves or obtain new copy from the cache
                    if (_bindingSource.List.Count > 0)
                    {
                        // Simply add new rule
                        _bindingSource.List.Add(editor.RuleEntry);
                    }
                    else
                    {
                        // We don't want to cause one more re-enumeration - UpdateRule already enumerated new bindingSource
                        _bindingSource = _context.GetBindingSource(false);
                        dataGridViewRules.DataSource = _bindingSource;
                    }

                    // The whole list is submitted, not only the new entry.
                    _context.SubmitRules(_bindingSource.List, false);
                }
            }
            finally
            {
                // The watcher is turned back on even when the dialog or the save throws.
                _fileSystemWatcher.EnableRaisingEvents = true;
            }
        }
        public override void ModifyExisting()
        {
            // Returning here, before the watcher is paused, leaves nothing to restore.
            if (dataGridViewRules.CurrentCell == null) return;
            _fileSystemWatcher.EnableRaisingEvents = false;
            try
            {
                UpdateDataSourceFromGui();

                RuleEntry current = GetSelectedRuleEntry();

                if (current != null)
                {
                    // The dialog edits a clone, so Cancel leaves the bound entry as it was; only
                    // on OK are the clone's values copied back into it.
                    RuleEntry clone = current.Clone();
                
                    EntryEditor editor = _context.CreateInstanceOfEntryEditor(clone);

                    FormSingleRuleEditor dlg = new FormSingleRuleEditor(editor);

                    if (DialogResult.OK == dlg.ShowDialog(this))
                    {
                        clone.ModifiedOn = DateTime.Now;
                        current.CopyFrom(clone);
                        _context.SubmitRules(_bindingSource.List, false);
                    }
                }
                else
                {
                    // The watcher paused above is turned back on below, after this throw as well.
                    throw new InvalidOperationException("RuleEntry is null");
                }
            }
            finally
            {
                _fileSystemWatcher.EnableRaisingEvents = true;
            }
        }
        public override void DeleteExisting()
        {
            _fileSystemWatcher.EnableRaisingEvents = false;
            DataGridView dataGridView = GetCurrentGridView();

            DataGridViewSelectedRowCollection selection = dataGridView.SelectedRows;
            if (selection != null
                 && selection.Count > 0
                 && System.Windows.Forms.DialogResult.Yes == MessageBox.Show(this
                                                                             , "Would you like to delete selected rows?"
                                                                             , ProductInformation.FrontendTitle
                                                                             , MessageBoxButtons.YesNo
                                                                             , MessageBoxIcon.Warning
                                                                             , MessageBoxDefaultButton.Button2))
            {

                // Cell 0 is the hidden Id column, the first column added in the designer, so this
                // collects the rule Ids of the selected rows, for example two rows give an array
                // of two Ids.
                object[] ruleIds = new object[selection.Count];
                int i = 0;
                foreach (DataGridViewRow row in selection)
                {
                    ruleIds[i++] = row.Cells[0].Value;
                }
                _context.RemoveRulesFromCache(ruleIds);
                // The rows were removed from the cache, not from the bound list, so the list is
                // fetched again and rebound before it is submitted.
                _bindingSource = _context.GetBindingSource(false);
                dataGridViewRules.DataSource = _bindingSource;

                _context.SubmitRules(_bindingSource.List, false);
            }
            _fileSystemWatcher.EnableRaisingEvents = true;
        }
        public override void ApplyChanges()
        {
            UpdateDataSourceFromGui();

            ShowNotImplementedMessage();
            
        }
        public override bool HasApply
        {
            get { return false; }
        }

        private RuleEntry GetSelectedRuleEntry()
        {
            DataGridView dataGridView = GetCurrentGridView();

            // Needs a current cell, which ModifyExisting checks first; the value in column 0 is
            // cast to ulong and used as the rule Id for the cache lookup.
            ulong ruleId = (ulong)dataGridView[0, dataGridView.CurrentCell.RowIndex].Value;
            RuleEntry rv = _context.GetRuleEntryById(ruleId);
            // Version info is refreshed only when the Id was found; a null result goes back to the
            // caller, where ModifyExisting throws.
            if (rv != null) rv.RefreshVersionInfo();
            return rv;
        }


        private void ShowNotImplementedMessage()
        {
            MessageBox.Show(Host
                          , "This feature is not implemented yet."
                          , ProductInformation.FrontendTitle
                          , MessageBoxButtons.OK
                          , MessageBoxIcon.Warning);
        }

        private void UpdateDataSourceFromGui()
        {
            // Clearing the current cell and setting it back ends any edit in progress, so a
            // pending cell value reaches the bound entry before it is read or submitted; if no
            // cell was current, both assignments leave it null.
            DataGridViewCell cell = dataGridViewRules.CurrentCell;
            dataGridViewRules.CurrentCell = null;
            dataGridViewRules.CurrentCell = cell;
        }

        public override string TabPageHelpTopic
        {
            get { return "CC Rules Editor.html"; }
        }

        /// <summary>
        /// Each change in row count, including a rebind, lets the host refresh its editor buttons
        /// against this form's context menu.
        /// </summary>
        private void dataGridViewRules_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            if (_guiNeedsToUpdateEditorButtons != null)
            {
                _guiNeedsToUpdateEditorButtons(sender
                                               , new GuiNeedsToUpdateEditorButtonsEventArgs(GetCurrentContextMenuStrip()));
            }
        }
        private void dataGridViewRules_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            if (_guiNeedsToUpdateEditorButtons != null)
            {
                _guiNeedsToUpdateEditorButtons(sender
                                               , new GuiNeedsToUpdateEditorButtonsEventArgs(GetCurrentContextMenuStrip()));
            }
        }

        private void addNewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddNew();
        }

        private void modifyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ModifyExisting();
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DeleteExisting();
        }

        private void RefreshGui()
        {
            // Unlike AddNew and DeleteExisting, this passes true, and it runs whenever the watcher
            // reports the rule file.
            _bindingSource = _context.GetBindingSource(true);
            dataGridViewRules.DataSource = _bindingSource;
        }
        // Define the event handlers.
        private void OnChanged(object source, FileSystemEventArgs e)
        {
            // FileSystemWatcher raises its events on a thread-pool thread, and grid controls may
            // only be changed on their own UI thread; Invoke waits there until the rebind has
            // finished.
            dataGridViewRules.Invoke(new MethodInvoker(RefreshGui));
        }

        private void OnRenamed(object source, RenamedEventArgs e)
        {
            // Specify what is done when a file is renamed.
            string fileName = Path.GetFullPath(FileNameRuleEntry.GetFileName(_context.GetUnderlyingRuleEntryType()));
            // A rename is handled when the rule file itself is renamed away or another file is
            // renamed onto it.
            if (e.OldFullPath == fileName || e.FullPath == fileName)
            {
                // The same rebind as OnChanged, run on the grid's UI thread.
                dataGridViewRules.Invoke(new MethodInvoker(RefreshGui));
            }
        }
    }
}
