namespace MinoNix.Hip.Workstation.GUI
{
    partial class FormSingleRuleEditor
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
            this.lblHost = new System.Windows.Forms.Label();
            this.tbHost = new System.Windows.Forms.TextBox();
            this.lblHostVersion = new System.Windows.Forms.Label();
            this.tbHostVersion = new System.Windows.Forms.TextBox();
            this.lblHostCompany = new System.Windows.Forms.Label();
            this.tbHostCompany = new System.Windows.Forms.TextBox();
            this.lblHostDescription = new System.Windows.Forms.Label();
            this.tbHostDescription = new System.Windows.Forms.TextBox();
            this.grpSubject = new System.Windows.Forms.GroupBox();
            this.imgSubjectIcon = new System.Windows.Forms.PictureBox();
            this.tbSubject = new System.Windows.Forms.TextBox();
            this.btnChangeSubject = new System.Windows.Forms.Button();
            this.tbSubjectDetails = new System.Windows.Forms.TextBox();
            this.chkRuleActive = new System.Windows.Forms.CheckBox();
            this.chkRuleAllowed = new System.Windows.Forms.CheckBox();
            this.chkAllowHostForAllSubjects = new System.Windows.Forms.CheckBox();
            this.lblRuleNotes = new System.Windows.Forms.Label();
            this.tbRuleNotes = new System.Windows.Forms.TextBox();
            this.lblRuleCreatedOn = new System.Windows.Forms.Label();
            this.lblRuleModifiedOn = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpSubject.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgSubjectIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // lblHost
            // 
            this.lblHost.AutoSize = true;
            this.lblHost.Location = new System.Drawing.Point(12, 15);
            this.lblHost.Name = "lblHost";
            this.lblHost.Size = new System.Drawing.Size(88, 13);
            this.lblHost.TabIndex = 0;
            this.lblHost.Text = "Host application:";
            // 
            // tbHost
            // 
            this.tbHost.Location = new System.Drawing.Point(110, 12);
            this.tbHost.Name = "tbHost";
            this.tbHost.Size = new System.Drawing.Size(398, 21);
            this.tbHost.TabIndex = 1;
            this.tbHost.TextChanged += new System.EventHandler(this.tbHost_TextChanged);
            // 
            // lblHostVersion
            // 
            this.lblHostVersion.AutoSize = true;
            this.lblHostVersion.Location = new System.Drawing.Point(12, 42);
            this.lblHostVersion.Name = "lblHostVersion";
            this.lblHostVersion.Size = new System.Drawing.Size(46, 13);
            this.lblHostVersion.TabIndex = 2;
            this.lblHostVersion.Text = "Version:";
            // 
            // tbHostVersion
            // 
            this.tbHostVersion.Location = new System.Drawing.Point(110, 39);
            this.tbHostVersion.Name = "tbHostVersion";
            this.tbHostVersion.ReadOnly = true;
            this.tbHostVersion.Size = new System.Drawing.Size(398, 21);
            this.tbHostVersion.TabIndex = 3;
            this.tbHostVersion.TabStop = false;
            // 
            // lblHostCompany
            // 
            this.lblHostCompany.AutoSize = true;
            this.lblHostCompany.Location = new System.Drawing.Point(12, 69);
            this.lblHostCompany.Name = "lblHostCompany";
            this.lblHostCompany.Size = new System.Drawing.Size(55, 13);
            this.lblHostCompany.TabIndex = 4;
            this.lblHostCompany.Text = "Company:";
            // 
            // tbHostCompany
            // 
            this.tbHostCompany.Location = new System.Drawing.Point(110, 66);
            this.tbHostCompany.Name = "tbHostCompany";
            this.tbHostCompany.ReadOnly = true;
            this.tbHostCompany.Size = new System.Drawing.Size(398, 21);
            this.tbHostCompany.TabIndex = 5;
            this.tbHostCompany.TabStop = false;
            // 
            // lblHostDescription
            // 
            this.lblHostDescription.AutoSize = true;
            this.lblHostDescription.Location = new System.Drawing.Point(12, 96);
            this.lblHostDescription.Name = "lblHostDescription";
            this.lblHostDescription.Size = new System.Drawing.Size(64, 13);
            this.lblHostDescription.TabIndex = 6;
            this.lblHostDescription.Text = "Description:";
            // 
            // tbHostDescription
            // 
            this.tbHostDescription.Location = new System.Drawing.Point(110, 93);
            this.tbHostDescription.Name = "tbHostDescription";
            this.tbHostDescription.ReadOnly = true;
            this.tbHostDescription.Size = new System.Drawing.Size(398, 21);
            this.tbHostDescription.TabIndex = 7;
            this.tbHostDescription.TabStop = false;
            // 
            // grpSubject
            // 
            this.grpSubject.Controls.Add(this.imgSubjectIcon);
            this.grpSubject.Controls.Add(this.tbSubject);
            this.grpSubject.Controls.Add(this.btnChangeSubject);
            this.grpSubject.Controls.Add(this.tbSubjectDetails);
            this.grpSubject.Location = new System.Drawing.Point(12, 125);
            this.grpSubject.Name = "grpSubject";
            this.grpSubject.Size = new System.Drawing.Size(496, 112);
            this.grpSubject.TabIndex = 8;
            this.grpSubject.TabStop = false;
            this.grpSubject.Text = "Subject";
            // 
            // imgSubjectIcon
            // 
            this.imgSubjectIcon.Location = new System.Drawing.Point(12, 24);
            this.imgSubjectIcon.Name = "imgSubjectIcon";
            this.imgSubjectIcon.Size = new System.Drawing.Size(16, 16);
            this.imgSubjectIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.imgSubjectIcon.TabIndex = 0;
            this.imgSubjectIcon.TabStop = false;
            // 
            // tbSubject
            // 
            this.tbSubject.Location = new System.Drawing.Point(36, 21);
            this.tbSubject.Name = "tbSubject";
            this.tbSubject.ReadOnly = true;
            this.tbSubject.Size = new System.Drawing.Size(360, 21);
            this.tbSubject.TabIndex = 1;
            this.tbSubject.TabStop = false;
            // 
            // btnChangeSubject
            // 
            this.btnChangeSubject.Location = new System.Drawing.Point(402, 19);
            this.btnChangeSubject.Name = "btnChangeSubject";
            this.btnChangeSubject.Size = new System.Drawing.Size(84, 23);
            this.btnChangeSubject.TabIndex = 2;
            this.btnChangeSubject.Text = "Change...";
            this.btnChangeSubject.UseVisualStyleBackColor = true;
            this.btnChangeSubject.Click += new System.EventHandler(this.btnChangeSubject_Click);
            // 
            // tbSubjectDetails
            // 
            this.tbSubjectDetails.Location = new System.Drawing.Point(36, 48);
            this.tbSubjectDetails.Multiline = true;
            this.tbSubjectDetails.Name = "tbSubjectDetails";
            this.tbSubjectDetails.ReadOnly = true;
            this.tbSubjectDetails.Size = new System.Drawing.Size(450, 54);
            this.tbSubjectDetails.TabIndex = 3;
            this.tbSubjectDetails.TabStop = false;
            // 
            // chkRuleActive
            // 
            this.chkRuleActive.AutoSize = true;
            this.chkRuleActive.Location = new System.Drawing.Point(12, 246);
            this.chkRuleActive.Name = "chkRuleActive";
            this.chkRuleActive.Size = new System.Drawing.Size(93, 17);
            this.chkRuleActive.TabIndex = 9;
            this.chkRuleActive.Text = "Rule is active";
            this.chkRuleActive.UseVisualStyleBackColor = true;
            // 
            // chkRuleAllowed
            // 
            this.chkRuleAllowed.Location = new System.Drawing.Point(12, 269);
            this.chkRuleAllowed.Name = "chkRuleAllowed";
            this.chkRuleAllowed.Size = new System.Drawing.Size(496, 30);
            this.chkRuleAllowed.TabIndex = 10;
            this.chkRuleAllowed.Text = "Allow";
            this.chkRuleAllowed.UseVisualStyleBackColor = true;
            this.chkRuleAllowed.CheckedChanged += new System.EventHandler(this.chkRuleAllowed_CheckedChanged);
            // 
            // chkAllowHostForAllSubjects
            // 
            this.chkAllowHostForAllSubjects.Location = new System.Drawing.Point(12, 302);
            this.chkAllowHostForAllSubjects.Name = "chkAllowHostForAllSubjects";
            this.chkAllowHostForAllSubjects.Size = new System.Drawing.Size(496, 20);
            this.chkAllowHostForAllSubjects.TabIndex = 11;
            this.chkAllowHostForAllSubjects.Text = "Any program";
            this.chkAllowHostForAllSubjects.UseVisualStyleBackColor = true;
            this.chkAllowHostForAllSubjects.CheckedChanged += new System.EventHandler(this.chkAllowHostForAllSubjects_CheckedChanged);
            // 
            // lblRuleNotes
            // 
            this.lblRuleNotes.AutoSize = true;
            this.lblRuleNotes.Location = new System.Drawing.Point(12, 330);
            this.lblRuleNotes.Name = "lblRuleNotes";
            this.lblRuleNotes.Size = new System.Drawing.Size(39, 13);
            this.lblRuleNotes.TabIndex = 12;
            this.lblRuleNotes.Text = "Notes:";
            // 
            // tbRuleNotes
            // 
            this.tbRuleNotes.Location = new System.Drawing.Point(12, 346);
            this.tbRuleNotes.Multiline = true;
            this.tbRuleNotes.Name = "tbRuleNotes";
            this.tbRuleNotes.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbRuleNotes.Size = new System.Drawing.Size(496, 60);
            this.tbRuleNotes.TabIndex = 13;
            // 
            // lblRuleCreatedOn
            // 
            this.lblRuleCreatedOn.AutoSize = true;
            this.lblRuleCreatedOn.Location = new System.Drawing.Point(12, 418);
            this.lblRuleCreatedOn.Name = "lblRuleCreatedOn";
            this.lblRuleCreatedOn.Size = new System.Drawing.Size(65, 13);
            this.lblRuleCreatedOn.TabIndex = 14;
            this.lblRuleCreatedOn.Text = "Created on:";
            // 
            // lblRuleModifiedOn
            // 
            this.lblRuleModifiedOn.AutoSize = true;
            this.lblRuleModifiedOn.Location = new System.Drawing.Point(12, 436);
            this.lblRuleModifiedOn.Name = "lblRuleModifiedOn";
            this.lblRuleModifiedOn.Size = new System.Drawing.Size(67, 13);
            this.lblRuleModifiedOn.TabIndex = 15;
            this.lblRuleModifiedOn.Text = "Modified on:";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(352, 426);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 16;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(433, 426);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 17;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // FormSingleRuleEditor
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(520, 461);
            this.Controls.Add(this.lblHost);
            this.Controls.Add(this.tbHost);
            this.Controls.Add(this.lblHostVersion);
            this.Controls.Add(this.tbHostVersion);
            this.Controls.Add(this.lblHostCompany);
            this.Controls.Add(this.tbHostCompany);
            this.Controls.Add(this.lblHostDescription);
            this.Controls.Add(this.tbHostDescription);
            this.Controls.Add(this.grpSubject);
            this.Controls.Add(this.chkRuleActive);
            this.Controls.Add(this.chkRuleAllowed);
            this.Controls.Add(this.chkAllowHostForAllSubjects);
            this.Controls.Add(this.lblRuleNotes);
            this.Controls.Add(this.tbRuleNotes);
            this.Controls.Add(this.lblRuleCreatedOn);
            this.Controls.Add(this.lblRuleModifiedOn);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSingleRuleEditor";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Rule entry";
            this.Load += new System.EventHandler(this.FormSingleRuleEditor_Load);
            this.grpSubject.ResumeLayout(false);
            this.grpSubject.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgSubjectIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblHost;
        internal System.Windows.Forms.TextBox tbHost;
        private System.Windows.Forms.Label lblHostVersion;
        internal System.Windows.Forms.TextBox tbHostVersion;
        private System.Windows.Forms.Label lblHostCompany;
        internal System.Windows.Forms.TextBox tbHostCompany;
        private System.Windows.Forms.Label lblHostDescription;
        internal System.Windows.Forms.TextBox tbHostDescription;
        internal System.Windows.Forms.GroupBox grpSubject;
        internal System.Windows.Forms.PictureBox imgSubjectIcon;
        internal System.Windows.Forms.TextBox tbSubject;
        internal System.Windows.Forms.Button btnChangeSubject;
        internal System.Windows.Forms.TextBox tbSubjectDetails;
        internal System.Windows.Forms.CheckBox chkRuleActive;
        internal System.Windows.Forms.CheckBox chkRuleAllowed;
        internal System.Windows.Forms.CheckBox chkAllowHostForAllSubjects;
        private System.Windows.Forms.Label lblRuleNotes;
        internal System.Windows.Forms.TextBox tbRuleNotes;
        internal System.Windows.Forms.Label lblRuleCreatedOn;
        internal System.Windows.Forms.Label lblRuleModifiedOn;
        internal System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
