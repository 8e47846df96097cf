/*
 * Lists rule entries from the context's binding source in a read-only grid and edits them through
 * FormSingleRuleEditor dialogs opened from the context menu. After an add, modify or delete, the
 * whole list is written back with SubmitRules. A FileSystemWatcher on the rules file reloads the
 * grid when the file changes. The watcher is switched off while this page writes the file, so the
 * page's own save does not cause a reload. Initialise must run first, because it creates the
 * binding source and watcher that the edit methods and handlers use.
 */
using System;
using System.Windows.Forms;
using MinoNix.Hip.Globals;
using MinoNix.Hip.Workstation.Framework;
using System.IO;

namespace MinoNix.Hip.Workstation.GUI
{
    public partial class FormHostEditor : FormBaseTabPage
    {
        public FormHostEditor()
        {
            InitializeComponent();
        }

        public override void Initialise(Control parent, Form host, ContextHelper context, EventHandler<GuiNeedsToUpdateEditorButtonsEventArgs> guiNeedsToUpdateEditorButtons, MinoNix.Enforce.Desktop.RegistrationClient.DesktopDataClient service)
        {
            // The base call runs first so that _context and the callback are set before anything
            // below uses them.
            base.Initialise(parent, host, context, guiNeedsToUpdateEditorButtons, service);

            toolStripLabelTitle.Text = context.Title;

            // With generation off, only the designer's columns appear, each bound through its
            // DataPropertyName.
            dataGridViewRules.AutoGenerateColumns = false;
            _bindingSource = context.GetBindingSource(true);
            dataGridViewRules.DataSource = _bindingSource;

            string fileName = FileNameRuleEntry.GetFileName(context.GetUnderlyingRuleEntryType());
            FileInfo fileInfo = new FileInfo(fileName);
            // Watching the directory with the file name as filter limits events to the rules file.
            _fileSystemWatcher = new FileSystemWatcher(fileInfo.DirectoryName, fileInfo.Name);
            // LastAccess is left out: the reload reads the file, and a read would raise the next
            // reload.
            _fileSystemWatcher.NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.FileName;
            // Changed, Created and Deleted all reload the grid. Renames go through OnRenamed,
            // which checks both names first.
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
            _fileSystemWatcher.EnableRaisingEvents = false;
            try
            {
                // Commits any cell edit in progress before the list is read.
                UpdateDataSourceFromGui();

                // Null asks for an editor on a new entry, where ModifyExisting passes a clone of
                // an existing one.
                EntryEditor entryEditor = _context.CreateInstanceOfEntryEditor(null);
                FormSingleRuleEditor frmRuleEditor = new FormSingleRuleEditor(entryEditor);
                if (DialogResult.OK == frmRuleEditor.ShowDialog(this))
                {
                    bool added;
                    _context.UpdateRuleInCache(entryEditor.RuleEntry, out added);

                    // A non-empty list takes the new entry directly. An empty one is rebuilt from
                    // the context after the cache update, and the grid is rebound to it.
                    if (_bindingSource.List.Count > 0)
                    {
                        _bindingSource.List.Add(entryEditor.RuleEntry);
                    }
                    else
                    {
                        _bindingSource = _context.GetBindingSource(false);
                        dataGridViewRules.DataSource = _bindingSource;
                    }

                    // The whole list is submitted, not only the new entry.
                    _context.SubmitRules(_bindingSource.List, false);
                }
            }
            finally
            {
                // Runs even when the dialog or the submit throws, so file watching always resumes.
                _fileSystemWatcher.EnableRaisingEvents = true;
            }
        }

        public override void ModifyExisting()
        {
            // With no current cell there is nothing to modify. The method returns before the
            // watcher is touched.
            if (dataGridViewRules.CurrentCell == null) return;
            _fileSystemWatcher.EnableRaisingEvents = false;
            try
            {
                UpdateDataSourceFromGui();
                RuleEntry ruleEntryDs = GetSelectedRuleEntry();
                if (ruleEntryDs != null)
                {
                    // The dialog edits a clone, so Cancel leaves the bound entry unchanged. On OK
                    // the changes are copied into the bound object, and the grid shows them.
                    RuleEntry ruleEntry = ruleEntryDs.Clone();
                    EntryEditor entryEditor = _context.CreateInstanceOfEntryEditor(ruleEntry);
                    FormSingleRuleEditor frmRuleEditor = new FormSingleRuleEditor(entryEditor);
                    if (DialogResult.OK == frmRuleEditor.ShowDialog(this))
                    {
                        // Only ModifiedOn is stamped here. CreatedOn keeps its value.
                        ruleEntry.ModifiedOn = DateTime.Now;
                        ruleEntryDs.CopyFrom(ruleEntry);

                        _context.SubmitRules(_bindingSource.List, false);
                    }
                }
                else
                {
                    // Thrown inside the try, so the finally still re-enables the watcher.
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

            DataGridView dgv = GetCurrentGridView();
            DataGridViewSelectedRowCollection selectedRows = dgv.SelectedRows;
            // Button2 makes No the default answer, so pressing Enter deletes nothing.
            if (selectedRows != null && selectedRows.Count > 0 && DialogResult.Yes == MessageBox.Show(this, "Would you like to delete selected rows?", ProductInformation.FrontendTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2))
            {
                object[] itemList = new object[selectedRows.Count];
                int count = 0;
                foreach (DataGridViewRow row in selectedRows)
                {
                    // Column 0 is the hidden Id column, so this collects the rule ids of the
                    // selected rows.
                    itemList[count++] = row.Cells[0].Value;
                }

                _context.RemoveRulesFromCache(itemList);
                _bindingSource = _context.GetBindingSource(false);
                dataGridViewRules.DataSource = _bindingSource;
                _context.SubmitRules(_bindingSource.List, false);
            }

            // Re-enabled whether or not the user confirmed.
            _fileSystemWatcher.EnableRaisingEvents = true;
        }

        public override void ApplyChanges()
        {
            UpdateDataSourceFromGui();
        }

        public override bool HasApply
        {
            get
            {
                return false;
            }
        }

        private RuleEntry GetSelectedRuleEntry()
        {
            DataGridView dgv = GetCurrentGridView();
            // Reads the id from column 0 of the current row. The current cell must be non-null,
            // which ModifyExisting checks before calling.
            ulong ruleId = (ulong)dgv[0, dgv.CurrentCell.RowIndex].Value;
            RuleEntry ruleEntry = _context.GetRuleEntryById(ruleId);
            if (ruleEntry != null) ruleEntry.RefreshVersionInfo();
            return ruleEntry;
        }

        private void ShowNotImplementedMessage()
        {
            MessageBox.Show(Host, "This feature is not implemented yet.", ProductInformation.FrontendTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private void UpdateDataSourceFromGui()
        {
            // Clearing CurrentCell ends edit mode and commits the pending value. Setting it back
            // restores the selection.
            DataGridViewCell dgvc = dataGridViewRules.CurrentCell;
            dataGridViewRules.CurrentCell = null;
            dataGridViewRules.CurrentCell = dgvc;
        }

        public override string TabPageHelpTopic
        {
            get
            {
                return "CC Rules Editor.html";
            }
        }

        private void dataGridViewRules_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            // The callback is optional. The host gets the context menu so it can match its buttons
            // to the menu's actions.
            if (_guiNeedsToUpdateEditorButtons != null)
            {
                _guiNeedsToUpdateEditorButtons(sender, new GuiNeedsToUpdateEditorButtonsEventArgs(GetCurrentContextMenuStrip()));
            }
        }

        private void dataGridViewRules_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            if (_guiNeedsToUpdateEditorButtons != null)
            {
                _guiNeedsToUpdateEditorButtons(sender, new GuiNeedsToUpdateEditorButtonsEventArgs(GetCurrentContextMenuStrip()));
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

        #region FileSystemWatcher
        private void RefreshGui()
        {
            // Rebinds the grid to a freshly built binding source, dropping the old one.
            _bindingSource = _context.GetBindingSource(true);
            dataGridViewRules.DataSource = _bindingSource;
        }

        private void OnChanged(object source, FileSystemEventArgs e)
        {
            // Watcher events arrive on a worker thread. Invoke runs RefreshGui on the grid's UI
            // thread and waits until it is done.
            dataGridViewRules.Invoke(new MethodInvoker(RefreshGui));
        }

        private void OnRenamed(object source, RenamedEventArgs e)
        {
            // The path is rebuilt from the context so it can be compared with the full paths in
            // the event.
            string fileName = Path.GetFullPath(FileNameRuleEntry.GetFileName(_context.GetUnderlyingRuleEntryType()));
            // An exact, case-sensitive string comparison. The grid reloads when the rules file
            // itself is renamed away or another file is renamed onto it.
            if (e.OldFullPath == fileName || e.FullPath == fileName)
            {
                dataGridViewRules.Invoke(new MethodInvoker(RefreshGui));
            }
        }
        #endregion

    }
}
