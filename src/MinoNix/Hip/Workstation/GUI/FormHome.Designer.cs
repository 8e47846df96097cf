namespace MinoNix.Hip.Workstation.GUI
{
    partial class FormHome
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
            this.gbDetectionAndPrevention = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.pbWindowsHooks = new System.Windows.Forms.PictureBox();
            this.pbLaunchedApps = new System.Windows.Forms.PictureBox();
            this.lblLaunchedApps = new System.Windows.Forms.Label();
            this.lblLaunchedAppsOnOff = new System.Windows.Forms.Label();
            this.pbTerminatedApps = new System.Windows.Forms.PictureBox();
            this.pbModifiedApps = new System.Windows.Forms.PictureBox();
            this.pbRegistry = new System.Windows.Forms.PictureBox();
            this.pbRootkits = new System.Windows.Forms.PictureBox();
            this.pbDisableNtServices = new System.Windows.Forms.PictureBox();
            this.lblTerminatedApps = new System.Windows.Forms.Label();
            this.lblModifiedApps = new System.Windows.Forms.Label();
            this.lblRegistry = new System.Windows.Forms.Label();
            this.lblRootkits = new System.Windows.Forms.Label();
            this.lblDisableNtServices = new System.Windows.Forms.Label();
            this.lblWindowsHooks = new System.Windows.Forms.Label();
            this.lblTerminatedAppsOnOff = new System.Windows.Forms.Label();
            this.lblModifiedAppsOnOff = new System.Windows.Forms.Label();
            this.lblRegistryOnOff = new System.Windows.Forms.Label();
            this.lblRootkitsOnOff = new System.Windows.Forms.Label();
            this.lblDisableNtServicesOnOff = new System.Windows.Forms.Label();
            this.lblWindowsHooksOnOff = new System.Windows.Forms.Label();
            this.lblItemDetails = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.gbRunningAndSecurityModes = new System.Windows.Forms.GroupBox();
            this.lblSecurityMode = new System.Windows.Forms.Label();
            this.lblRunningMode = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblMainTitle = new System.Windows.Forms.Label();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.panel1.SuspendLayout();
            this.gbDetectionAndPrevention.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbWindowsHooks)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLaunchedApps)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbTerminatedApps)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbModifiedApps)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbRegistry)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbRootkits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbDisableNtServices)).BeginInit();
            this.gbRunningAndSecurityModes.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.gbDetectionAndPrevention);
            this.panel1.Controls.Add(this.gbRunningAndSecurityModes);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.pictureBox);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 25);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(676, 420);
            this.panel1.TabIndex = 1;
            // 
            // gbDetectionAndPrevention
            // 
            this.gbDetectionAndPrevention.Controls.Add(this.tableLayoutPanel1);
            this.gbDetectionAndPrevention.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbDetectionAndPrevention.Location = new System.Drawing.Point(13, 192);
            this.gbDetectionAndPrevention.Name = "gbDetectionAndPrevention";
            this.gbDetectionAndPrevention.Size = new System.Drawing.Size(644, 216);
            this.gbDetectionAndPrevention.TabIndex = 3;
            this.gbDetectionAndPrevention.TabStop = false;
            this.gbDetectionAndPrevention.Text = "Host Intrusion Detection and Prevention";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 5;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14.60317F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 85.39683F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 69F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 109F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel1.Controls.Add(this.pbWindowsHooks, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.pbLaunchedApps, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblLaunchedApps, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblLaunchedAppsOnOff, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.pbTerminatedApps, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.pbModifiedApps, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.pbRegistry, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.pbRootkits, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.pbDisableNtServices, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.lblTerminatedApps, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblModifiedApps, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblRegistry, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.lblRootkits, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.lblDisableNtServices, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.lblWindowsHooks, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.lblTerminatedAppsOnOff, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblModifiedAppsOnOff, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblRegistryOnOff, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.lblRootkitsOnOff, 2, 4);
            this.tableLayoutPanel1.Controls.Add(this.lblDisableNtServicesOnOff, 2, 5);
            this.tableLayoutPanel1.Controls.Add(this.lblWindowsHooksOnOff, 2, 6);
            this.tableLayoutPanel1.Controls.Add(this.lblItemDetails, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.label14, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.label17, 3, 3);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(11, 22);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 7;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(562, 175);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // pbWindowsHooks
            // 
            this.pbWindowsHooks.Image = global::MinoNix.Hip.Workstation.GUI.Properties.Resources.allow;
            this.pbWindowsHooks.Location = new System.Drawing.Point(3, 153);
            this.pbWindowsHooks.Name = "pbWindowsHooks";
            this.pbWindowsHooks.Size = new System.Drawing.Size(35, 19);
            this.pbWindowsHooks.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbWindowsHooks.TabIndex = 8;
            this.pbWindowsHooks.TabStop = false;
            // 
            // pbLaunchedApps
            // 
            this.pbLaunchedApps.Image = global::MinoNix.Hip.Workstation.GUI.Properties.Resources.allow;
            this.pbLaunchedApps.Location = new System.Drawing.Point(3, 3);
            this.pbLaunchedApps.Name = "pbLaunchedApps";
            this.pbLaunchedApps.Size = new System.Drawing.Size(35, 19);
            this.pbLaunchedApps.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbLaunchedApps.TabIndex = 0;
            this.pbLaunchedApps.TabStop = false;
            // 
            // lblLaunchedApps
            // 
            this.lblLaunchedApps.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblLaunchedApps.AutoSize = true;
            this.lblLaunchedApps.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLaunchedApps.Location = new System.Drawing.Point(44, 4);
            this.lblLaunchedApps.Name = "lblLaunchedApps";
            this.lblLaunchedApps.Size = new System.Drawing.Size(214, 16);
            this.lblLaunchedApps.TabIndex = 1;
            this.lblLaunchedApps.Text = "Launching Applications and Services";
            // 
            // lblLaunchedAppsOnOff
            // 
            this.lblLaunchedAppsOnOff.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblLaunchedAppsOnOff.AutoSize = true;
            this.lblLaunchedAppsOnOff.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLaunchedAppsOnOff.Location = new System.Drawing.Point(286, 4);
            this.lblLaunchedAppsOnOff.Name = "lblLaunchedAppsOnOff";
            this.lblLaunchedAppsOnOff.Size = new System.Drawing.Size(42, 16);
            this.lblLaunchedAppsOnOff.TabIndex = 2;
            this.lblLaunchedAppsOnOff.Text = "label1";
            // 
            // pbTerminatedApps
            // 
            this.pbTerminatedApps.Image = global::MinoNix.Hip.Workstation.GUI.Properties.Resources.allow;
            this.pbTerminatedApps.Location = new System.Drawing.Point(3, 28);
            this.pbTerminatedApps.Name = "pbTerminatedApps";
            this.pbTerminatedApps.Size = new System.Drawing.Size(35, 19);
            this.pbTerminatedApps.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbTerminatedApps.TabIndex = 3;
            this.pbTerminatedApps.TabStop = false;
            // 
            // pbModifiedApps
            // 
            this.pbModifiedApps.Image = global::MinoNix.Hip.Workstation.GUI.Properties.Resources.allow;
            this.pbModifiedApps.Location = new System.Drawing.Point(3, 53);
            this.pbModifiedApps.Name = "pbModifiedApps";
            this.pbModifiedApps.Size = new System.Drawing.Size(35, 19);
            this.pbModifiedApps.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbModifiedApps.TabIndex = 4;
            this.pbModifiedApps.TabStop = false;
            // 
            // pbRegistry
            // 
            this.pbRegistry.Image = global::MinoNix.Hip.Workstation.GUI.Properties.Resources.allow;
            this.pbRegistry.Location = new System.Drawing.Point(3, 78);
            this.pbRegistry.Name = "pbRegistry";
            this.pbRegistry.Size = new System.Drawing.Size(35, 19);
            this.pbRegistry.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbRegistry.TabIndex = 5;
            this.pbRegistry.TabStop = false;
            // 
            // pbRootkits
            // 
            this.pbRootkits.Image = global::MinoNix.Hip.Workstation.GUI.Properties.Resources.allow;
            this.pbRootkits.Location = new System.Drawing.Point(3, 103);
            this.pbRootkits.Name = "pbRootkits";
            this.pbRootkits.Size = new System.Drawing.Size(35, 19);
            this.pbRootkits.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbRootkits.TabIndex = 6;
            this.pbRootkits.TabStop = false;
            // 
            // pbDisableNtServices
            // 
            this.pbDisableNtServices.Image = global::MinoNix.Hip.Workstation.GUI.Properties.Resources.allow;
            this.pbDisableNtServices.Location = new System.Drawing.Point(3, 128);
            this.pbDisableNtServices.Name = "pbDisableNtServices";
            this.pbDisableNtServices.Size = new System.Drawing.Size(35, 19);
            this.pbDisableNtServices.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbDisableNtServices.TabIndex = 7;
            this.pbDisableNtServices.TabStop = false;
            // 
            // lblTerminatedApps
            // 
            this.lblTerminatedApps.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblTerminatedApps.AutoSize = true;
            this.lblTerminatedApps.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTerminatedApps.Location = new System.Drawing.Point(44, 29);
            this.lblTerminatedApps.Name = "lblTerminatedApps";
            this.lblTerminatedApps.Size = new System.Drawing.Size(136, 16);
            this.lblTerminatedApps.TabIndex = 9;
            this.lblTerminatedApps.Text = "Terminating Programs";
            // 
            // lblModifiedApps
            // 
            this.lblModifiedApps.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblModifiedApps.AutoSize = true;
            this.lblModifiedApps.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblModifiedApps.Location = new System.Drawing.Point(44, 54);
            this.lblModifiedApps.Name = "lblModifiedApps";
            this.lblModifiedApps.Size = new System.Drawing.Size(232, 16);
            this.lblModifiedApps.TabIndex = 10;
            this.lblModifiedApps.Text = "Modifying Programs and Code Injection";
            // 
            // lblRegistry
            // 
            this.lblRegistry.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblRegistry.AutoSize = true;
            this.lblRegistry.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRegistry.Location = new System.Drawing.Point(44, 79);
            this.lblRegistry.Name = "lblRegistry";
            this.lblRegistry.Size = new System.Drawing.Size(132, 16);
            this.lblRegistry.TabIndex = 11;
            this.lblRegistry.Text = "Registry Modifications";
            // 
            // lblRootkits
            // 
            this.lblRootkits.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblRootkits.AutoSize = true;
            this.lblRootkits.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRootkits.Location = new System.Drawing.Point(44, 104);
            this.lblRootkits.Name = "lblRootkits";
            this.lblRootkits.Size = new System.Drawing.Size(53, 16);
            this.lblRootkits.TabIndex = 12;
            this.lblRootkits.Text = "Rootkits";
            // 
            // lblDisableNtServices
            // 
            this.lblDisableNtServices.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblDisableNtServices.AutoSize = true;
            this.lblDisableNtServices.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDisableNtServices.Location = new System.Drawing.Point(44, 129);
            this.lblDisableNtServices.Name = "lblDisableNtServices";
            this.lblDisableNtServices.Size = new System.Drawing.Size(200, 16);
            this.lblDisableNtServices.TabIndex = 13;
            this.lblDisableNtServices.Text = "Disabling NT Services and Drivers";
            // 
            // lblWindowsHooks
            // 
            this.lblWindowsHooks.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblWindowsHooks.AutoSize = true;
            this.lblWindowsHooks.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWindowsHooks.Location = new System.Drawing.Point(44, 154);
            this.lblWindowsHooks.Name = "lblWindowsHooks";
            this.lblWindowsHooks.Size = new System.Drawing.Size(121, 16);
            this.lblWindowsHooks.TabIndex = 14;
            this.lblWindowsHooks.Text = "System Wide Hooks";
            // 
            // lblTerminatedAppsOnOff
            // 
            this.lblTerminatedAppsOnOff.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblTerminatedAppsOnOff.AutoSize = true;
            this.lblTerminatedAppsOnOff.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTerminatedAppsOnOff.Location = new System.Drawing.Point(286, 29);
            this.lblTerminatedAppsOnOff.Name = "lblTerminatedAppsOnOff";
            this.lblTerminatedAppsOnOff.Size = new System.Drawing.Size(42, 16);
            this.lblTerminatedAppsOnOff.TabIndex = 15;
            this.lblTerminatedAppsOnOff.Text = "label1";
            // 
            // lblModifiedAppsOnOff
            // 
            this.lblModifiedAppsOnOff.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblModifiedAppsOnOff.AutoSize = true;
            this.lblModifiedAppsOnOff.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblModifiedAppsOnOff.Location = new System.Drawing.Point(286, 54);
            this.lblModifiedAppsOnOff.Name = "lblModifiedAppsOnOff";
            this.lblModifiedAppsOnOff.Size = new System.Drawing.Size(42, 16);
            this.lblModifiedAppsOnOff.TabIndex = 16;
            this.lblModifiedAppsOnOff.Text = "label1";
            // 
            // lblRegistryOnOff
            // 
            this.lblRegistryOnOff.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblRegistryOnOff.AutoSize = true;
            this.lblRegistryOnOff.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRegistryOnOff.Location = new System.Drawing.Point(286, 79);
            this.lblRegistryOnOff.Name = "lblRegistryOnOff";
            this.lblRegistryOnOff.Size = new System.Drawing.Size(42, 16);
            this.lblRegistryOnOff.TabIndex = 17;
            this.lblRegistryOnOff.Text = "label1";
            // 
            // lblRootkitsOnOff
            // 
            this.lblRootkitsOnOff.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblRootkitsOnOff.AutoSize = true;
            this.lblRootkitsOnOff.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRootkitsOnOff.Location = new System.Drawing.Point(286, 104);
            this.lblRootkitsOnOff.Name = "lblRootkitsOnOff";
            this.lblRootkitsOnOff.Size = new System.Drawing.Size(42, 16);
            this.lblRootkitsOnOff.TabIndex = 18;
            this.lblRootkitsOnOff.Text = "label1";
            // 
            // lblDisableNtServicesOnOff
            // 
            this.lblDisableNtServicesOnOff.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblDisableNtServicesOnOff.AutoSize = true;
            this.lblDisableNtServicesOnOff.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDisableNtServicesOnOff.Location = new System.Drawing.Point(286, 129);
            this.lblDisableNtServicesOnOff.Name = "lblDisableNtServicesOnOff";
            this.lblDisableNtServicesOnOff.Size = new System.Drawing.Size(42, 16);
            this.lblDisableNtServicesOnOff.TabIndex = 19;
            this.lblDisableNtServicesOnOff.Text = "label1";
            // 
            // lblWindowsHooksOnOff
            // 
            this.lblWindowsHooksOnOff.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblWindowsHooksOnOff.AutoSize = true;
            this.lblWindowsHooksOnOff.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWindowsHooksOnOff.Location = new System.Drawing.Point(286, 154);
            this.lblWindowsHooksOnOff.Name = "lblWindowsHooksOnOff";
            this.lblWindowsHooksOnOff.Size = new System.Drawing.Size(42, 16);
            this.lblWindowsHooksOnOff.TabIndex = 20;
            this.lblWindowsHooksOnOff.Text = "label1";
            // 
            // lblItemDetails
            // 
            this.lblItemDetails.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblItemDetails.AutoSize = true;
            this.lblItemDetails.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblItemDetails.Location = new System.Drawing.Point(355, 4);
            this.lblItemDetails.Name = "lblItemDetails";
            this.lblItemDetails.Size = new System.Drawing.Size(86, 16);
            this.lblItemDetails.TabIndex = 21;
            this.lblItemDetails.Text = "Item Details";
            // 
            // label14
            // 
            this.label14.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label14.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.label14, 2);
            this.label14.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label14.Location = new System.Drawing.Point(355, 37);
            this.label14.Name = "label14";
            this.tableLayoutPanel1.SetRowSpan(this.label14, 2);
            this.label14.Size = new System.Drawing.Size(176, 26);
            this.label14.TabIndex = 22;
            this.label14.Text = "The items marked in red need your attention.";
            // 
            // label17
            // 
            this.label17.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label17.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.label17, 2);
            this.label17.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label17.Location = new System.Drawing.Point(355, 80);
            this.label17.Name = "label17";
            this.tableLayoutPanel1.SetRowSpan(this.label17, 2);
            this.label17.Size = new System.Drawing.Size(198, 39);
            this.label17.TabIndex = 25;
            this.label17.Text = "Please go to Runtime configuration and review your settings. For more information see the help.";
            // 
            // gbRunningAndSecurityModes
            // 
            this.gbRunningAndSecurityModes.Controls.Add(this.lblSecurityMode);
            this.gbRunningAndSecurityModes.Controls.Add(this.lblRunningMode);
            this.gbRunningAndSecurityModes.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbRunningAndSecurityModes.Location = new System.Drawing.Point(13, 100);
            this.gbRunningAndSecurityModes.Name = "gbRunningAndSecurityModes";
            this.gbRunningAndSecurityModes.Size = new System.Drawing.Size(644, 75);
            this.gbRunningAndSecurityModes.TabIndex = 2;
            this.gbRunningAndSecurityModes.TabStop = false;
            this.gbRunningAndSecurityModes.Text = "Running and Security Modes";
            // 
            // lblSecurityMode
            // 
            this.lblSecurityMode.AutoSize = true;
            this.lblSecurityMode.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSecurityMode.ForeColor = System.Drawing.SystemColors.Desktop;
            this.lblSecurityMode.Location = new System.Drawing.Point(8, 43);
            this.lblSecurityMode.Name = "lblSecurityMode";
            this.lblSecurityMode.Size = new System.Drawing.Size(234, 16);
            this.lblSecurityMode.TabIndex = 1;
            this.lblSecurityMode.Text = "Your computer is protected by AntiHook";
            // 
            // lblRunningMode
            // 
            this.lblRunningMode.AutoSize = true;
            this.lblRunningMode.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRunningMode.ForeColor = System.Drawing.SystemColors.Desktop;
            this.lblRunningMode.Location = new System.Drawing.Point(7, 20);
            this.lblRunningMode.Name = "lblRunningMode";
            this.lblRunningMode.Size = new System.Drawing.Size(234, 16);
            this.lblRunningMode.TabIndex = 0;
            this.lblRunningMode.Text = "Your computer is protected by AntiHook";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblMainTitle);
            this.groupBox1.Location = new System.Drawing.Point(101, 25);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(556, 60);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            // 
            // lblMainTitle
            // 
            this.lblMainTitle.AutoSize = true;
            this.lblMainTitle.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMainTitle.ForeColor = System.Drawing.SystemColors.Desktop;
            this.lblMainTitle.Location = new System.Drawing.Point(7, 20);
            this.lblMainTitle.Name = "lblMainTitle";
            this.lblMainTitle.Size = new System.Drawing.Size(381, 22);
            this.lblMainTitle.TabIndex = 0;
            this.lblMainTitle.Text = "Your computer is protected by AntiHook";
            // 
            // pictureBox
            // 
            this.pictureBox.Image = global::MinoNix.Hip.Workstation.GUI.Properties.Resources.AntiHook;
            this.pictureBox.InitialImage = null;
            this.pictureBox.Location = new System.Drawing.Point(13, 25);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(82, 60);
            this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox.TabIndex = 0;
            this.pictureBox.TabStop = false;
            // 
            // FormHome
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(676, 445);
            this.Controls.Add(this.panel1);
            this.Name = "FormHome";
            this.Text = "FormHome";
            this.Controls.SetChildIndex(this.panel1, 0);
            this.panel1.ResumeLayout(false);
            this.gbDetectionAndPrevention.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbWindowsHooks)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLaunchedApps)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbTerminatedApps)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbModifiedApps)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbRegistry)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbRootkits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbDisableNtServices)).EndInit();
            this.gbRunningAndSecurityModes.ResumeLayout(false);
            this.gbRunningAndSecurityModes.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lblMainTitle;
        private System.Windows.Forms.GroupBox gbRunningAndSecurityModes;
        private System.Windows.Forms.Label lblRunningMode;
        private System.Windows.Forms.Label lblSecurityMode;
        private System.Windows.Forms.GroupBox gbDetectionAndPrevention;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.PictureBox pbLaunchedApps;
        private System.Windows.Forms.Label lblLaunchedApps;
        private System.Windows.Forms.Label lblLaunchedAppsOnOff;
        private System.Windows.Forms.PictureBox pbWindowsHooks;
        private System.Windows.Forms.PictureBox pbTerminatedApps;
        private System.Windows.Forms.PictureBox pbModifiedApps;
        private System.Windows.Forms.PictureBox pbRegistry;
        private System.Windows.Forms.PictureBox pbRootkits;
        private System.Windows.Forms.PictureBox pbDisableNtServices;
        private System.Windows.Forms.Label lblTerminatedApps;
        private System.Windows.Forms.Label lblModifiedApps;
        private System.Windows.Forms.Label lblRegistry;
        private System.Windows.Forms.Label lblRootkits;
        private System.Windows.Forms.Label lblDisableNtServices;
        private System.Windows.Forms.Label lblWindowsHooks;
        private System.Windows.Forms.Label lblTerminatedAppsOnOff;
        private System.Windows.Forms.Label lblModifiedAppsOnOff;
        private System.Windows.Forms.Label lblRegistryOnOff;
        private System.Windows.Forms.Label lblRootkitsOnOff;
        private System.Windows.Forms.Label lblDisableNtServicesOnOff;
        private System.Windows.Forms.Label lblWindowsHooksOnOff;
        private System.Windows.Forms.Label lblItemDetails;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label17;
    }
}
