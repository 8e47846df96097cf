/*
 * A tab page that shows a process snapshot, fetched from the service, in a read-only grid. From
 * the grid the user can retake the snapshot, remove programs from it, add an executable, or open a
 * selected program's folder. RefreshGui pulls the list into _snapshotItems and rebinds the grid,
 * and the page-display, Refresh, take-snapshot and add-program paths all go through it. Deletion
 * edits _snapshotItems in place and sends the whole list back to the service. Rows are matched to
 * items by the file name in grid column 1, which is bound to DriveBasedProcessName, and names are
 * compared case-insensitively.
 */
namespace MinoNix.Hip.Workstation.GUI
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Drawing;
	using System.Windows.Forms;
	using Globals;
	using MinoNix.Enforce.Desktop.RegistrationClient;
	using Workstation.Framework;
	using System.IO;

	/// <summary>
	/// Tab page that shows the snapshot of processes.
	/// </summary>
	public class FormProcessSnapshotViewer : FormBaseTabPage
	{
		#region Members
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;
		private DataGridView dgvProcessSnapshot;
		private Panel panelBackground;
		private ContextMenuStrip contextMenuStrip;
		private ToolStripMenuItem refreshToolStripMenuItem;
		private ToolStripMenuItem takeASnapshotToolStripMenuItem;
		private Panel bottomPanel;
		private Button btnTakeAProcessSnapshot;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItem deleteSelectedProcessFromTheSnapshotToolStripMenuItem;
		private ToolStripMenuItem openFolderToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripMenuItem addNewProgramToTheSnapshotToolStripMenuItem;
		private DataGridViewImageColumn AppIcon;
		private DataGridViewTextBoxColumn columnHostProgram;
		private DataGridViewTextBoxColumn Description;
		private DataGridViewTextBoxColumn Version;
		private DataGridViewTextBoxColumn Company;
		private OpenFileDialog openFileDialog;
		private BindingSource _bindingSource;
		/// <summary>
		/// The list last loaded from the service. The grid is bound to it through _bindingSource,
		/// and deletions change it directly before it is submitted.
		/// </summary>
		private SortableBindingList<AnalysedProcessItem> _snapshotItems;
		/// <summary>
		/// A shared 16x16 empty bitmap that CellFormatting puts in place of a missing icon. It is
		/// static, so one instance serves every row.
		/// </summary>
		private static readonly Image _blankIcon = new Bitmap(16, 16);
		#endregion

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The designer creates the context menu with this container, so disposing the
			// container also disposes the menu.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FormProcessSnapshotViewer));
			this.dgvProcessSnapshot = new System.Windows.Forms.DataGridView();
			this.AppIcon = new System.Windows.Forms.DataGridViewImageColumn();
			this.columnHostProgram = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Description = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Version = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Company = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.refreshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.takeASnapshotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.deleteSelectedProcessFromTheSnapshotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openFolderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.addNewProgramToTheSnapshotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.panelBackground = new System.Windows.Forms.Panel();
			this.bottomPanel = new System.Windows.Forms.Panel();
			this.btnTakeAProcessSnapshot = new System.Windows.Forms.Button();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			((System.ComponentModel.ISupportInitialize)(this.dgvProcessSnapshot)).BeginInit();
			this.contextMenuStrip.SuspendLayout();
			this.panelBackground.SuspendLayout();
			this.bottomPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// dgvProcesses
			// 
			this.dgvProcessSnapshot.AllowUserToAddRows = false;
			this.dgvProcessSnapshot.AllowUserToDeleteRows = false;
			this.dgvProcessSnapshot.AllowUserToOrderColumns = true;
			this.dgvProcessSnapshot.AllowUserToResizeRows = false;
			dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
			this.dgvProcessSnapshot.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle4;
			this.dgvProcessSnapshot.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvProcessSnapshot.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.AppIcon,
            this.columnHostProgram,
            this.Description,
            this.Version,
            this.Company});
			this.dgvProcessSnapshot.ContextMenuStrip = this.contextMenuStrip;
			this.dgvProcessSnapshot.Dock = System.Windows.Forms.DockStyle.Top;
			this.dgvProcessSnapshot.Location = new System.Drawing.Point(0, 0);
			this.dgvProcessSnapshot.Name = "dgvProcesses";
			this.dgvProcessSnapshot.ReadOnly = true;
			this.dgvProcessSnapshot.RowHeadersVisible = false;
			this.dgvProcessSnapshot.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgvProcessSnapshot.ShowCellToolTips = false;
			this.dgvProcessSnapshot.Size = new System.Drawing.Size(599, 280);
			this.dgvProcessSnapshot.TabIndex = 2;
			this.dgvProcessSnapshot.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvProcessSnapshot_CellFormatting);
			// 
			// AppIcon
			// 
			this.AppIcon.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.AppIcon.DataPropertyName = "AppIcon";
			this.AppIcon.HeaderText = "Icon";
			this.AppIcon.Name = "AppIcon";
			this.AppIcon.ReadOnly = true;
			this.AppIcon.Width = 34;
			// 
			// columnHostProgram
			// 
			this.columnHostProgram.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.columnHostProgram.DataPropertyName = "DriveBasedProcessName";
			this.columnHostProgram.HeaderText = "File Name";
			this.columnHostProgram.Name = "columnHostProgram";
			this.columnHostProgram.ReadOnly = true;
			this.columnHostProgram.Width = 79;
			// 
			// Description
			// 
			this.Description.DataPropertyName = "Description";
			this.Description.HeaderText = "Description";
			this.Description.Name = "Description";
			this.Description.ReadOnly = true;
			this.Description.Width = 180;
			// 
			// Version
			// 
			this.Version.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.Version.DataPropertyName = "Version";
			this.Version.HeaderText = "Version";
			this.Version.Name = "Version";
			this.Version.ReadOnly = true;
			this.Version.Width = 67;
			// 
			// Company
			// 
			this.Company.DataPropertyName = "Company";
			this.Company.HeaderText = "Company";
			this.Company.Name = "Company";
			this.Company.ReadOnly = true;
			this.Company.Width = 180;
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.refreshToolStripMenuItem,
            this.takeASnapshotToolStripMenuItem,
            this.toolStripSeparator1,
            this.deleteSelectedProcessFromTheSnapshotToolStripMenuItem,
            this.openFolderToolStripMenuItem,
            this.toolStripSeparator2,
            this.addNewProgramToTheSnapshotToolStripMenuItem});
			this.contextMenuStrip.Name = "contextMenuStrip";
			this.contextMenuStrip.Size = new System.Drawing.Size(309, 126);
			this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
			// 
			// refreshToolStripMenuItem
			// 
			this.refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
			this.refreshToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F5;
			this.refreshToolStripMenuItem.Size = new System.Drawing.Size(308, 22);
			this.refreshToolStripMenuItem.Text = "Refresh";
			this.refreshToolStripMenuItem.Click += new System.EventHandler(this.refreshToolStripMenuItem_Click);
			// 
			// takeASnapshotToolStripMenuItem
			// 
			this.takeASnapshotToolStripMenuItem.Name = "takeASnapshotToolStripMenuItem";
			this.takeASnapshotToolStripMenuItem.Size = new System.Drawing.Size(308, 22);
			this.takeASnapshotToolStripMenuItem.Text = "Take a snapshot of running processes";
			this.takeASnapshotToolStripMenuItem.Click += new System.EventHandler(this.TakeASnapshotHandler);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(305, 6);
			// 
			// deleteSelectedProcessFromTheSnapshotToolStripMenuItem
			// 
			this.deleteSelectedProcessFromTheSnapshotToolStripMenuItem.Name = "deleteSelectedProcessFromTheSnapshotToolStripMenuItem";
			this.deleteSelectedProcessFromTheSnapshotToolStripMenuItem.Size = new System.Drawing.Size(308, 22);
			this.deleteSelectedProcessFromTheSnapshotToolStripMenuItem.Text = "Delete selected program from the snapshot";
			this.deleteSelectedProcessFromTheSnapshotToolStripMenuItem.Click += new System.EventHandler(this.deleteSelectedProcessFromTheSnapshotToolStripMenuItem_Click);
			// 
			// openFolderToolStripMenuItem
			// 
			this.openFolderToolStripMenuItem.Name = "openFolderToolStripMenuItem";
			this.openFolderToolStripMenuItem.Size = new System.Drawing.Size(308, 22);
			this.openFolderToolStripMenuItem.Text = "Open the folder where selected item is located";
			this.openFolderToolStripMenuItem.Click += new System.EventHandler(this.openFolderToolStripMenuItem_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(305, 6);
			// 
			// addNewProgramToTheSnapshotToolStripMenuItem
			// 
			this.addNewProgramToTheSnapshotToolStripMenuItem.Name = "addNewProgramToTheSnapshotToolStripMenuItem";
			this.addNewProgramToTheSnapshotToolStripMenuItem.Size = new System.Drawing.Size(308, 22);
			this.addNewProgramToTheSnapshotToolStripMenuItem.Text = "Add new program to the snapshot";
			this.addNewProgramToTheSnapshotToolStripMenuItem.Click += new System.EventHandler(this.addNewProgramToTheSnapshotToolStripMenuItem_Click);
			// 
			// panelBackground
			// 
			this.panelBackground.Controls.Add(this.bottomPanel);
			this.panelBackground.Controls.Add(this.dgvProcessSnapshot);
			this.panelBackground.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelBackground.Location = new System.Drawing.Point(0, 25);
			this.panelBackground.Name = "panelBackground";
			this.panelBackground.Size = new System.Drawing.Size(599, 342);
			this.panelBackground.TabIndex = 2;
			// 
			// bottomPanel
			// 
			this.bottomPanel.Controls.Add(this.btnTakeAProcessSnapshot);
			this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.bottomPanel.Location = new System.Drawing.Point(0, 293);
			this.bottomPanel.Name = "bottomPanel";
			this.bottomPanel.Size = new System.Drawing.Size(599, 49);
			this.bottomPanel.TabIndex = 3;
			// 
			// btnTakeAProcessSnapshot
			// 
			this.btnTakeAProcessSnapshot.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnTakeAProcessSnapshot.Location = new System.Drawing.Point(483, 14);
			this.btnTakeAProcessSnapshot.Name = "btnTakeAProcessSnapshot";
			this.btnTakeAProcessSnapshot.Size = new System.Drawing.Size(104, 23);
			this.btnTakeAProcessSnapshot.TabIndex = 0;
			this.btnTakeAProcessSnapshot.Text = "Take a snapshot";
			this.btnTakeAProcessSnapshot.UseVisualStyleBackColor = true;
			this.btnTakeAProcessSnapshot.Visible = false;
			this.btnTakeAProcessSnapshot.Click += new System.EventHandler(this.TakeASnapshotHandler);
			// 
			// openFileDialog
			// 
			this.openFileDialog.ShowReadOnly = true;
			this.openFileDialog.SupportMultiDottedExtensions = true;
			// 
			// FormProcessSnapshotViewer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.ClientSize = new System.Drawing.Size(599, 367);
			this.Controls.Add(this.panelBackground);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FormProcessSnapshotViewer";
			this.Resize += new System.EventHandler(this.FormProcessSnapshotViewer_Resize);
			this.Load += new System.EventHandler(this.FormProcessSnapshotViewer_Load);
			this.Controls.SetChildIndex(this.panelBackground, 0);
			((System.ComponentModel.ISupportInitialize)(this.dgvProcessSnapshot)).EndInit();
			this.contextMenuStrip.ResumeLayout(false);
			this.panelBackground.ResumeLayout(false);
			this.bottomPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region Constructor
		public FormProcessSnapshotViewer()
		{
			InitializeComponent();
		}
		#endregion

		#region Initialise
		/// <summary>
		/// The base setup runs first; then the title and the file dialog are set, so the
		/// add-program dialog offers only .exe files.
		/// </summary>
		public override void Initialise(Control parent, Form host, ContextHelper context, EventHandler<GuiNeedsToUpdateEditorButtonsEventArgs> guiNeedsToUpdateEditorButtons, DesktopDataClient service)
		{
			base.Initialise(parent, host, context, guiNeedsToUpdateEditorButtons, service);

			toolStripLabelTitle.Text = @"Process Snapshot Viewer";

			// Turning off column generation keeps the grid to the five designer columns, which
			// bind through DataPropertyName, rather than one column per item property.
			dgvProcessSnapshot.AutoGenerateColumns = false;

			this.openFileDialog.DefaultExt = "exe";
			this.openFileDialog.Filter = "Executables|*.exe";
			this.openFileDialog.ShowReadOnly = true;
			this.openFileDialog.SupportMultiDottedExtensions = true;
		    this.openFileDialog.InitialDirectory = System.AppDomain.CurrentDomain.BaseDirectory;
		}
		#endregion

		private void FormProcessSnapshotViewer_Load(object sender, EventArgs e)
		{
			// The grid is docked to the top, so its height is set by hand to end one pixel above
			// the bottom panel. For example, a bottomPanel.Top of 293 and a grid Top of 0 give a
			// height of 292.
			dgvProcessSnapshot.Height = (bottomPanel.Top - 1) - dgvProcessSnapshot.Top;
		}

		private void FormProcessSnapshotViewer_Resize(object sender, EventArgs e)
		{
			// Top docking does not follow the bottom panel, so the height is recomputed on every
			// resize.
			dgvProcessSnapshot.Height = (bottomPanel.Top - 1) - dgvProcessSnapshot.Top;
		}

		#region RefreshGui
		private void RefreshGui()
		{
			// The service fills the out parameter with a list, and a new BindingSource is built on
			// each call so the grid binds to that list.
			_service.GetProcessSnapshot(out _snapshotItems);
			_bindingSource = new BindingSource { DataSource = _snapshotItems };
			dgvProcessSnapshot.DataSource = _bindingSource;
		}
		#endregion

		#region HasApply
		/// <summary>
		/// Returns false because the form does not have Apply button
		/// </summary>
		public override bool HasApply { get { return false; } }
		#endregion

		#region BeforeDisplaying
		public override void BeforeDisplaying()
		{
			RefreshGui();
		}
		#endregion

		#region GetCurrentContextMenuStrip
		public override ContextMenuStrip GetCurrentContextMenuStrip()
		{
			// No strip is returned; the grid's own context menu is attached in the designer.
			return null;
		}
		#endregion

		#region refreshToolStripMenuItem_Click
		private void refreshToolStripMenuItem_Click(object sender, EventArgs e)
		{
			RefreshGui();
		}
		#endregion

		#region TakeASnapshotHandler
		private void TakeASnapshotHandler(object sender, EventArgs e)
		{
			// No is the default button, so pressing Enter does not replace the snapshot. On Yes,
			// the service takes the snapshot and the grid reloads.
			if (DialogResult.Yes == MessageBox.Show(this, "Are you sure you want to take a new snapshot of running processes?", ProductInformation.FrontendTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2))
			{
				_service.TakeAProcessSnapshot();
				RefreshGui();
			}
		}
		#endregion
        
		#region TabPageHelpTopic
		/// <summary>
		/// Returns the name of the help file to use for the form.
		/// </summary>
		public override string TabPageHelpTopic
		{
			get { return "CC Tools.html"; }
		}
		#endregion

		private void dgvProcessSnapshot_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			// A program with no icon gets a blank one; Mono's image cell throws on null.
			if (e.Value == null && dgvProcessSnapshot.Columns[e.ColumnIndex] == AppIcon)
				e.Value = _blankIcon;
		}

		private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
		{
			DataGridViewSelectedRowCollection selectedRows = dgvProcessSnapshot.SelectedRows;
			// Deleting is offered for one or more selected rows; opening a folder is offered only
			// when exactly one row is selected.
			deleteSelectedProcessFromTheSnapshotToolStripMenuItem.Enabled = selectedRows != null && selectedRows.Count > 0;
			openFolderToolStripMenuItem.Enabled = selectedRows != null && selectedRows.Count == 1;
		}

		private void deleteSelectedProcessFromTheSnapshotToolStripMenuItem_Click(object sender, EventArgs e)
		{
			DataGridViewSelectedRowCollection selectedRows = dgvProcessSnapshot.SelectedRows;
			if (selectedRows != null &&
                selectedRows.Count > 0 && 
                DialogResult.Yes == MessageBox.Show(this, "Would you like to delete selected rows?", ProductInformation.FrontendTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2))
			{
				if (selectedRows != null && selectedRows.Count > 0)
				{
					foreach (DataGridViewRow selectedRow in selectedRows)
					{
						// The first item whose name matches is removed, and the loop breaks at
						// once because removing from the list during foreach would break the
						// enumerator.
						string driveBasedProcessName = selectedRow.Cells[1].Value as string;
						foreach (AnalysedProcessItem processItem in _snapshotItems)
						{
							if (processItem.DriveBasedProcessName.Equals(driveBasedProcessName, StringComparison.InvariantCultureIgnoreCase))
							{
								this._snapshotItems.Remove(processItem);
								break;
							}
						}
					}
					_bindingSource = new BindingSource { DataSource = _snapshotItems };
					// The whole remaining list is sent to the service, not just the removed names.
					_service.SubmitProcessSnapshot(_snapshotItems);
				}
			}
		}

		private void openFolderToolStripMenuItem_Click(object sender, EventArgs e)
		{
			DataGridViewSelectedRowCollection selectedRows = dgvProcessSnapshot.SelectedRows;
			if (selectedRows != null && selectedRows.Count == 1)
			{
				try
				{
					string driveBasedProcessName = selectedRows[0].Cells[1].Value as string;
					// Nothing happens if the file does not exist, and any exception, such as a
					// null name or an invalid path, is swallowed.
					FileInfo fInfo = new FileInfo(driveBasedProcessName);
					if (fInfo.Exists)
					{
						// The "explore" verb, used through the shell, opens the directory in a
						// file browser.
						ProcessStartInfo psi =
							new ProcessStartInfo(fInfo.DirectoryName)
							{
								UseShellExecute = true,
								Verb = "explore"
							};
						Process.Start(psi);
					}
				}
				catch { }
			}
		}

		private void addNewProgramToTheSnapshotToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (DialogResult.OK == this.openFileDialog.ShowDialog(this))
			{
				string fileName = this.openFileDialog.FileName;
				FileInfo fileInfo = new FileInfo(fileName);

				bool alreadyExists = false;
				// foreach casts each element to ImagedProcessItem, and the full path of the chosen
				// file is compared without regard to case.
				foreach (ImagedProcessItem processItem in _snapshotItems)
				{
					if (processItem.DriveBasedProcessName.Equals(fileInfo.FullName, StringComparison.InvariantCultureIgnoreCase))
					{
						alreadyExists = true;
						break;
					}
				}

				if (alreadyExists)
				{
					string mes = string.Format("Application {0} has been already registered.", fileName);
					MessageBox.Show(this, mes, ProductInformation.FrontendTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return;
				}

				// If the service rejects the program, the grid is left as it was.
				if (this._service.SubmitApplication(fileName))
				{
					// Reloading from the service replaces _snapshotItems and the binding source, so the
					// new program appears only if the service stored it.
					RefreshGui();

					// After the reload, the row whose name equals the chosen path is selected and
					// made current, so the new program stands out.
					foreach (DataGridViewRow row in dgvProcessSnapshot.Rows)
					{
						string driveBasedProcessName = row.Cells[1].Value as string;
						if (driveBasedProcessName != null && driveBasedProcessName.Equals(fileName, StringComparison.InvariantCultureIgnoreCase))
						{
							dgvProcessSnapshot.Rows[row.Index].Selected = true;
							dgvProcessSnapshot.CurrentCell = dgvProcessSnapshot.Rows[row.Index].Cells[0];
							break;
						}
					}
				}
			}
		}
	}
}
