namespace MinoNix.Hip.Workstation.GUI
{
    partial class FormRegistration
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
            this.panel1 = new System.Windows.Forms.Panel();
            this.gbStatus = new System.Windows.Forms.GroupBox();
            this.gbRegister = new System.Windows.Forms.GroupBox();
            this.lblLicensingType = new System.Windows.Forms.Label();
            this.lblLicensingTypeValue = new System.Windows.Forms.Label();
            this.lblDaysLeft = new System.Windows.Forms.Label();
            this.lblDaysLeftValue = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.lblNameValue = new System.Windows.Forms.Label();
            this.lblEmail = new System.Windows.Forms.Label();
            this.lblEmailValue = new System.Windows.Forms.Label();
            this.lblRegistrationKey = new System.Windows.Forms.Label();
            this.lblRegistrationKeyValue = new System.Windows.Forms.Label();
            this.lblActivationCode = new System.Windows.Forms.Label();
            this.lblActivationCodeValue = new System.Windows.Forms.Label();
            this.lblEnterName = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.lblEnterEmail = new System.Windows.Forms.Label();
            this.tbEmail = new System.Windows.Forms.TextBox();
            this.lblEnterRegistrationKey = new System.Windows.Forms.Label();
            this.tbRegistrationKey = new System.Windows.Forms.TextBox();
            this.btnRegister = new System.Windows.Forms.Button();
            this.lblAnswer = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.gbStatus.SuspendLayout();
            this.gbRegister.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.gbRegister);
            this.panel1.Controls.Add(this.gbStatus);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 25);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(676, 420);
            this.panel1.TabIndex = 1;
            // 
            // gbStatus
            // 
            this.gbStatus.Controls.Add(this.lblLicensingType);
            this.gbStatus.Controls.Add(this.lblLicensingTypeValue);
            this.gbStatus.Controls.Add(this.lblDaysLeft);
            this.gbStatus.Controls.Add(this.lblDaysLeftValue);
            this.gbStatus.Controls.Add(this.lblName);
            this.gbStatus.Controls.Add(this.lblNameValue);
            this.gbStatus.Controls.Add(this.lblEmail);
            this.gbStatus.Controls.Add(this.lblEmailValue);
            this.gbStatus.Controls.Add(this.lblRegistrationKey);
            this.gbStatus.Controls.Add(this.lblRegistrationKeyValue);
            this.gbStatus.Controls.Add(this.lblActivationCode);
            this.gbStatus.Controls.Add(this.lblActivationCodeValue);
            this.gbStatus.Location = new System.Drawing.Point(13, 16);
            this.gbStatus.Name = "gbStatus";
            this.gbStatus.Size = new System.Drawing.Size(644, 165);
            this.gbStatus.TabIndex = 0;
            this.gbStatus.TabStop = false;
            this.gbStatus.Text = "Registration Status";
            // 
            // gbRegister
            // 
            this.gbRegister.Controls.Add(this.lblEnterName);
            this.gbRegister.Controls.Add(this.tbName);
            this.gbRegister.Controls.Add(this.lblEnterEmail);
            this.gbRegister.Controls.Add(this.tbEmail);
            this.gbRegister.Controls.Add(this.lblEnterRegistrationKey);
            this.gbRegister.Controls.Add(this.tbRegistrationKey);
            this.gbRegister.Controls.Add(this.btnRegister);
            this.gbRegister.Controls.Add(this.lblAnswer);
            this.gbRegister.Location = new System.Drawing.Point(13, 200);
            this.gbRegister.Name = "gbRegister";
            this.gbRegister.Size = new System.Drawing.Size(644, 165);
            this.gbRegister.TabIndex = 1;
            this.gbRegister.TabStop = false;
            this.gbRegister.Text = "Register";
            // 
            // lblLicensingType
            // 
            this.lblLicensingType.AutoSize = true;
            this.lblLicensingType.Location = new System.Drawing.Point(10, 24);
            this.lblLicensingType.Name = "lblLicensingType";
            this.lblLicensingType.Text = "Version:";
            // 
            // lblLicensingTypeValue
            // 
            this.lblLicensingTypeValue.AutoSize = true;
            this.lblLicensingTypeValue.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLicensingTypeValue.Location = new System.Drawing.Point(150, 24);
            this.lblLicensingTypeValue.Name = "lblLicensingTypeValue";
            this.lblLicensingTypeValue.Text = "-";
            // 
            // lblDaysLeft
            // 
            this.lblDaysLeft.AutoSize = true;
            this.lblDaysLeft.Location = new System.Drawing.Point(10, 46);
            this.lblDaysLeft.Name = "lblDaysLeft";
            this.lblDaysLeft.Text = "Days left in the trial:";
            // 
            // lblDaysLeftValue
            // 
            this.lblDaysLeftValue.AutoSize = true;
            this.lblDaysLeftValue.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDaysLeftValue.Location = new System.Drawing.Point(150, 46);
            this.lblDaysLeftValue.Name = "lblDaysLeftValue";
            this.lblDaysLeftValue.Text = "-";
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(10, 68);
            this.lblName.Name = "lblName";
            this.lblName.Text = "Name:";
            // 
            // lblNameValue
            // 
            this.lblNameValue.AutoSize = true;
            this.lblNameValue.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNameValue.Location = new System.Drawing.Point(150, 68);
            this.lblNameValue.Name = "lblNameValue";
            this.lblNameValue.Text = "-";
            // 
            // lblEmail
            // 
            this.lblEmail.AutoSize = true;
            this.lblEmail.Location = new System.Drawing.Point(10, 90);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Text = "Email:";
            // 
            // lblEmailValue
            // 
            this.lblEmailValue.AutoSize = true;
            this.lblEmailValue.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEmailValue.Location = new System.Drawing.Point(150, 90);
            this.lblEmailValue.Name = "lblEmailValue";
            this.lblEmailValue.Text = "-";
            // 
            // lblRegistrationKey
            // 
            this.lblRegistrationKey.AutoSize = true;
            this.lblRegistrationKey.Location = new System.Drawing.Point(10, 112);
            this.lblRegistrationKey.Name = "lblRegistrationKey";
            this.lblRegistrationKey.Text = "Registration key:";
            // 
            // lblRegistrationKeyValue
            // 
            this.lblRegistrationKeyValue.AutoSize = true;
            this.lblRegistrationKeyValue.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRegistrationKeyValue.Location = new System.Drawing.Point(150, 112);
            this.lblRegistrationKeyValue.Name = "lblRegistrationKeyValue";
            this.lblRegistrationKeyValue.Text = "-";
            // 
            // lblActivationCode
            // 
            this.lblActivationCode.AutoSize = true;
            this.lblActivationCode.Location = new System.Drawing.Point(10, 134);
            this.lblActivationCode.Name = "lblActivationCode";
            this.lblActivationCode.Text = "Activation code:";
            // 
            // lblActivationCodeValue
            // 
            this.lblActivationCodeValue.AutoSize = true;
            this.lblActivationCodeValue.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblActivationCodeValue.Location = new System.Drawing.Point(150, 134);
            this.lblActivationCodeValue.Name = "lblActivationCodeValue";
            this.lblActivationCodeValue.Text = "-";
            // 
            // lblEnterName
            // 
            this.lblEnterName.AutoSize = true;
            this.lblEnterName.Location = new System.Drawing.Point(10, 27);
            this.lblEnterName.Name = "lblEnterName";
            this.lblEnterName.Text = "Name:";
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(150, 24);
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(360, 21);
            this.tbName.TabIndex = 1;
            // 
            // lblEnterEmail
            // 
            this.lblEnterEmail.AutoSize = true;
            this.lblEnterEmail.Location = new System.Drawing.Point(10, 54);
            this.lblEnterEmail.Name = "lblEnterEmail";
            this.lblEnterEmail.Text = "Email:";
            // 
            // tbEmail
            // 
            this.tbEmail.Location = new System.Drawing.Point(150, 51);
            this.tbEmail.Name = "tbEmail";
            this.tbEmail.Size = new System.Drawing.Size(360, 21);
            this.tbEmail.TabIndex = 3;
            // 
            // lblEnterRegistrationKey
            // 
            this.lblEnterRegistrationKey.AutoSize = true;
            this.lblEnterRegistrationKey.Location = new System.Drawing.Point(10, 81);
            this.lblEnterRegistrationKey.Name = "lblEnterRegistrationKey";
            this.lblEnterRegistrationKey.Text = "Registration key:";
            // 
            // tbRegistrationKey
            // 
            this.tbRegistrationKey.Location = new System.Drawing.Point(150, 78);
            this.tbRegistrationKey.Name = "tbRegistrationKey";
            this.tbRegistrationKey.Size = new System.Drawing.Size(360, 21);
            this.tbRegistrationKey.TabIndex = 5;
            // 
            // btnRegister
            // 
            this.btnRegister.Location = new System.Drawing.Point(150, 108);
            this.btnRegister.Name = "btnRegister";
            this.btnRegister.Size = new System.Drawing.Size(100, 23);
            this.btnRegister.TabIndex = 6;
            this.btnRegister.Text = "Register";
            this.btnRegister.UseVisualStyleBackColor = true;
            this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
            // 
            // lblAnswer
            // 
            this.lblAnswer.Location = new System.Drawing.Point(10, 140);
            this.lblAnswer.Name = "lblAnswer";
            this.lblAnswer.Size = new System.Drawing.Size(620, 13);
            this.lblAnswer.Text = "";
            // 
            // FormRegistration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(676, 445);
            this.Controls.Add(this.panel1);
            this.Name = "FormRegistration";
            this.Text = "FormRegistration";
            this.Controls.SetChildIndex(this.panel1, 0);
            this.panel1.ResumeLayout(false);
            this.gbStatus.ResumeLayout(false);
            this.gbStatus.PerformLayout();
            this.gbRegister.ResumeLayout(false);
            this.gbRegister.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox gbStatus;
        private System.Windows.Forms.GroupBox gbRegister;
        private System.Windows.Forms.Label lblLicensingType;
        private System.Windows.Forms.Label lblLicensingTypeValue;
        private System.Windows.Forms.Label lblDaysLeft;
        private System.Windows.Forms.Label lblDaysLeftValue;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblNameValue;
        private System.Windows.Forms.Label lblEmail;
        private System.Windows.Forms.Label lblEmailValue;
        private System.Windows.Forms.Label lblRegistrationKey;
        private System.Windows.Forms.Label lblRegistrationKeyValue;
        private System.Windows.Forms.Label lblActivationCode;
        private System.Windows.Forms.Label lblActivationCodeValue;
        private System.Windows.Forms.Label lblEnterName;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.Label lblEnterEmail;
        private System.Windows.Forms.TextBox tbEmail;
        private System.Windows.Forms.Label lblEnterRegistrationKey;
        private System.Windows.Forms.TextBox tbRegistrationKey;
        private System.Windows.Forms.Button btnRegister;
        private System.Windows.Forms.Label lblAnswer;
    }
}
