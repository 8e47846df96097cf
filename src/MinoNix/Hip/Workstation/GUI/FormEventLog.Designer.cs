using System;
namespace MinoNix.Hip.Workstation.GUI
{
    partial class FormEventLog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEventLog));
            this.dataGridViewRules = new System.Windows.Forms.DataGridView();
            this.columnHostProgram = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnSubjectDriveProcessName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnModifiedOn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UserContext = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UserHasBeenAskedToAllow = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.StoredAsRule = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RunningMode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SecurityMode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.refreshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.textFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.excelFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.xmlFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panelBackground = new System.Windows.Forms.Panel();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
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
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.dataGridViewRules.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewRules.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewRules.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnHostProgram,
            this.columnSubjectDriveProcessName,
            this.columnDescription,
            this.columnModifiedOn,
            this.UserContext,
            this.UserHasBeenAskedToAllow,
            this.StoredAsRule,
            this.RunningMode,
            this.SecurityMode});
            this.dataGridViewRules.ContextMenuStrip = this.contextMenuStrip;
            this.dataGridViewRules.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewRules.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewRules.MultiSelect = false;
            this.dataGridViewRules.Name = "dataGridViewRules";
            this.dataGridViewRules.ReadOnly = true;
            this.dataGridViewRules.RowHeadersVisible = false;
            this.dataGridViewRules.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewRules.Size = new System.Drawing.Size(540, 216);
            this.dataGridViewRules.TabIndex = 2;
            // 
            // columnHostProgram
            // 
            this.columnHostProgram.DataPropertyName = "Host";
            this.columnHostProgram.HeaderText = "Host Program";
            this.columnHostProgram.Name = "columnHostProgram";
            this.columnHostProgram.ReadOnly = true;
            this.columnHostProgram.Width = 180;
            // 
            // columnSubjectDriveProcessName
            // 
            this.columnSubjectDriveProcessName.DataPropertyName = "Target";
            this.columnSubjectDriveProcessName.HeaderText = "Target";
            this.columnSubjectDriveProcessName.Name = "columnSubjectDriveProcessName";
            this.columnSubjectDriveProcessName.ReadOnly = true;
            this.columnSubjectDriveProcessName.Width = 180;
            // 
            // columnDescription
            // 
            this.columnDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.columnDescription.DataPropertyName = "EventDescription";
            this.columnDescription.HeaderText = "Description";
            this.columnDescription.Name = "columnDescription";
            this.columnDescription.ReadOnly = true;
            this.columnDescription.Width = 85;
            // 
            // columnModifiedOn
            // 
            this.columnModifiedOn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.columnModifiedOn.DataPropertyName = "When";
            this.columnModifiedOn.HeaderText = "Occured on";
            this.columnModifiedOn.Name = "columnModifiedOn";
            this.columnModifiedOn.ReadOnly = true;
            this.columnModifiedOn.Width = 81;
            // 
            // UserContext
            // 
            this.UserContext.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.UserContext.DataPropertyName = "UserContext";
            this.UserContext.HeaderText = "User Account";
            this.UserContext.Name = "UserContext";
            this.UserContext.ReadOnly = true;
            this.UserContext.Width = 89;
            // 
            // UserHasBeenAskedToAllow
            // 
            this.UserHasBeenAskedToAllow.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.UserHasBeenAskedToAllow.DataPropertyName = "UserHasBeenAskedToAllow";
            this.UserHasBeenAskedToAllow.HeaderText = "Was user asked";
            this.UserHasBeenAskedToAllow.Name = "UserHasBeenAskedToAllow";
            this.UserHasBeenAskedToAllow.ReadOnly = true;
            // 
            // StoredAsRule
            // 
            this.StoredAsRule.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.StoredAsRule.DataPropertyName = "StoredAsRule";
            this.StoredAsRule.HeaderText = "Stored as Rule";
            this.StoredAsRule.Name = "StoredAsRule";
            this.StoredAsRule.ReadOnly = true;
            this.StoredAsRule.Width = 74;
            // 
            // RunningMode
            // 
            this.RunningMode.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.RunningMode.DataPropertyName = "RunningMode";
            this.RunningMode.HeaderText = "Running Mode";
            this.RunningMode.Name = "RunningMode";
            this.RunningMode.ReadOnly = true;
            this.RunningMode.Width = 94;
            // 
            // SecurityMode
            // 
            this.SecurityMode.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.SecurityMode.DataPropertyName = "SecurityMode";
            this.SecurityMode.HeaderText = "Security Mode";
            this.SecurityMode.Name = "SecurityMode";
            this.SecurityMode.ReadOnly = true;
            this.SecurityMode.Width = 92;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.refreshToolStripMenuItem,
            this.deleteLogToolStripMenuItem,
            this.toolStripSeparator1,
            this.toolStripMenuItem1});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(160, 76);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // refreshToolStripMenuItem
            // 
            this.refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
            this.refreshToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F5;
            this.refreshToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
            this.refreshToolStripMenuItem.Text = "Refresh";
            this.refreshToolStripMenuItem.Click += new System.EventHandler(this.refreshToolStripMenuItem_Click);
            // 
            // deleteLogToolStripMenuItem
            // 
            this.deleteLogToolStripMenuItem.Name = "deleteLogToolStripMenuItem";
            this.deleteLogToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
            this.deleteLogToolStripMenuItem.Text = "Delete log";
            this.deleteLogToolStripMenuItem.Click += new System.EventHandler(this.deleteLogToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(156, 6);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.textFileToolStripMenuItem,
            this.excelFileToolStripMenuItem,
            this.xmlFileToolStripMenuItem});
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(159, 22);
            this.toolStripMenuItem1.Text = "Export log to...";
            // 
            // textFileToolStripMenuItem
            // 
            this.textFileToolStripMenuItem.Name = "textFileToolStripMenuItem";
            this.textFileToolStripMenuItem.Size = new System.Drawing.Size(129, 22);
            this.textFileToolStripMenuItem.Text = "Text File";
            this.textFileToolStripMenuItem.Click += new System.EventHandler(this.textFileToolStripMenuItem_Click);
            // 
            // excelFileToolStripMenuItem
            // 
            this.excelFileToolStripMenuItem.Name = "excelFileToolStripMenuItem";
            this.excelFileToolStripMenuItem.Size = new System.Drawing.Size(129, 22);
            this.excelFileToolStripMenuItem.Text = "Excel File";
            this.excelFileToolStripMenuItem.Click += new System.EventHandler(this.excelFileToolStripMenuItem_Click);
            // 
            // xmlFileToolStripMenuItem
            // 
            this.xmlFileToolStripMenuItem.Name = "xmlFileToolStripMenuItem";
            this.xmlFileToolStripMenuItem.Size = new System.Drawing.Size(129, 22);
            this.xmlFileToolStripMenuItem.Text = "XML File";
            this.xmlFileToolStripMenuItem.Click += new System.EventHandler(this.xmlFileToolStripMenuItem_Click);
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
            // FormEventLog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(540, 241);
            this.Controls.Add(this.panelBackground);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormEventLog";
            this.Load += new System.EventHandler(this.FormEventLog_Load);
            this.Controls.SetChildIndex(this.panelBackground, 0);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewRules)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.panelBackground.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.DataGridView dataGridViewRules;
        private System.Windows.Forms.Panel panelBackground;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnHostProgram;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnSubjectDriveProcessName;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnDescription;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnModifiedOn;
        private System.Windows.Forms.DataGridViewTextBoxColumn UserContext;
        private System.Windows.Forms.DataGridViewTextBoxColumn UserHasBeenAskedToAllow;
        private System.Windows.Forms.DataGridViewTextBoxColumn StoredAsRule;
        private System.Windows.Forms.DataGridViewTextBoxColumn RunningMode;
        private System.Windows.Forms.DataGridViewTextBoxColumn SecurityMode;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem refreshToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteLogToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem textFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem excelFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem xmlFileToolStripMenuItem;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
    }
}
