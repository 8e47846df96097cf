namespace MinoNix.Hip.Workstation.GUI
{
    partial class FormTerminateApplications
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                _boldFont.Dispose();
                _regularFont.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTerminateApplications));
            this.dgvProcesses = new System.Windows.Forms.DataGridView();
            this.AppIcon = new System.Windows.Forms.DataGridViewImageColumn();
            this.columnHostProgram = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ProcessId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Description = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Version = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Company = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.InSnapshotList = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.refreshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openFolderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.miTerminateSelected = new System.Windows.Forms.ToolStripMenuItem();
            this.miTerminateSelectedAndUnrecognised = new System.Windows.Forms.ToolStripMenuItem();
            this.miTerminateAllUnrecognised = new System.Windows.Forms.ToolStripMenuItem();
            this.panelBackground = new System.Windows.Forms.Panel();
            this.topPanel = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.chbHighlightUnrecognised = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbShowUnrecognised = new System.Windows.Forms.RadioButton();
            this.rbShowAll = new System.Windows.Forms.RadioButton();
            this.bottomPanel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.dgvProcesses)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.panelBackground.SuspendLayout();
            this.topPanel.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvProcesses
            // 
            this.dgvProcesses.AllowUserToAddRows = false;
            this.dgvProcesses.AllowUserToDeleteRows = false;
            this.dgvProcesses.AllowUserToOrderColumns = true;
            this.dgvProcesses.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.dgvProcesses.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvProcesses.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvProcesses.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.AppIcon,
            this.columnHostProgram,
            this.ProcessId,
            this.Description,
            this.Version,
            this.Company,
            this.InSnapshotList});
            this.dgvProcesses.ContextMenuStrip = this.contextMenuStrip;
            this.dgvProcesses.Location = new System.Drawing.Point(0, 117);
            this.dgvProcesses.Name = "dgvProcesses";
            this.dgvProcesses.ReadOnly = true;
            this.dgvProcesses.RowHeadersVisible = false;
            this.dgvProcesses.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvProcesses.ShowCellToolTips = false;
            this.dgvProcesses.Size = new System.Drawing.Size(599, 114);
            this.dgvProcesses.TabIndex = 2;
            this.dgvProcesses.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvProcesses_CellFormatting);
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
            this.columnHostProgram.Width = 78;
            // 
            // ProcessId
            // 
            this.ProcessId.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.ProcessId.DataPropertyName = "ProcessId";
            this.ProcessId.HeaderText = "Process ID";
            this.ProcessId.Name = "ProcessId";
            this.ProcessId.ReadOnly = true;
            this.ProcessId.Width = 83;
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
            // InSnapshotList
            // 
            this.InSnapshotList.DataPropertyName = "InSnapshotList";
            this.InSnapshotList.HeaderText = "InSnapshotList";
            this.InSnapshotList.Name = "InSnapshotList";
            this.InSnapshotList.ReadOnly = true;
            this.InSnapshotList.Visible = false;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.refreshToolStripMenuItem,
            this.openFolderToolStripMenuItem,
            this.toolStripSeparator1,
            this.miTerminateSelected,
            this.miTerminateSelectedAndUnrecognised,
            this.miTerminateAllUnrecognised});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(340, 142);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // refreshToolStripMenuItem
            // 
            this.refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
            this.refreshToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F5;
            this.refreshToolStripMenuItem.Size = new System.Drawing.Size(339, 22);
            this.refreshToolStripMenuItem.Text = "Refresh List of Running Processes";
            this.refreshToolStripMenuItem.Click += new System.EventHandler(this.refreshToolStripMenuItem_Click);
            // 
            // openFolderToolStripMenuItem
            // 
            this.openFolderToolStripMenuItem.Name = "openFolderToolStripMenuItem";
            this.openFolderToolStripMenuItem.Size = new System.Drawing.Size(339, 22);
            this.openFolderToolStripMenuItem.Text = "Open the folder where selected item is located";
            this.openFolderToolStripMenuItem.Click += new System.EventHandler(this.openFolderToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(336, 6);
            // 
            // miTerminateSelected
            // 
            this.miTerminateSelected.Name = "miTerminateSelected";
            this.miTerminateSelected.Size = new System.Drawing.Size(339, 22);
            this.miTerminateSelected.Text = "Terminate Selected Applications";
            this.miTerminateSelected.Click += new System.EventHandler(this.TerminateApplicationsHandler);
            // 
            // miTerminateSelectedAndUnrecognised
            // 
            this.miTerminateSelectedAndUnrecognised.Name = "miTerminateSelectedAndUnrecognised";
            this.miTerminateSelectedAndUnrecognised.Size = new System.Drawing.Size(339, 22);
            this.miTerminateSelectedAndUnrecognised.Text = "Terminate Selected and all Unrecognised Applications";
            this.miTerminateSelectedAndUnrecognised.Click += new System.EventHandler(this.TerminateApplicationsHandler);
            // 
            // miTerminateAllUnrecognised
            // 
            this.miTerminateAllUnrecognised.Name = "miTerminateAllUnrecognised";
            this.miTerminateAllUnrecognised.Size = new System.Drawing.Size(339, 22);
            this.miTerminateAllUnrecognised.Text = "Terminate All Unrecognised Applications";
            this.miTerminateAllUnrecognised.Click += new System.EventHandler(this.TerminateApplicationsHandler);
            // 
            // panelBackground
            // 
            this.panelBackground.Controls.Add(this.topPanel);
            this.panelBackground.Controls.Add(this.bottomPanel);
            this.panelBackground.Controls.Add(this.dgvProcesses);
            this.panelBackground.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBackground.Location = new System.Drawing.Point(0, 25);
            this.panelBackground.Name = "panelBackground";
            this.panelBackground.Size = new System.Drawing.Size(607, 310);
            this.panelBackground.TabIndex = 2;
            // 
            // topPanel
            // 
            this.topPanel.Controls.Add(this.groupBox2);
            this.topPanel.Controls.Add(this.groupBox1);
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topPanel.Location = new System.Drawing.Point(0, 0);
            this.topPanel.Name = "topPanel";
            this.topPanel.Size = new System.Drawing.Size(607, 101);
            this.topPanel.TabIndex = 4;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.chbHighlightUnrecognised);
            this.groupBox2.Location = new System.Drawing.Point(378, 16);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(221, 71);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Highlighted items";
            // 
            // chbHighlightUnrecognised
            // 
            this.chbHighlightUnrecognised.AutoSize = true;
            this.chbHighlightUnrecognised.Checked = true;
            this.chbHighlightUnrecognised.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbHighlightUnrecognised.Location = new System.Drawing.Point(16, 19);
            this.chbHighlightUnrecognised.Name = "chbHighlightUnrecognised";
            this.chbHighlightUnrecognised.Size = new System.Drawing.Size(201, 17);
            this.chbHighlightUnrecognised.TabIndex = 0;
            this.chbHighlightUnrecognised.Text = "Highlight Unrecongnised Applications";
            this.chbHighlightUnrecognised.UseVisualStyleBackColor = true;
            this.chbHighlightUnrecognised.CheckedChanged += new System.EventHandler(this.chbHighlightUnrecognised_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbShowUnrecognised);
            this.groupBox1.Controls.Add(this.rbShowAll);
            this.groupBox1.Location = new System.Drawing.Point(12, 16);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(359, 71);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Items to show";
            // 
            // rbShowUnrecognised
            // 
            this.rbShowUnrecognised.AutoSize = true;
            this.rbShowUnrecognised.Location = new System.Drawing.Point(18, 43);
            this.rbShowUnrecognised.Name = "rbShowUnrecognised";
            this.rbShowUnrecognised.Size = new System.Drawing.Size(204, 17);
            this.rbShowUnrecognised.TabIndex = 1;
            this.rbShowUnrecognised.Text = "Show Unrecognised Applications Only";
            this.rbShowUnrecognised.UseVisualStyleBackColor = true;
            this.rbShowUnrecognised.CheckedChanged += new System.EventHandler(this.ItemsToShowCheckedChanged);
            // 
            // rbShowAll
            // 
            this.rbShowAll.AutoSize = true;
            this.rbShowAll.Checked = true;
            this.rbShowAll.Location = new System.Drawing.Point(18, 20);
            this.rbShowAll.Name = "rbShowAll";
            this.rbShowAll.Size = new System.Drawing.Size(329, 17);
            this.rbShowAll.TabIndex = 0;
            this.rbShowAll.TabStop = true;
            this.rbShowAll.Text = "Show All - Process Snapshot and All Unrecongnised Applications";
            this.rbShowAll.UseVisualStyleBackColor = true;
            this.rbShowAll.CheckedChanged += new System.EventHandler(this.ItemsToShowCheckedChanged);
            // 
            // bottomPanel
            // 
            this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bottomPanel.Location = new System.Drawing.Point(0, 261);
            this.bottomPanel.Name = "bottomPanel";
            this.bottomPanel.Size = new System.Drawing.Size(607, 49);
            this.bottomPanel.TabIndex = 3;
            // 
            // FormTerminateApplications
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(607, 335);
            this.Controls.Add(this.panelBackground);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormTerminateApplications";
            this.Resize += new System.EventHandler(this.FormTerminateApplications_Resize);
            this.Load += new System.EventHandler(this.FormTerminateApplications_Load);
            this.Controls.SetChildIndex(this.panelBackground, 0);
            ((System.ComponentModel.ISupportInitialize)(this.dgvProcesses)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.panelBackground.ResumeLayout(false);
            this.topPanel.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.DataGridView dgvProcesses;
        private System.Windows.Forms.Panel panelBackground;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem refreshToolStripMenuItem;
        private System.Windows.Forms.Panel bottomPanel;
        private System.Windows.Forms.ToolStripMenuItem openFolderToolStripMenuItem;
        private System.Windows.Forms.Panel topPanel;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rbShowUnrecognised;
        private System.Windows.Forms.RadioButton rbShowAll;
        private System.Windows.Forms.CheckBox chbHighlightUnrecognised;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.DataGridViewImageColumn AppIcon;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnHostProgram;
        private System.Windows.Forms.DataGridViewTextBoxColumn ProcessId;
        private System.Windows.Forms.DataGridViewTextBoxColumn Description;
        private System.Windows.Forms.DataGridViewTextBoxColumn Version;
        private System.Windows.Forms.DataGridViewTextBoxColumn Company;
        private System.Windows.Forms.DataGridViewTextBoxColumn InSnapshotList;
        private System.Windows.Forms.ToolStripMenuItem miTerminateSelected;
        private System.Windows.Forms.ToolStripMenuItem miTerminateSelectedAndUnrecognised;
        private System.Windows.Forms.ToolStripMenuItem miTerminateAllUnrecognised;
    }
}
