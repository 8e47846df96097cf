namespace MinoNix.Hip.Workstation.GUI
{
    partial class FormAlert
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
            this.lblEventType = new System.Windows.Forms.Label();
            this.lblReason = new System.Windows.Forms.Label();
            this.tabDetails = new System.Windows.Forms.TabControl();
            this.tabDescription = new System.Windows.Forms.TabPage();
            this.rtbDescription = new System.Windows.Forms.RichTextBox();
            this.tabNonTechnicalDetails = new System.Windows.Forms.TabPage();
            this.rtbNonTechnicalDetails = new System.Windows.Forms.RichTextBox();
            this.tabTechnicalDetails = new System.Windows.Forms.TabPage();
            this.rtbTechnicalDetails = new System.Windows.Forms.RichTextBox();
            this.flpOptions = new System.Windows.Forms.FlowLayoutPanel();
            this.chkAllowOrBlockForHost = new System.Windows.Forms.CheckBox();
            this.chkRememberAnswer = new System.Windows.Forms.CheckBox();
            this.lnkSearch = new System.Windows.Forms.LinkLabel();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnAllow = new System.Windows.Forms.Button();
            this.btnBlock = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.tabDetails.SuspendLayout();
            this.tabDescription.SuspendLayout();
            this.tabNonTechnicalDetails.SuspendLayout();
            this.tabTechnicalDetails.SuspendLayout();
            this.flpOptions.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblEventType
            // 
            this.lblEventType.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblEventType.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEventType.Location = new System.Drawing.Point(8, 8);
            this.lblEventType.Name = "lblEventType";
            this.lblEventType.Size = new System.Drawing.Size(544, 24);
            this.lblEventType.TabIndex = 0;
            this.lblEventType.Text = "EventType";
            this.lblEventType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblReason
            // 
            this.lblReason.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblReason.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblReason.Location = new System.Drawing.Point(8, 32);
            this.lblReason.Name = "lblReason";
            this.lblReason.Size = new System.Drawing.Size(544, 40);
            this.lblReason.TabIndex = 1;
            this.lblReason.Text = "Reason";
            this.lblReason.Visible = false;
            // 
            // tabDetails
            // 
            this.tabDetails.Controls.Add(this.tabDescription);
            this.tabDetails.Controls.Add(this.tabNonTechnicalDetails);
            this.tabDetails.Controls.Add(this.tabTechnicalDetails);
            this.tabDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabDetails.Location = new System.Drawing.Point(8, 72);
            this.tabDetails.Name = "tabDetails";
            this.tabDetails.SelectedIndex = 0;
            this.tabDetails.Size = new System.Drawing.Size(544, 330);
            this.tabDetails.TabIndex = 2;
            // 
            // tabDescription
            // 
            this.tabDescription.Controls.Add(this.rtbDescription);
            this.tabDescription.Location = new System.Drawing.Point(4, 22);
            this.tabDescription.Name = "tabDescription";
            this.tabDescription.Padding = new System.Windows.Forms.Padding(3);
            this.tabDescription.Size = new System.Drawing.Size(536, 304);
            this.tabDescription.TabIndex = 0;
            this.tabDescription.Text = "Alert";
            this.tabDescription.UseVisualStyleBackColor = true;
            // 
            // rtbDescription
            // 
            this.rtbDescription.BackColor = System.Drawing.SystemColors.Window;
            this.rtbDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbDescription.Location = new System.Drawing.Point(3, 3);
            this.rtbDescription.Name = "rtbDescription";
            this.rtbDescription.ReadOnly = true;
            this.rtbDescription.Size = new System.Drawing.Size(530, 298);
            this.rtbDescription.TabIndex = 0;
            this.rtbDescription.Text = "";
            // 
            // tabNonTechnicalDetails
            // 
            this.tabNonTechnicalDetails.Controls.Add(this.rtbNonTechnicalDetails);
            this.tabNonTechnicalDetails.Location = new System.Drawing.Point(4, 22);
            this.tabNonTechnicalDetails.Name = "tabNonTechnicalDetails";
            this.tabNonTechnicalDetails.Padding = new System.Windows.Forms.Padding(3);
            this.tabNonTechnicalDetails.Size = new System.Drawing.Size(536, 304);
            this.tabNonTechnicalDetails.TabIndex = 1;
            this.tabNonTechnicalDetails.Text = "More information";
            this.tabNonTechnicalDetails.UseVisualStyleBackColor = true;
            // 
            // rtbNonTechnicalDetails
            // 
            this.rtbNonTechnicalDetails.BackColor = System.Drawing.SystemColors.Window;
            this.rtbNonTechnicalDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbNonTechnicalDetails.Location = new System.Drawing.Point(3, 3);
            this.rtbNonTechnicalDetails.Name = "rtbNonTechnicalDetails";
            this.rtbNonTechnicalDetails.ReadOnly = true;
            this.rtbNonTechnicalDetails.Size = new System.Drawing.Size(530, 298);
            this.rtbNonTechnicalDetails.TabIndex = 0;
            this.rtbNonTechnicalDetails.Text = "";
            // 
            // tabTechnicalDetails
            // 
            this.tabTechnicalDetails.Controls.Add(this.rtbTechnicalDetails);
            this.tabTechnicalDetails.Location = new System.Drawing.Point(4, 22);
            this.tabTechnicalDetails.Name = "tabTechnicalDetails";
            this.tabTechnicalDetails.Padding = new System.Windows.Forms.Padding(3);
            this.tabTechnicalDetails.Size = new System.Drawing.Size(536, 304);
            this.tabTechnicalDetails.TabIndex = 2;
            this.tabTechnicalDetails.Text = "Details";
            this.tabTechnicalDetails.UseVisualStyleBackColor = true;
            // 
            // rtbTechnicalDetails
            // 
            this.rtbTechnicalDetails.BackColor = System.Drawing.SystemColors.Window;
            this.rtbTechnicalDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbTechnicalDetails.Location = new System.Drawing.Point(3, 3);
            this.rtbTechnicalDetails.Name = "rtbTechnicalDetails";
            this.rtbTechnicalDetails.ReadOnly = true;
            this.rtbTechnicalDetails.Size = new System.Drawing.Size(530, 298);
            this.rtbTechnicalDetails.TabIndex = 0;
            this.rtbTechnicalDetails.Text = "";
            // 
            // flpOptions
            // 
            this.flpOptions.AutoSize = true;
            this.flpOptions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpOptions.Controls.Add(this.chkAllowOrBlockForHost);
            this.flpOptions.Controls.Add(this.chkRememberAnswer);
            this.flpOptions.Controls.Add(this.lnkSearch);
            this.flpOptions.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.flpOptions.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpOptions.Location = new System.Drawing.Point(8, 402);
            this.flpOptions.Name = "flpOptions";
            this.flpOptions.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.flpOptions.Size = new System.Drawing.Size(544, 78);
            this.flpOptions.TabIndex = 3;
            this.flpOptions.WrapContents = false;
            // 
            // chkAllowOrBlockForHost
            // 
            this.chkAllowOrBlockForHost.AutoSize = true;
            this.chkAllowOrBlockForHost.Location = new System.Drawing.Point(3, 9);
            this.chkAllowOrBlockForHost.MaximumSize = new System.Drawing.Size(538, 0);
            this.chkAllowOrBlockForHost.Name = "chkAllowOrBlockForHost";
            this.chkAllowOrBlockForHost.Size = new System.Drawing.Size(150, 17);
            this.chkAllowOrBlockForHost.TabIndex = 0;
            this.chkAllowOrBlockForHost.Text = "AllowOrBlockForHost";
            this.chkAllowOrBlockForHost.UseVisualStyleBackColor = true;
            // 
            // chkRememberAnswer
            // 
            this.chkRememberAnswer.AutoSize = true;
            this.chkRememberAnswer.Location = new System.Drawing.Point(3, 32);
            this.chkRememberAnswer.Name = "chkRememberAnswer";
            this.chkRememberAnswer.Size = new System.Drawing.Size(135, 17);
            this.chkRememberAnswer.TabIndex = 1;
            this.chkRememberAnswer.Text = "Remember this answer";
            this.chkRememberAnswer.UseVisualStyleBackColor = true;
            // 
            // lnkSearch
            // 
            this.lnkSearch.AutoSize = true;
            this.lnkSearch.Location = new System.Drawing.Point(3, 58);
            this.lnkSearch.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.lnkSearch.MaximumSize = new System.Drawing.Size(538, 0);
            this.lnkSearch.Name = "lnkSearch";
            this.lnkSearch.Size = new System.Drawing.Size(120, 13);
            this.lnkSearch.TabIndex = 2;
            this.lnkSearch.TabStop = true;
            this.lnkSearch.Text = "Search the web";
            this.lnkSearch.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSearch_LinkClicked);
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnHelp);
            this.pnlButtons.Controls.Add(this.btnAllow);
            this.pnlButtons.Controls.Add(this.btnBlock);
            this.pnlButtons.Controls.Add(this.btnOK);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(8, 480);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(544, 36);
            this.pnlButtons.TabIndex = 4;
            // 
            // btnHelp
            // 
            this.btnHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnHelp.Location = new System.Drawing.Point(0, 10);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(75, 23);
            this.btnHelp.TabIndex = 3;
            this.btnHelp.Text = "Help";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // btnAllow
            // 
            this.btnAllow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAllow.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btnAllow.Location = new System.Drawing.Point(388, 10);
            this.btnAllow.Name = "btnAllow";
            this.btnAllow.Size = new System.Drawing.Size(75, 23);
            this.btnAllow.TabIndex = 0;
            this.btnAllow.Text = "Allow";
            this.btnAllow.UseVisualStyleBackColor = true;
            // 
            // btnBlock
            // 
            this.btnBlock.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBlock.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btnBlock.Location = new System.Drawing.Point(469, 10);
            this.btnBlock.Name = "btnBlock";
            this.btnBlock.Size = new System.Drawing.Size(75, 23);
            this.btnBlock.TabIndex = 1;
            this.btnBlock.Text = "Block";
            this.btnBlock.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(469, 10);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Visible = false;
            // 
            // FormAlert
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(560, 524);
            this.ControlBox = false;
            this.Controls.Add(this.tabDetails);
            this.Controls.Add(this.lblReason);
            this.Controls.Add(this.lblEventType);
            this.Controls.Add(this.flpOptions);
            this.Controls.Add(this.pnlButtons);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAlert";
            this.Padding = new System.Windows.Forms.Padding(8);
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FormAlert";
            this.TopMost = true;
            this.tabDetails.ResumeLayout(false);
            this.tabDescription.ResumeLayout(false);
            this.tabNonTechnicalDetails.ResumeLayout(false);
            this.tabTechnicalDetails.ResumeLayout(false);
            this.flpOptions.ResumeLayout(false);
            this.flpOptions.PerformLayout();
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblEventType;
        private System.Windows.Forms.Label lblReason;
        private System.Windows.Forms.TabControl tabDetails;
        private System.Windows.Forms.TabPage tabDescription;
        private System.Windows.Forms.RichTextBox rtbDescription;
        private System.Windows.Forms.TabPage tabNonTechnicalDetails;
        private System.Windows.Forms.RichTextBox rtbNonTechnicalDetails;
        private System.Windows.Forms.TabPage tabTechnicalDetails;
        private System.Windows.Forms.RichTextBox rtbTechnicalDetails;
        private System.Windows.Forms.FlowLayoutPanel flpOptions;
        private System.Windows.Forms.CheckBox chkAllowOrBlockForHost;
        private System.Windows.Forms.CheckBox chkRememberAnswer;
        private System.Windows.Forms.LinkLabel lnkSearch;
        private System.Windows.Forms.Panel pnlButtons;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Button btnAllow;
        private System.Windows.Forms.Button btnBlock;
        private System.Windows.Forms.Button btnOK;
    }
}
