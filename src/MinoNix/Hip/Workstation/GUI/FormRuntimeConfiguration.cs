/*
 * Edits a runtime configuration supplied by a service, as one tab page of a host editor.
 * BeforeDisplaying fetches a DesktopRuntimeConfiguration from _service into _configuration and
 * copies it into the checkboxes and radio buttons. ApplyChanges copies the controls back into the
 * same object and sends it to the service. panel1's Enabled state also records whether the fetch
 * succeeded, and HasApply reads it. A separate lock button asks for a password through
 * FormSetPassword, changes Locked and the password on _configuration, saves at once and raises
 * ConfigurationChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MinoNix.Hip.Workstation.Framework;

namespace MinoNix.Hip.Workstation.GUI
{
  public class FormRuntimeConfiguration :
    FormBaseTabPage
  {
    /// <summary>
    /// Shared by every method here. Only LoadRuntimeConfiguration replaces it. GuiToObject and the
    /// lock button write to it, and ObjectToGui and the enabling code read it. A failed fetch
    /// replaces it with a new default object rather than leaving it unset.
    /// </summary>
    private DesktopRuntimeConfiguration _configuration;

    public FormRuntimeConfiguration()
    {
      InitializeComponent();
    }

    public override void Initialise(Control parent, Form host,
      ContextHelper context,
      EventHandler<GuiNeedsToUpdateEditorButtonsEventArgs> guiNeedsToUpdateEditorButtons,
      MinoNix.Enforce.Desktop.RegistrationClient.DesktopDataClient service)
    {
      base.Initialise(parent, host, context, guiNeedsToUpdateEditorButtons, service);
      this.toolStripLabelTitle.Text = "Runtime Configuration";
    }

    public override bool MustReloadConfiguration
    {
      get
      {
        //Note: Always reload. Other editors can change the configuration.
        return (true);
      }
    }

    //Note: A configuration the service did not give is neither edited nor applied.
    public override bool HasApply
    {
      get
      {
        // True only when the last LoadRuntimeConfiguration succeeded. When the fetch threw, the
        // panel is disabled and ApplyChanges does nothing.
        return (this.panel1.Enabled);
      }
    }

    public override void ApplyChanges()
    {
      if (HasApply)
      {
        // The controls must be copied into _configuration before it is sent; otherwise the service
        // would get the values as last loaded.
        GuiToObject();
        UpdateRuntimeConfiguration();
      }
    }

    public override void BeforeDisplaying()
    {
      // Fetches again each time the page is shown, so any unapplied edit still in the controls is
      // replaced by the service's current values.
      LoadRuntimeConfiguration();
      ObjectToGui();
    }

    private void LoadRuntimeConfiguration()
    {
      try
      {
        _service.GetRuntimeConfiguration(out _configuration);
        this.panel1.Enabled = true;
      }
      catch (Exception)
      {
        // Any exception falls back to a default-constructed object so ObjectToGui still has
        // something to read. Disabling panel1 greys out every control and makes HasApply false.
        _configuration = new DesktopRuntimeConfiguration();
        this.panel1.Enabled = false;
      }
    }

    private void UpdateRuntimeConfiguration()
    {
      try
      {
        _service.SetRuntimeConfiguration(_configuration);
      }
      catch (Exception)
      {
        // A failed save reloads from the service, so _configuration matches what the service holds
        // again, or becomes a default with the panel disabled if that also throws. Only
        // _configuration is refreshed here, not the checkbox values.
        LoadRuntimeConfiguration();
        MessageBox.Show(this, "Cannot modify the configuration.",
          Globals.ProductInformation.FrontendTitle, MessageBoxButtons.OK, MessageBoxIcon.Error); 
      }
    }

    private void ObjectToGui()
    {
      this.chbLoggingEnabled.Checked = _configuration.LoggingEnabled;
      // Each detection checkbox shows one flag of the DetectedAreas bit set. For example, a value
      // holding just LaunchingApps and Registry checks those two boxes and clears the other five.
      this.chbLaunchingApps.Checked = ((_configuration.DetectedAreas &
        DetectedAreas.LaunchingApps) != 0) ? true : false;
      this.chbTerminatingApps.Checked = ((_configuration.DetectedAreas &
        DetectedAreas.TerminatingApps) != 0) ? true : false;
      this.chbModifyingApps.Checked = ((_configuration.DetectedAreas &
        DetectedAreas.ModifyingApps) != 0) ? true : false;
      this.chbModifyingRegistry.Checked = ((_configuration.DetectedAreas &
        DetectedAreas.Registry) != 0) ? true : false;
      this.chkRootkitsInstallation.Checked = ((_configuration.DetectedAreas &
        DetectedAreas.Rootkits) != 0) ? true : false;
      this.chbDisablingNtServices.Checked = ((_configuration.DetectedAreas &
        DetectedAreas.DisablingNtServices) != 0) ? true : false;
      this.chbWindowsHooksInstallation.Checked = ((_configuration.DetectedAreas &
        DetectedAreas.WindowsHooks) != 0) ? true : false;
      // If the value matches none of the three modes, no radio button is touched and the previous
      // selection stays. GuiToObject would then save that selection instead of the unmatched
      // value. The security mode below works the same way.
      if (_configuration.RunningMode ==
        DesktopConsts.AntiHookRunningModes.Fingerprint)
      {
        this.rbFingerprintMode.Checked = true;
      }
      else if (_configuration.RunningMode ==
        DesktopConsts.AntiHookRunningModes.AllowAll)
      {
        this.rbAllowAllMode.Checked = true;
      }
      else if (_configuration.RunningMode ==
        DesktopConsts.AntiHookRunningModes.Normal)
      {
        this.rbNormalMode.Checked = true;
      }
      if (_configuration.SecurityMode ==
        DesktopConsts.AntiHookSecurityModes.Advanced)
      {
        this.rbAdvancedSecurityMode.Checked = true;
      }
      else if (_configuration.SecurityMode ==
        DesktopConsts.AntiHookSecurityModes.HighSecurity)
      {
        this.rbHighSecurityMode.Checked = true;
      }
      else if (_configuration.SecurityMode ==
        DesktopConsts.AntiHookSecurityModes.LowRiskFriendlyEnvironment)
      {
        this.rbLowRiskMode.Checked = true;
      }
      this.chbAllowExplorerToStartAny.Checked = _configuration.AllowExplorerToStartAny;
      this.chbOptimisedForFastBootUp.Checked = _configuration.OptimisedForFastBootup;
      this.chbDoNotAskForMicrosoftAutomaticUpdates.Checked = _configuration.DoNotAskForMicrosoftAutomaticUpdates;
      // Runs after the values are set, so the inputs end up disabled whenever Locked is set.
      UpdateGuiLockedUnlocked();
    }

    private void GuiToObject()
    {
      _configuration.LoggingEnabled = this.chbLoggingEnabled.Checked;
      // Rebuilt from zero, so only the seven flags that have a checkbox survive. Any other bit the
      // service had set is dropped on save.
      _configuration.DetectedAreas = 0;
      if (this.chbLaunchingApps.Checked)
      {
        _configuration.DetectedAreas |= DetectedAreas.LaunchingApps;
      }
      if (this.chbTerminatingApps.Checked)
      {
        _configuration.DetectedAreas |= DetectedAreas.TerminatingApps;
      }
      if (this.chbModifyingApps.Checked)
      {
        _configuration.DetectedAreas |= DetectedAreas.ModifyingApps;
      }
      if (this.chbModifyingRegistry.Checked)
      {
        _configuration.DetectedAreas |= DetectedAreas.Registry;
      }
      if (this.chkRootkitsInstallation.Checked)
      {
        _configuration.DetectedAreas |= DetectedAreas.Rootkits;
      }
      if (this.chbDisablingNtServices.Checked)
      {
        _configuration.DetectedAreas |= DetectedAreas.DisablingNtServices;
      }
      if (this.chbWindowsHooksInstallation.Checked)
      {
        _configuration.DetectedAreas |= DetectedAreas.WindowsHooks;
      }
      // If no button in a group is checked, the field keeps its loaded value.
      if (this.rbFingerprintMode.Checked)
      {
        _configuration.RunningMode = DesktopConsts.AntiHookRunningModes.Fingerprint;
      }
      else if (this.rbAllowAllMode.Checked)
      {
        _configuration.RunningMode = DesktopConsts.AntiHookRunningModes.AllowAll;
      }
      else if (this.rbNormalMode.Checked)
      {
        _configuration.RunningMode = DesktopConsts.AntiHookRunningModes.Normal;
      }
      if (this.rbAdvancedSecurityMode.Checked)
      {
        _configuration.SecurityMode = DesktopConsts.AntiHookSecurityModes.Advanced;
      }
      else if (this.rbHighSecurityMode.Checked)
      {
        _configuration.SecurityMode = DesktopConsts.AntiHookSecurityModes.HighSecurity;
      }
      else if (this.rbLowRiskMode.Checked)
      {
        _configuration.SecurityMode = DesktopConsts.AntiHookSecurityModes.LowRiskFriendlyEnvironment;
      }
      _configuration.AllowExplorerToStartAny = this.chbAllowExplorerToStartAny.Checked;
      // The designer hides chbOptimisedForFastBootUp, but its Checked state is still loaded and
      // saved, so the stored value passes through.
      _configuration.OptimisedForFastBootup = this.chbOptimisedForFastBootUp.Checked;
      _configuration.DoNotAskForMicrosoftAutomaticUpdates = this.chbDoNotAskForMicrosoftAutomaticUpdates.Checked;
    }

    public override string TabPageHelpTopic
    {
      get
      {
        return ("CC Configuration.html");
      }
    }

    /// <summary>
    /// Walks the whole control tree depth-first. It disables every RadioButton and CheckBox while
    /// Locked is true and enables them otherwise. Buttons, group boxes and panels are left alone,
    /// which keeps btnLockUnlock usable for unlocking.
    /// </summary>
    private void EnableDisableControls(Control ctrl)
    {
      if (ctrl.Controls != null)
      {
        foreach (Control control in ctrl.Controls)
        {
          if (control is RadioButton || control is CheckBox)
          {
            control.Enabled = (_configuration.Locked == false);
          }

          EnableDisableControls(control);
        }
      }
    }

    private void UpdateGuiLockedUnlocked()
    {
      if (_configuration.Locked)
        this.btnLockUnlock.Text = "Unlock Configuration";
      else
        this.btnLockUnlock.Text = "Lock Configuration";

      foreach (Control control in this.Controls)
      {
        EnableDisableControls(control);
      }
    }

    /// <summary>
    /// On OK, stores the new password in _configuration and sets the out flag. On cancel, the old
    /// password stays and the flag stays false. Saving is left to the caller.
    /// </summary>
    private bool ResetPassword(out bool bConfigHasChanged)
    {
      bConfigHasChanged = false;
      using (FormSetPassword frm = new FormSetPassword(string.Format("{0} - Reset Password",
        Globals.ProductInformation.FrontendTitle), 
        "Reset the password", true, true, false))
      {
        if (frm.ShowDialog(this) == DialogResult.OK)
        {
          _configuration.LockingPassword = frm.LockingPassword;
          bConfigHasChanged = true;
          return (true);
        }
      }
      return (false);
    }

    private void btnLockUnlock_Click(object sender, EventArgs e)
    {
      FormSetPassword frm = null;
      bool bConfigHasChanged = false;

      // There are four paths. Unlocked with no password sets one and locks. Unlocked with a
      // password checks it and locks. Locked with a password checks it and unlocks. Locked with an
      // empty password does nothing: no dialog is shown and the flag stays false.
      if (_configuration.Locked == false)
      {
        // check if lock password is already set
        if (string.IsNullOrEmpty(_configuration.LockingPassword))
        {
          // set lock password
          frm = new FormSetPassword(string.Format("{0} - Lock Configuration",
            Globals.ProductInformation.FrontendTitle), 
            "Set a password and Lock Configuration", true, true, false);
          if (frm.ShowDialog(this) == DialogResult.OK)
          {
            _configuration.LockingPassword = frm.LockingPassword;
            _configuration.Locked = true;
            bConfigHasChanged = true;
          }
        }
        else
        {
          // password already exists, ask for it
          frm = new FormSetPassword(string.Format("{0} - Lock Configuration",
            Globals.ProductInformation.FrontendTitle), 
            "Enter password to Lock", false, true, false);
          if (frm.ShowDialog(this) == DialogResult.OK)
          {
            // Plain string comparison against the stored password.
            if (_configuration.LockingPassword == frm.LockingPassword)
            {
              _configuration.Locked = true;

              if (frm.RequestToReset)
              {
                // The flag this returns is overwritten just below, so the lock is saved even if
                // the reset dialog is cancelled; in that case the old password stays.
                ResetPassword(out bConfigHasChanged);
              }

              bConfigHasChanged = true;
            }
            else
            {
              MessageBox.Show(this, "Invalid password!", Globals.ProductInformation.FrontendTitle, 
                MessageBoxButtons.OK, MessageBoxIcon.Error); 
            }
          }
        }
      }
      else
      {
        // configuration is locked
        // ask for password
        if (string.IsNullOrEmpty(_configuration.LockingPassword) == false)
        {
          frm = new FormSetPassword(string.Format("{0} - Unlock Configuration",
            Globals.ProductInformation.FrontendTitle), "Enter password to Unlock", false, true, false);
          if (frm.ShowDialog(this) == DialogResult.OK)
          {
            if (_configuration.LockingPassword == frm.LockingPassword)
            {
              _configuration.Locked = false;

              // With a reset, the new password stays stored although the configuration is now
              // unlocked, and a cancelled reset keeps the old one.
              if (frm.RequestToReset)
              {
                ResetPassword(out bConfigHasChanged);
              }
              else
              {
                // Unlocking without a reset clears the password, so the next lock takes the
                // set-a-password path again.
                _configuration.LockingPassword = string.Empty;
              }

              bConfigHasChanged = true;
            }
            else
            {
              MessageBox.Show(this, "Invalid password!", Globals.ProductInformation.FrontendTitle, 
                MessageBoxButtons.OK, MessageBoxIcon.Error); 
            }
          }
        }
      }

      // frm is created in at most one branch and is not in a using block, so it is disposed here,
      // after every branch.
      if (frm != null)
      {
        frm.Dispose();
      }

      if (bConfigHasChanged)
      {
        // Saving comes before the refresh: if the save fails, _configuration is reloaded, and the
        // refresh shows the service's lock state. The save carries the settings as last loaded or
        // applied, not unapplied edits in the controls, since GuiToObject is not called.
        UpdateRuntimeConfiguration();
        UpdateGuiLockedUnlocked();
        
        if (ConfigurationChanged != null)
        {
          // Raised whenever the lock state or password changed in memory, whether or not the save
          // succeeded.
          ConfigurationChanged(this, EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Raised only by the lock button, never by ApplyChanges.
    /// </summary>
    public event EventHandler ConfigurationChanged;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Designer

    private IContainer components;
    /// <summary>
    /// Holds every input. Its Enabled state is also the flag HasApply reads.
    /// </summary>
    private Panel panel1;
    private GroupBox groupBox5;
    private GroupBox groupBox4;
    private GroupBox groupBox3;
    private GroupBox groupBox2;
    private GroupBox groupBox1;
    private CheckBox chbLoggingEnabled;
    private CheckBox chbDisablingNtServices;
    private CheckBox chkRootkitsInstallation;
    private CheckBox chbModifyingRegistry;
    private CheckBox chbModifyingApps;
    private CheckBox chbTerminatingApps;
    private CheckBox chbLaunchingApps;
    private CheckBox chbOptimisedForFastBootUp;
    private CheckBox chbAllowExplorerToStartAny;
    private RadioButton rbLowRiskMode;
    private RadioButton rbHighSecurityMode;
    private RadioButton rbAdvancedSecurityMode;
    private RadioButton rbNormalMode;
    private RadioButton rbAllowAllMode;
    private RadioButton rbFingerprintMode;
    private CheckBox chbWindowsHooksInstallation;
    private CheckBox chbDoNotAskForMicrosoftAutomaticUpdates;
    private Button btnLockUnlock;

    /// <summary>
    /// The designer defaults (most boxes checked, Normal and Advanced selected) show only until
    /// ObjectToGui runs. They remain in place when a loaded mode matches no radio button. The Click
    /// event of btnLockUnlock is wired here to btnLockUnlock_Click.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormRuntimeConfiguration));
      this.panel1 = new System.Windows.Forms.Panel();
      this.btnLockUnlock = new System.Windows.Forms.Button();
      this.groupBox5 = new System.Windows.Forms.GroupBox();
      this.chbDoNotAskForMicrosoftAutomaticUpdates = new System.Windows.Forms.CheckBox();
      this.chbOptimisedForFastBootUp = new System.Windows.Forms.CheckBox();
      this.chbAllowExplorerToStartAny = new System.Windows.Forms.CheckBox();
      this.groupBox4 = new System.Windows.Forms.GroupBox();
      this.rbLowRiskMode = new System.Windows.Forms.RadioButton();
      this.rbHighSecurityMode = new System.Windows.Forms.RadioButton();
      this.rbAdvancedSecurityMode = new System.Windows.Forms.RadioButton();
      this.groupBox3 = new System.Windows.Forms.GroupBox();
      this.rbNormalMode = new System.Windows.Forms.RadioButton();
      this.rbAllowAllMode = new System.Windows.Forms.RadioButton();
      this.rbFingerprintMode = new System.Windows.Forms.RadioButton();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.chbWindowsHooksInstallation = new System.Windows.Forms.CheckBox();
      this.chbDisablingNtServices = new System.Windows.Forms.CheckBox();
      this.chkRootkitsInstallation = new System.Windows.Forms.CheckBox();
      this.chbModifyingRegistry = new System.Windows.Forms.CheckBox();
      this.chbModifyingApps = new System.Windows.Forms.CheckBox();
      this.chbTerminatingApps = new System.Windows.Forms.CheckBox();
      this.chbLaunchingApps = new System.Windows.Forms.CheckBox();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.chbLoggingEnabled = new System.Windows.Forms.CheckBox();
      this.panel1.SuspendLayout();
      this.groupBox5.SuspendLayout();
      this.groupBox4.SuspendLayout();
      this.groupBox3.SuspendLayout();
      this.groupBox2.SuspendLayout();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.btnLockUnlock);
      this.panel1.Controls.Add(this.groupBox5);
      this.panel1.Controls.Add(this.groupBox4);
      this.panel1.Controls.Add(this.groupBox3);
      this.panel1.Controls.Add(this.groupBox2);
      this.panel1.Controls.Add(this.groupBox1);
      this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel1.Location = new System.Drawing.Point(0, 25);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(667, 489);
      this.panel1.TabIndex = 1;
      // 
      // btnLockUnlock
      // 
      this.btnLockUnlock.Location = new System.Drawing.Point(12, 371);
      this.btnLockUnlock.Name = "btnLockUnlock";
      this.btnLockUnlock.Size = new System.Drawing.Size(138, 23);
      this.btnLockUnlock.TabIndex = 5;
      this.btnLockUnlock.Text = "Lock/Unlock";
      this.btnLockUnlock.UseVisualStyleBackColor = true;
      this.btnLockUnlock.Click += new System.EventHandler(this.btnLockUnlock_Click);
      // 
      // groupBox5
      // 
      this.groupBox5.Controls.Add(this.chbDoNotAskForMicrosoftAutomaticUpdates);
      this.groupBox5.Controls.Add(this.chbOptimisedForFastBootUp);
      this.groupBox5.Controls.Add(this.chbAllowExplorerToStartAny);
      this.groupBox5.Location = new System.Drawing.Point(12, 247);
      this.groupBox5.Name = "groupBox5";
      this.groupBox5.Size = new System.Drawing.Size(643, 95);
      this.groupBox5.TabIndex = 4;
      this.groupBox5.TabStop = false;
      this.groupBox5.Text = "General";
      // 
      // chbDoNotAskForMicrosoftAutomaticUpdates
      // 
      this.chbDoNotAskForMicrosoftAutomaticUpdates.AutoSize = true;
      this.chbDoNotAskForMicrosoftAutomaticUpdates.Checked = true;
      this.chbDoNotAskForMicrosoftAutomaticUpdates.CheckState = System.Windows.Forms.CheckState.Checked;
      this.chbDoNotAskForMicrosoftAutomaticUpdates.Location = new System.Drawing.Point(7, 43);
      this.chbDoNotAskForMicrosoftAutomaticUpdates.Name = "chbDoNotAskForMicrosoftAutomaticUpdates";
      this.chbDoNotAskForMicrosoftAutomaticUpdates.Size = new System.Drawing.Size(297, 17);
      this.chbDoNotAskForMicrosoftAutomaticUpdates.TabIndex = 1;
      this.chbDoNotAskForMicrosoftAutomaticUpdates.Text = "Allow Microsoft Automatic Updates to start automatically";
      this.chbDoNotAskForMicrosoftAutomaticUpdates.UseVisualStyleBackColor = true;
      // 
      // chbOptimisedForFastBootUp
      // 
      this.chbOptimisedForFastBootUp.AutoSize = true;
      this.chbOptimisedForFastBootUp.Location = new System.Drawing.Point(7, 68);
      this.chbOptimisedForFastBootUp.Name = "chbOptimisedForFastBootUp";
      this.chbOptimisedForFastBootUp.Size = new System.Drawing.Size(247, 17);
      this.chbOptimisedForFastBootUp.TabIndex = 2;
      this.chbOptimisedForFastBootUp.Text = "Optimised for a fast operating system boot up";
      this.chbOptimisedForFastBootUp.UseVisualStyleBackColor = true;
      this.chbOptimisedForFastBootUp.Visible = false;
      // 
      // chbAllowExplorerToStartAny
      // 
      this.chbAllowExplorerToStartAny.AutoSize = true;
      this.chbAllowExplorerToStartAny.Location = new System.Drawing.Point(7, 20);
      this.chbAllowExplorerToStartAny.Name = "chbAllowExplorerToStartAny";
      this.chbAllowExplorerToStartAny.Size = new System.Drawing.Size(262, 17);
      this.chbAllowExplorerToStartAny.TabIndex = 0;
      this.chbAllowExplorerToStartAny.Text = "Allow Windows Explorer to launch any application";
      this.chbAllowExplorerToStartAny.UseVisualStyleBackColor = true;
      // 
      // groupBox4
      // 
      this.groupBox4.Controls.Add(this.rbLowRiskMode);
      this.groupBox4.Controls.Add(this.rbHighSecurityMode);
      this.groupBox4.Controls.Add(this.rbAdvancedSecurityMode);
      this.groupBox4.Location = new System.Drawing.Point(281, 141);
      this.groupBox4.Name = "groupBox4";
      this.groupBox4.Size = new System.Drawing.Size(374, 100);
      this.groupBox4.TabIndex = 3;
      this.groupBox4.TabStop = false;
      this.groupBox4.Text = "Security Mode";
      // 
      // rbLowRiskMode
      // 
      this.rbLowRiskMode.AutoSize = true;
      this.rbLowRiskMode.Location = new System.Drawing.Point(7, 68);
      this.rbLowRiskMode.Name = "rbLowRiskMode";
      this.rbLowRiskMode.Size = new System.Drawing.Size(251, 17);
      this.rbLowRiskMode.TabIndex = 2;
      this.rbLowRiskMode.Text = "Low Risk Friendly Environment - Allow New Events";
      this.rbLowRiskMode.UseVisualStyleBackColor = true;
      // 
      // rbHighSecurityMode
      // 
      this.rbHighSecurityMode.AutoSize = true;
      this.rbHighSecurityMode.Location = new System.Drawing.Point(7, 44);
      this.rbHighSecurityMode.Name = "rbHighSecurityMode";
      this.rbHighSecurityMode.Size = new System.Drawing.Size(211, 17);
      this.rbHighSecurityMode.TabIndex = 1;
      this.rbHighSecurityMode.Text = "High Security Mode - Block New Events";
      this.rbHighSecurityMode.UseVisualStyleBackColor = true;
      // 
      // rbAdvancedSecurityMode
      // 
      this.rbAdvancedSecurityMode.AutoSize = true;
      this.rbAdvancedSecurityMode.Checked = true;
      this.rbAdvancedSecurityMode.Location = new System.Drawing.Point(7, 20);
      this.rbAdvancedSecurityMode.Name = "rbAdvancedSecurityMode";
      this.rbAdvancedSecurityMode.Size = new System.Drawing.Size(265, 17);
      this.rbAdvancedSecurityMode.TabIndex = 0;
      this.rbAdvancedSecurityMode.TabStop = true;
      this.rbAdvancedSecurityMode.Text = "Advanced Security Mode - Prompt On New Events";
      this.rbAdvancedSecurityMode.UseVisualStyleBackColor = true;
      // 
      // groupBox3
      // 
      this.groupBox3.Controls.Add(this.rbNormalMode);
      this.groupBox3.Controls.Add(this.rbAllowAllMode);
      this.groupBox3.Controls.Add(this.rbFingerprintMode);
      this.groupBox3.Location = new System.Drawing.Point(12, 141);
      this.groupBox3.Name = "groupBox3";
      this.groupBox3.Size = new System.Drawing.Size(263, 100);
      this.groupBox3.TabIndex = 2;
      this.groupBox3.TabStop = false;
      this.groupBox3.Text = "Running Mode";
      // 
      // rbNormalMode
      // 
      this.rbNormalMode.AutoSize = true;
      this.rbNormalMode.Checked = true;
      this.rbNormalMode.Location = new System.Drawing.Point(7, 68);
      this.rbNormalMode.Name = "rbNormalMode";
      this.rbNormalMode.Size = new System.Drawing.Size(158, 17);
      this.rbNormalMode.TabIndex = 2;
      this.rbNormalMode.TabStop = true;
      this.rbNormalMode.Text = "Normal - Detect and prompt";
      this.rbNormalMode.UseVisualStyleBackColor = true;
      // 
      // rbAllowAllMode
      // 
      this.rbAllowAllMode.AutoSize = true;
      this.rbAllowAllMode.Location = new System.Drawing.Point(7, 44);
      this.rbAllowAllMode.Name = "rbAllowAllMode";
      this.rbAllowAllMode.Size = new System.Drawing.Size(166, 17);
      this.rbAllowAllMode.TabIndex = 1;
      this.rbAllowAllMode.Text = "Allow All - Pass through mode";
      this.rbAllowAllMode.UseVisualStyleBackColor = true;
      // 
      // rbFingerprintMode
      // 
      this.rbFingerprintMode.AutoSize = true;
      this.rbFingerprintMode.Location = new System.Drawing.Point(7, 20);
      this.rbFingerprintMode.Name = "rbFingerprintMode";
      this.rbFingerprintMode.Size = new System.Drawing.Size(157, 17);
      this.rbFingerprintMode.TabIndex = 0;
      this.rbFingerprintMode.Text = "Fingerprint - Learning mode";
      this.rbFingerprintMode.UseVisualStyleBackColor = true;
      // 
      // groupBox2
      // 
      this.groupBox2.Controls.Add(this.chbWindowsHooksInstallation);
      this.groupBox2.Controls.Add(this.chbDisablingNtServices);
      this.groupBox2.Controls.Add(this.chkRootkitsInstallation);
      this.groupBox2.Controls.Add(this.chbModifyingRegistry);
      this.groupBox2.Controls.Add(this.chbModifyingApps);
      this.groupBox2.Controls.Add(this.chbTerminatingApps);
      this.groupBox2.Controls.Add(this.chbLaunchingApps);
      this.groupBox2.Location = new System.Drawing.Point(281, 16);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.Size = new System.Drawing.Size(374, 119);
      this.groupBox2.TabIndex = 1;
      this.groupBox2.TabStop = false;
      this.groupBox2.Text = "Detection and Prevention";
      // 
      // chbWindowsHooksInstallation
      // 
      this.chbWindowsHooksInstallation.AutoSize = true;
      this.chbWindowsHooksInstallation.Checked = true;
      this.chbWindowsHooksInstallation.CheckState = System.Windows.Forms.CheckState.Checked;
      this.chbWindowsHooksInstallation.Location = new System.Drawing.Point(226, 67);
      this.chbWindowsHooksInstallation.Name = "chbWindowsHooksInstallation";
      this.chbWindowsHooksInstallation.Size = new System.Drawing.Size(120, 17);
      this.chbWindowsHooksInstallation.TabIndex = 6;
      this.chbWindowsHooksInstallation.Text = "System Wide Hooks";
      this.chbWindowsHooksInstallation.UseVisualStyleBackColor = true;
      // 
      // chbDisablingNtServices
      // 
      this.chbDisablingNtServices.AutoSize = true;
      this.chbDisablingNtServices.Checked = true;
      this.chbDisablingNtServices.CheckState = System.Windows.Forms.CheckState.Checked;
      this.chbDisablingNtServices.Location = new System.Drawing.Point(226, 44);
      this.chbDisablingNtServices.Name = "chbDisablingNtServices";
      this.chbDisablingNtServices.Size = new System.Drawing.Size(127, 17);
      this.chbDisablingNtServices.TabIndex = 5;
      this.chbDisablingNtServices.Text = "Disabling NT Services";
      this.chbDisablingNtServices.UseVisualStyleBackColor = true;
      // 
      // chkRootkitsInstallation
      // 
      this.chkRootkitsInstallation.AutoSize = true;
      this.chkRootkitsInstallation.Checked = true;
      this.chkRootkitsInstallation.CheckState = System.Windows.Forms.CheckState.Checked;
      this.chkRootkitsInstallation.Location = new System.Drawing.Point(226, 20);
      this.chkRootkitsInstallation.Name = "chkRootkitsInstallation";
      this.chkRootkitsInstallation.Size = new System.Drawing.Size(65, 17);
      this.chkRootkitsInstallation.TabIndex = 4;
      this.chkRootkitsInstallation.Text = "Rootkits";
      this.chkRootkitsInstallation.UseVisualStyleBackColor = true;
      // 
      // chbModifyingRegistry
      // 
      this.chbModifyingRegistry.AutoSize = true;
      this.chbModifyingRegistry.Checked = true;
      this.chbModifyingRegistry.CheckState = System.Windows.Forms.CheckState.Checked;
      this.chbModifyingRegistry.Location = new System.Drawing.Point(6, 90);
      this.chbModifyingRegistry.Name = "chbModifyingRegistry";
      this.chbModifyingRegistry.Size = new System.Drawing.Size(131, 17);
      this.chbModifyingRegistry.TabIndex = 3;
      this.chbModifyingRegistry.Text = "Registry Modifications";
      this.chbModifyingRegistry.UseVisualStyleBackColor = true;
      // 
      // chbModifyingApps
      // 
      this.chbModifyingApps.AutoSize = true;
      this.chbModifyingApps.Checked = true;
      this.chbModifyingApps.CheckState = System.Windows.Forms.CheckState.Checked;
      this.chbModifyingApps.Location = new System.Drawing.Point(7, 67);
      this.chbModifyingApps.Name = "chbModifyingApps";
      this.chbModifyingApps.Size = new System.Drawing.Size(214, 17);
      this.chbModifyingApps.TabIndex = 2;
      this.chbModifyingApps.Text = "Modifying Programs and Code Injection";
      this.chbModifyingApps.UseVisualStyleBackColor = true;
      // 
      // chbTerminatingApps
      // 
      this.chbTerminatingApps.AutoSize = true;
      this.chbTerminatingApps.Checked = true;
      this.chbTerminatingApps.CheckState = System.Windows.Forms.CheckState.Checked;
      this.chbTerminatingApps.Location = new System.Drawing.Point(7, 44);
      this.chbTerminatingApps.Name = "chbTerminatingApps";
      this.chbTerminatingApps.Size = new System.Drawing.Size(130, 17);
      this.chbTerminatingApps.TabIndex = 1;
      this.chbTerminatingApps.Text = "Terminating Programs";
      this.chbTerminatingApps.UseVisualStyleBackColor = true;
      // 
      // chbLaunchingApps
      // 
      this.chbLaunchingApps.AutoSize = true;
      this.chbLaunchingApps.Checked = true;
      this.chbLaunchingApps.CheckState = System.Windows.Forms.CheckState.Checked;
      this.chbLaunchingApps.Location = new System.Drawing.Point(7, 20);
      this.chbLaunchingApps.Name = "chbLaunchingApps";
      this.chbLaunchingApps.Size = new System.Drawing.Size(198, 17);
      this.chbLaunchingApps.TabIndex = 0;
      this.chbLaunchingApps.Text = "Launching Applications and Services";
      this.chbLaunchingApps.UseVisualStyleBackColor = true;
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.chbLoggingEnabled);
      this.groupBox1.Location = new System.Drawing.Point(12, 16);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(263, 119);
      this.groupBox1.TabIndex = 0;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Logging";
      // 
      // chbLoggingEnabled
      // 
      this.chbLoggingEnabled.AutoSize = true;
      this.chbLoggingEnabled.Checked = true;
      this.chbLoggingEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
      this.chbLoggingEnabled.Location = new System.Drawing.Point(6, 19);
      this.chbLoggingEnabled.Name = "chbLoggingEnabled";
      this.chbLoggingEnabled.Size = new System.Drawing.Size(104, 17);
      this.chbLoggingEnabled.TabIndex = 0;
      this.chbLoggingEnabled.Text = "Logging Enabled";
      this.chbLoggingEnabled.UseVisualStyleBackColor = true;
      // 
      // FormRuntimeConfiguration
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.ClientSize = new System.Drawing.Size(667, 514);
      this.Controls.Add(this.panel1);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "FormRuntimeConfiguration";
      this.Text = "FormRuntimeConfiguration";
      this.Controls.SetChildIndex(this.panel1, 0);
      this.panel1.ResumeLayout(false);
      this.groupBox5.ResumeLayout(false);
      this.groupBox5.PerformLayout();
      this.groupBox4.ResumeLayout(false);
      this.groupBox4.PerformLayout();
      this.groupBox3.ResumeLayout(false);
      this.groupBox3.PerformLayout();
      this.groupBox2.ResumeLayout(false);
      this.groupBox2.PerformLayout();
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
  }
}
