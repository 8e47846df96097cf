namespace MinoNix.Hip.Workstation.GUI
{
    partial class FormProcessPair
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
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormProcessPair));
            this.dataGridViewRules = new System.Windows.Forms.DataGridView();
            this.Id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnActive = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.columnAllowed = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.columnHostProgram = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnSubjectDriveProcessName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnCreatedOn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnModifiedOn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addNewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.modifyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panelBackground = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewRules)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.panelBackground.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridViewRules
            // 
            this.dataGridViewRules.AllowUserToAddRows = false;
            this.dataGridViewRules.AllowUserToDeleteRows = false;
            this.dataGridViewRules.AllowUserToOrderColumns = true;
            this.dataGridViewRules.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.dataGridViewRules.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewRules.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewRules.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Id,
            this.columnActive,
            this.columnAllowed,
            this.columnHostProgram,
            this.columnSubjectDriveProcessName,
            this.columnDescription,
            this.columnCreatedOn,
            this.columnModifiedOn});
            this.dataGridViewRules.ContextMenuStrip = this.contextMenuStrip;
            this.dataGridViewRules.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewRules.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewRules.Name = "dataGridViewRules";
            this.dataGridViewRules.RowHeadersVisible = false;
            this.dataGridViewRules.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewRules.Size = new System.Drawing.Size(540, 216);
            this.dataGridViewRules.TabIndex = 2;
            this.dataGridViewRules.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dataGridViewRules_RowsAdded);
            this.dataGridViewRules.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.dataGridViewRules_RowsRemoved);
            // 
            // Id
            // 
            this.Id.DataPropertyName = "Id";
            this.Id.HeaderText = "RuleId";
            this.Id.Name = "Id";
            this.Id.ReadOnly = true;
            this.Id.Visible = false;
            // 
            // columnActive
            // 
            this.columnActive.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.columnActive.DataPropertyName = "RuleActive";
            this.columnActive.HeaderText = "Active";
            this.columnActive.MinimumWidth = 50;
            this.columnActive.Name = "columnActive";
            this.columnActive.ReadOnly = true;
            this.columnActive.Width = 50;
            // 
            // columnAllowed
            // 
            this.columnAllowed.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.columnAllowed.DataPropertyName = "RuleAllowed";
            this.columnAllowed.HeaderText = "Allowed";
            this.columnAllowed.MinimumWidth = 50;
            this.columnAllowed.Name = "columnAllowed";
            this.columnAllowed.ReadOnly = true;
            this.columnAllowed.Width = 50;
            // 
            // columnHostProgram
            // 
            this.columnHostProgram.DataPropertyName = "HostShortFileDescription";
            this.columnHostProgram.HeaderText = "Host Program";
            this.columnHostProgram.Name = "columnHostProgram";
            this.columnHostProgram.ReadOnly = true;
            this.columnHostProgram.Width = 180;
            // 
            // columnSubjectDriveProcessName
            // 
            this.columnSubjectDriveProcessName.DataPropertyName = "SubjectShortFileDescription";
            this.columnSubjectDriveProcessName.HeaderText = "Target";
            this.columnSubjectDriveProcessName.Name = "columnSubjectDriveProcessName";
            this.columnSubjectDriveProcessName.ReadOnly = true;
            this.columnSubjectDriveProcessName.Width = 180;
            // 
            // columnDescription
            // 
            this.columnDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.columnDescription.DataPropertyName = "RuleDescription";
            this.columnDescription.HeaderText = "Description";
            this.columnDescription.Name = "columnDescription";
            this.columnDescription.ReadOnly = true;
            this.columnDescription.Width = 85;
            // 
            // columnCreatedOn
            // 
            this.columnCreatedOn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.columnCreatedOn.DataPropertyName = "CreatedOn";
            dataGridViewCellStyle2.Format = "G";
            dataGridViewCellStyle2.NullValue = null;
            this.columnCreatedOn.DefaultCellStyle = dataGridViewCellStyle2;
            this.columnCreatedOn.HeaderText = "Created on";
            this.columnCreatedOn.Name = "columnCreatedOn";
            this.columnCreatedOn.ReadOnly = true;
            this.columnCreatedOn.Width = 84;
            // 
            // columnModifiedOn
            // 
            this.columnModifiedOn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.columnModifiedOn.DataPropertyName = "ModifiedOn";
            this.columnModifiedOn.HeaderText = "Modified on";
            this.columnModifiedOn.Name = "columnModifiedOn";
            this.columnModifiedOn.ReadOnly = true;
            this.columnModifiedOn.Width = 87;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addNewToolStripMenuItem,
            this.toolStripSeparator1,
            this.modifyToolStripMenuItem,
            this.deleteToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(128, 76);
            // 
            // addNewToolStripMenuItem
            // 
            this.addNewToolStripMenuItem.Name = "addNewToolStripMenuItem";
            this.addNewToolStripMenuItem.Size = new System.Drawing.Size(127, 22);
            this.addNewToolStripMenuItem.Text = "Add new";
            this.addNewToolStripMenuItem.Click += new System.EventHandler(this.addNewToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(124, 6);
            // 
            // modifyToolStripMenuItem
            // 
            this.modifyToolStripMenuItem.Name = "modifyToolStripMenuItem";
            this.modifyToolStripMenuItem.Size = new System.Drawing.Size(127, 22);
            this.modifyToolStripMenuItem.Text = "Modify";
            this.modifyToolStripMenuItem.Click += new System.EventHandler(this.modifyToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(127, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // panelBackground
            // 
            this.panelBackground.Controls.Add(this.dataGridViewRules);
            this.panelBackground.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBackground.Location = new System.Drawing.Point(0, 25);
            this.panelBackground.Name = "panelBackground";
            this.panelBackground.Size = new System.Drawing.Size(540, 216);
            this.panelBackground.TabIndex = 2;
            // 
            // FormProcessPair
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(540, 241);
            this.Controls.Add(this.panelBackground);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormProcessPair";
            this.Controls.SetChildIndex(this.panelBackground, 0);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewRules)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.panelBackground.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.DataGridView dataGridViewRules;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem addNewToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem modifyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.DataGridViewTextBoxColumn Id;
        private System.Windows.Forms.DataGridViewCheckBoxColumn columnActive;
        private System.Windows.Forms.DataGridViewCheckBoxColumn columnAllowed;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnHostProgram;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnSubjectDriveProcessName;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnDescription;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnCreatedOn;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnModifiedOn;
        private System.Windows.Forms.Panel panelBackground;
    }
}
