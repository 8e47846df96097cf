/*
 * Lists the processes that the service reports, either all of them or only those whose
 * InSnapshotList is false, and lets the user end processes from the grid's context menu.
 * Initialise must run before the page is shown: it calls the base setup, turns off column
 * generation and selects the "all" view. BeforeDisplaying, the Refresh menu item and the radio
 * buttons all go through RefreshGui, which reloads the lists and rebinds the grid. CellFormatting
 * colours each row from its hidden InSnapshotList cell. TerminateApplicationsHandler builds lists
 * of process IDs and passes them to the service with an option code.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using MinoNix.Hip.Workstation.Framework;

namespace MinoNix.Hip.Workstation.GUI
{
    /// <summary>
    /// This class displays the snapshot of running programs and any unrecognised programs.
    /// </summary>
    public partial class FormTerminateApplications : FormBaseTabPage
    {
        #region construction/destruction

        /// <summary>
        /// Constructor
        /// </summary>
        public FormTerminateApplications()
        {
            // Both fonts are built from the form's font, are reused by CellFormatting, and are
            // disposed in Dispose when disposing is true.
            InitializeComponent();
            _boldFont = new Font(this.Font, FontStyle.Bold);
            _regularFont = new Font(this.Font, FontStyle.Regular);
        }

        /// <summary>
        /// With AutoGenerateColumns off, only the designer's columns appear, each filled through
        /// its DataPropertyName. Setting _bAllItems to true matches rbShowAll, which the designer
        /// leaves checked.
        /// </summary>
        public override void Initialise(Control parent, Form host, ContextHelper context, EventHandler<GuiNeedsToUpdateEditorButtonsEventArgs> guiNeedsToUpdateEditorButtons, MinoNix.Enforce.Desktop.RegistrationClient.DesktopDataClient service)
        {
            base.Initialise(parent, host, context, guiNeedsToUpdateEditorButtons, service);

            toolStripLabelTitle.Text = "Terminate Applications";
            dgvProcesses.AutoGenerateColumns = false;

            _bAllItems = true;
        }
        #endregion //construction/destruction

        #region event handlers
        /// <summary>
        /// The grid is not docked, so it is placed by hand between the top and bottom panels, one
        /// pixel above the bottom panel. For example, a top panel at 0 with height 101 and a bottom
        /// panel at 261 give Top 101 and Height 159.
        /// </summary>
        private void FormTerminateApplications_Load(object sender, EventArgs e)
        {
            dgvProcesses.Top = topPanel.Top + topPanel.Height;
            dgvProcesses.Height = (bottomPanel.Top - 1) - dgvProcesses.Top;
            dgvProcesses.Width = topPanel.Width;
        }

        /// <summary>
        /// Repeats the layout from Load so the grid follows the panels when the form is resized.
        /// </summary>
        private void FormTerminateApplications_Resize(object sender, EventArgs e)
        {
            dgvProcesses.Top = topPanel.Top + topPanel.Height;
            dgvProcesses.Height = (bottomPanel.Top - 1) - dgvProcesses.Top;
            dgvProcesses.Width = topPanel.Width;
        }

        /// <summary>
        /// Each call fetches a fresh list from the service and replaces _allItems,
        /// _unrecognisedItems and the BindingSource. For example, five items with two not in the
        /// snapshot give an unrecognised list of two, whichever view is shown.
        /// </summary>
        private void RefreshGui(bool bAllItems)
        {
            _service.GetListOfRunningProcessesBeingAnalysed(out _allItems);
            _unrecognisedItems = new SortableBindingList<AnalysedProcessItem>();
            foreach (AnalysedProcessItem item in _allItems)
            {
                if (!item.InSnapshotList)
                    _unrecognisedItems.Add(item);
            }

            _bindingSource = new BindingSource();
            if (bAllItems)
                _bindingSource.DataSource = _allItems;
            else
                _bindingSource.DataSource = _unrecognisedItems;
            dgvProcesses.DataSource = _bindingSource;
        }
        #endregion //event handlers

        #region FormBaseTabPage overrides

        public override bool HasApply { get { return false; } }

        /// <summary>
        /// The list is reloaded every time the page is shown and keeps the view the user last
        /// chose.
        /// </summary>
        public override void BeforeDisplaying()
        {
            RefreshGui(_bAllItems);
        }

        public override ContextMenuStrip GetCurrentContextMenuStrip()
        {
            return null;
        }
        #endregion //FormBaseTabPage overrides

        private void refreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RefreshGui(_bAllItems);
        }

        public override string TabPageHelpTopic
        {
            get { return @"CC Fire Brigade.html"; }
        }

        /// <summary>
        /// Opening a folder needs exactly one selected row. The terminate items stay enabled even
        /// when nothing is selected.
        /// </summary>
        private void contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var rows = dgvProcesses.SelectedRows;
            openFolderToolStripMenuItem.Enabled = ((rows != null) && (rows.Count == 1));
        }

        /// <summary>
        /// Both radio buttons share this handler, and CheckedChanged also fires on the button being
        /// cleared. The Checked test makes sure there is only one reload per switch.
        /// </summary>
        private void ItemsToShowCheckedChanged(object sender, EventArgs e)
        {
            if ((sender is RadioButton) && (sender as RadioButton).Checked)
            {
                _bAllItems = (sender == rbShowAll);
                RefreshGui(_bAllItems);
            }
        }

        private void openFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var rows = dgvProcesses.SelectedRows;
            if ((rows != null) && (rows.Count == 1))
            {
                try
                {
                    // Cell 1 is the File Name column, bound to DriveBasedProcessName. If the file
                    // does not exist, nothing opens, and any exception, such as a null path, is
                    // swallowed.
                    string fullPath =  rows[0].Cells[1].Value as string;
                    var fi = new FileInfo(fullPath);
                    if(fi.Exists)
                    {
                        var psi = new ProcessStartInfo(fi.DirectoryName);
                        psi.UseShellExecute = true;
                        psi.Verb = @"explore";
                        Process.Start(psi);
                    }
                }
                catch { }
            }
        }

        private void chbHighlightUnrecognised_CheckedChanged(object sender, EventArgs e)
        {
            // Refresh repaints the grid, which runs CellFormatting again so the colours follow the
            // checkbox.
            dgvProcesses.Refresh();
        }

        /// <summary>
        /// This is used to set the row font and color for default or red background 
        /// </summary>
        private void dgvProcesses_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Detaching the handler keeps the row-style changes made below from re-entering it. It
            // is attached again at the end.
            dgvProcesses.CellFormatting -= dgvProcesses_CellFormatting;

            // A program with no icon gets a blank one; Mono's image cell throws on null.
            if (e.Value == null && dgvProcesses.Columns[e.ColumnIndex] == AppIcon)
                e.Value = _blankIcon;

            int rowIdx = e.RowIndex;
            if (chbHighlightUnrecognised.Checked)
            {
                // Rows that are in the snapshot are left as they are, so they keep whatever style
                // was last set on them.
                bool bRowIsInSnapshotList = (bool) dgvProcesses.Rows[rowIdx].Cells[@"InSnapshotList"].Value;
                if (bRowIsInSnapshotList == false)
                {
                    //highlight
                    dgvProcesses.Rows[rowIdx].DefaultCellStyle.BackColor = Color.Red;
                    dgvProcesses.Rows[rowIdx].DefaultCellStyle.Font = _boldFont;
                }
            }
            else
            {
                // With highlighting off, every row's style is reset. Even rows become white and
                // odd rows light yellow, the same colour as AlternatingRowsDefaultCellStyle, so
                // row 3 turns yellow. This also clears any red or bold left from highlighting.
                if (rowIdx%2 == 0)
                {
                    dgvProcesses.Rows[rowIdx].DefaultCellStyle.BackColor = Color.FromArgb(255, 255, 255);
                }
                else
                {
                    dgvProcesses.Rows[rowIdx].DefaultCellStyle.BackColor = Color.FromArgb(255, 255, 192);
                }
                dgvProcesses.Rows[rowIdx].DefaultCellStyle.Font = _regularFont;
            }

            dgvProcesses.CellFormatting += dgvProcesses_CellFormatting;
        }

        /// <summary>
        /// The option code sent to the service is 1 for unrecognised processes and 0 for selected
        /// ones. Each list is built when the menu item is clicked.
        /// </summary>
        private void TerminateApplicationsHandler(object sender, EventArgs e)
        {

            int option = 0;
            List<int> listOfPIDs = new List<int>();

            if (sender == miTerminateAllUnrecognised)
            {
                // Terminate All Unrecognised Applications
                option = 1; // Terminate all unrecognised applications
                // Reads from _allItems, not the grid, so unrecognised processes hidden by no
                // filter and those outside the current view are both included, as of the last
                // refresh.
                foreach (AnalysedProcessItem item in _allItems)
                {
                    if (!item.InSnapshotList)
                    {
                        listOfPIDs.Add(item.ProcessId);
                    }
                }
                _service.TerminateApplications(option, listOfPIDs.ToArray());
                return;
            }

            if (sender == miTerminateSelected)
            {
                // Terminate Selected Applications
                option = 0; // Terminate selected applications only
                // Selected rows are read from the grid, so only rows in the current view can be
                // chosen.
                foreach (DataGridViewRow row in dgvProcesses.Rows)
                {
                    if (row.Selected)
                    {
                        int pid = (int)row.Cells[@"ProcessId"].Value;
                        listOfPIDs.Add(pid);
                    }
                }
                _service.TerminateApplications(option, listOfPIDs.ToArray());
                return;
            }

            // This item makes two service calls, first for every unrecognised process and then for
            // the selected rows. A selected unrecognised process therefore appears in both calls.
            if (sender == miTerminateSelectedAndUnrecognised)
            {
                // Terminate All Unrecognised Applications
                option = 1; // Terminate all unrecognised applications
                foreach (AnalysedProcessItem item in _allItems)
                {
                    if (!item.InSnapshotList)
                    {
                        listOfPIDs.Add(item.ProcessId);
                    }
                }
                _service.TerminateApplications(option, listOfPIDs.ToArray());

                // Terminate Selected Applications
                option = 0; // Terminate selected applications only
                // Clearing the list keeps the unrecognised IDs out of the second call.
                listOfPIDs.Clear();
                foreach (DataGridViewRow row in dgvProcesses.Rows)
                {
                    if (row.Selected)
                    {
                        int pid = (int) row.Cells[@"ProcessId"].Value;
                        listOfPIDs.Add(pid);
                    }
                }
                _service.TerminateApplications(option, listOfPIDs.ToArray());
            }
        }
        #region fields
        private BindingSource _bindingSource;
        /// <summary>
        /// Holds the full list from the last RefreshGui and is the source for option 1
        /// terminations.
        /// </summary>
        private SortableBindingList<AnalysedProcessItem> _allItems;
        private SortableBindingList<AnalysedProcessItem> _unrecognisedItems;
        /// <summary>
        /// Records which radio button is chosen, so each refresh keeps showing the same view.
        /// </summary>
        private bool _bAllItems;
        /// <summary>
        /// An empty 16 by 16 bitmap, shared by every instance of the form.
        /// </summary>
        private static readonly Image _blankIcon = new Bitmap(16, 16);
        // Made once for the highlighted and plain rows, since cell formatting runs for every cell
        // on every repaint.
        private readonly Font _boldFont;
        private readonly Font _regularFont;
        #endregion //fields

    }
}
