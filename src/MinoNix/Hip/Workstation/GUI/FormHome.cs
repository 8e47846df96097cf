/*
 * Builds the Home status tab from runtime data that a desktop service supplies. Initialise loads
 * the PNG and ICO resources embedded in the executing assembly into a name-keyed image cache.
 * BeforeDisplaying then reads the runtime configuration, sets the header image and title, the
 * running and security mode lines, and an On/Off icon and label for each of seven detection areas.
 * After that it checks two overrides in order: the driver-loaded state, then the product
 * registration state. Either override repaints every status control with error text, so the later
 * checks win over the configuration view.
 */
#region Using
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using MinoNix.Enforce.Desktop.RegistrationClient;
using MinoNix.Hip.Globals;
using MinoNix.Hip.Workstation.Framework;
#endregion

namespace MinoNix.Hip.Workstation.GUI
{
    public partial class FormHome : FormBaseTabPage
    {
        #region Fields

        /// <summary>
        /// The keys below must match the lowercased "name.ext" form that GetEmbeddedImages builds
        /// from the resource names.
        /// </summary>
        private const string _normalModeKey = "antihook.png";
        /// <summary>
        /// The fingerprint and allow-all keys choose the header image for the matching running mode
        /// in BeforeDisplaying. The normal-mode key is also reused by both critical-error screens.
        /// </summary>
        private const string _fingerPrintModeKey = "antihookfingerprint.png";
        private const string _allowAllModeKey = "antihooktick.png";
        /// <summary>
        /// Each detection row's picture box gets one of these two icons. A missing resource makes
        /// the dictionary lookup throw KeyNotFoundException on the first display.
        /// </summary>
        private const string _onIcon = "allow.ico";
        private const string _offIcon = "block.ico";
        /// <summary>
        /// These are the texts shown in the third column of the detection table. They replace the
        /// designer's placeholder label text.
        /// </summary>
        private const string _onProperty = "On";
        private const string _offProperty = "Off";

        /// <summary>
        /// This is the image cache keyed by lowercased "name.ext". It stays null until
        /// GetEmbeddedImages runs, and it is rebuilt from scratch on each call.
        /// </summary>
        private Dictionary<string, Image> _embbededImages;

        #endregion

        #region Methods

        public FormHome()
        {
            // The designer's default texts, including the placeholder On/Off labels, stay visible
            // until BeforeDisplaying overwrites them.
            InitializeComponent();
        }


        /// <summary>
        /// The service must be set by the base call before GetEmbeddedImages runs and before any
        /// later refresh.
        /// </summary>
        public override void Initialise(Control parent, Form host, ContextHelper context, EventHandler<GuiNeedsToUpdateEditorButtonsEventArgs> guiNeedsToUpdateEditorButtons,
                                        DesktopDataClient service)
        {
            base.Initialise(parent, host, context, guiNeedsToUpdateEditorButtons, service);
            toolStripLabelTitle.Text = "Home";

            // Every display path indexes the cache, so it must be filled here before
            // BeforeDisplaying is first called.
            GetEmbeddedImages();
        }

        /// <summary>
        /// Any exception from the service is swallowed. A default-constructed configuration is
        /// shown instead, so the page renders whatever running mode, security mode and detected
        /// areas that default holds.
        /// </summary>
        private DesktopRuntimeConfiguration GetRuntimeConfiguration()
        {
            DesktopRuntimeConfiguration runtimeConfiguration = null;

            try
            {
                // The service hands the configuration back through the out parameter rather than a
                // return value.
                _service.GetRuntimeConfiguration(out runtimeConfiguration);
            }
            catch (Exception)
            {
                runtimeConfiguration = new DesktopRuntimeConfiguration();
            }
            return runtimeConfiguration;
        }

        /// <summary>
        /// Any exception is mapped to false. An unreachable service therefore produces the
        /// driver-not-loaded error screen rather than an exception.
        /// </summary>
        private bool IsDriverLoaded()
        {
            try
            {
                return _service.IsDriverLoaded();
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// If the call throws, desc gets a fixed message and the method returns false. In
        /// BeforeDisplaying this fallback appears only when the earlier driver check succeeded but
        /// this call failed.
        /// </summary>
        public bool GetProductRegistrationStatus(out string desc)
        {
            try
            {
                return _service.GetProductRegistrationStatus(out desc);
            }
            catch (Exception)
            {
                desc = "Cannot call the service.";
                return false;
            }
        }

        /// <summary>
        /// The method scans every manifest resource name and keeps the ones ending in ".png" or
        /// ".ico". Each is keyed by its last two dot-separated segments, lowercased, and decoded
        /// into an Image.
        /// </summary>
        private Dictionary<string, Image> GetEmbeddedImages()
        {
            _embbededImages = new Dictionary<string, Image>();

            //LOADING THE IMAGES
            Stream stream = null;
            Image image = null;
            // The executing assembly is the one that contains this form, so only resources
            // compiled into the GUI assembly are found.
            Assembly assembly = Assembly.GetExecutingAssembly();

            string[] manifestResources = assembly.GetManifestResourceNames();
            string[] nameParts;
            string key;

            foreach (string r in manifestResources)
            {
                // The suffix test is case-sensitive, so a resource named with ".PNG" or ".ICO" is
                // skipped and its key never reaches the cache.
                if (r.EndsWith(".png") || r.EndsWith(".ico"))
                {
                    nameParts = r.Split('.');
                    // For example, "MinoNix.Hip.Workstation.GUI.Resources.AntiHookTick.png" splits
                    // into segments whose last two are "AntiHookTick" and "png". That gives the
                    // key "antihooktick.png", which matches _allowAllModeKey.
                    key = nameParts[nameParts.Length - 2].ToLower() + "." + nameParts[nameParts.Length - 1].ToLower();
                    stream = assembly.GetManifestResourceStream(r);

                    if (stream != null)
                    {
                        // Image.FromStream throws if the stream does not hold a decodable image,
                        // and that exception escapes Initialise.
                        image = Image.FromStream(stream);
                        if (image != null)
                        {
                            // Add throws ArgumentException if two resources share the same last
                            // two segments. An example is the same file name placed in two
                            // resource folders.
                            _embbededImages.Add(key, image);
                        }
                        image = null;
                    }
                }
            }

            return _embbededImages;
        }

        /// <summary>
        /// This page only displays status. It returns false for every call.
        /// </summary>
        public override bool HasApply
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Every status control is overwritten: normal-mode header image, error-coloured title and
        /// mode lines, and all seven detection rows forced to the off icon and "Off". This hides
        /// whatever the configuration pass had just set.
        /// </summary>
        private void DisplayCriticalErrorForNotLoadedDriver()
        {
            pictureBox.Image = _embbededImages[_normalModeKey];
            lblMainTitle.Text = string.Format("Your computer is not protected!", "AntiHook");
            lblMainTitle.ForeColor = CorporateColors.TextError;

            lblRunningMode.Text = string.Format("Running Mode: Error - {0} driver hasn't been loaded!", "AntiHook");
            lblRunningMode.ForeColor = CorporateColors.TextError;

            lblSecurityMode.Text = string.Format("Security mode: Error - {0} driver hasn't been loaded!", "AntiHook");
            lblSecurityMode.ForeColor = CorporateColors.TextError;

            pbLaunchedApps.Image = _embbededImages[_offIcon];
            lblLaunchedAppsOnOff.Text = _offProperty;
            lblLaunchedAppsOnOff.ForeColor = CorporateColors.TextError;

            pbTerminatedApps.Image = _embbededImages[_offIcon];
            lblTerminatedAppsOnOff.Text = _offProperty;
            lblTerminatedAppsOnOff.ForeColor = CorporateColors.TextError;

            pbModifiedApps.Image = _embbededImages[_offIcon];
            lblModifiedAppsOnOff.Text = _offProperty;
            lblModifiedAppsOnOff.ForeColor = CorporateColors.TextError;

            pbRegistry.Image = _embbededImages[_offIcon];
            lblRegistryOnOff.Text = _offProperty;
            lblRegistryOnOff.ForeColor = CorporateColors.TextError;

            pbRootkits.Image = _embbededImages[_offIcon];
            lblRootkitsOnOff.Text = _offProperty;
            lblRootkitsOnOff.ForeColor = CorporateColors.TextError;

            pbDisableNtServices.Image = _embbededImages[_offIcon];
            lblDisableNtServicesOnOff.Text = _offProperty;
            lblDisableNtServicesOnOff.ForeColor = CorporateColors.TextError;

            pbWindowsHooks.Image = _embbededImages[_offIcon];
            lblWindowsHooksOnOff.Text = _offProperty;
            lblWindowsHooksOnOff.ForeColor = CorporateColors.TextError;
        }

        /// <summary>
        /// This matches the driver-not-loaded screen, except that both mode lines end with the
        /// service's registration description instead of a fixed driver message.
        /// </summary>
        private void DisplayCriticalErrorForNotRegisteredVersion(string desc)
        {
            pictureBox.Image = _embbededImages[_normalModeKey];
            lblMainTitle.Text = string.Format("Your computer is not protected!", "AntiHook");
            lblMainTitle.ForeColor = CorporateColors.TextError;

            lblRunningMode.Text = string.Format("Running Mode: " + desc, "AntiHook");
            lblRunningMode.ForeColor = CorporateColors.TextError;

            lblSecurityMode.Text = string.Format("Security mode: " + desc, "AntiHook");
            lblSecurityMode.ForeColor = CorporateColors.TextError;

            pbLaunchedApps.Image = _embbededImages[_offIcon];
            lblLaunchedAppsOnOff.Text = _offProperty;
            lblLaunchedAppsOnOff.ForeColor = CorporateColors.TextError;

            pbTerminatedApps.Image = _embbededImages[_offIcon];
            lblTerminatedAppsOnOff.Text = _offProperty;
            lblTerminatedAppsOnOff.ForeColor = CorporateColors.TextError;

            pbModifiedApps.Image = _embbededImages[_offIcon];
            lblModifiedAppsOnOff.Text = _offProperty;
            lblModifiedAppsOnOff.ForeColor = CorporateColors.TextError;

            pbRegistry.Image = _embbededImages[_offIcon];
            lblRegistryOnOff.Text = _offProperty;
            lblRegistryOnOff.ForeColor = CorporateColors.TextError;

            pbRootkits.Image = _embbededImages[_offIcon];
            lblRootkitsOnOff.Text = _offProperty;
            lblRootkitsOnOff.ForeColor = CorporateColors.TextError;

            pbDisableNtServices.Image = _embbededImages[_offIcon];
            lblDisableNtServicesOnOff.Text = _offProperty;
            lblDisableNtServicesOnOff.ForeColor = CorporateColors.TextError;

            pbWindowsHooks.Image = _embbededImages[_offIcon];
            lblWindowsHooksOnOff.Text = _offProperty;
            lblWindowsHooksOnOff.ForeColor = CorporateColors.TextError;
        }

        /// <summary>
        /// Status is painted in three passes over the same controls. The configuration view comes
        /// first, then the driver check, which may overwrite it and stop. Last is the registration
        /// check, which may overwrite it again. Reordering these passes changes which message the
        /// user finally sees.
        /// </summary>
        public override void BeforeDisplaying()
        {
            DesktopRuntimeConfiguration runtimeConfiguration = GetRuntimeConfiguration();

            #region running modes
            // If the running mode matches none of the three branches, the header image, title and
            // running-mode line keep their previous texts and colours.
            if (runtimeConfiguration.RunningMode == DesktopConsts.AntiHookRunningModes.Normal)
            {
                pictureBox.Image = _embbededImages[_normalModeKey];

                // Masking with All ignores any bits outside the seven areas. For example, if only
                // Registry and Rootkits are set, the masked value is nonzero but not All, so the
                // title reads "not fully protected" in the warning colour.
                if ((runtimeConfiguration.DetectedAreas & DetectedAreas.All) != DetectedAreas.All)
                {
                    if((runtimeConfiguration.DetectedAreas & DetectedAreas.All) != 0)
                    {
                        lblMainTitle.Text = string.Format("Your computer is not fully protected.");
                        lblMainTitle.ForeColor = CorporateColors.TextWarning;
                    }
                    else
                    {
                        // A zero mask means no area is detected at all.
                        lblMainTitle.Text = string.Format("Your computer is NOT protected!");
                        lblMainTitle.ForeColor = CorporateColors.TextError;
                    }
                }
                else
                {
                    // The full-protection title is the only one that uses the product name and
                    // version from ProductInformation rather than the fixed "AntiHook" text.
                    lblMainTitle.Text = string.Format("Your computer is protected by {0}", ProductInformation.ShortProductNameAndMajorMinorVersion);
                    lblMainTitle.ForeColor = CorporateColors.TextInformation;
                }

                lblRunningMode.Text = string.Format("{0} is currently running in normal mode", "AntiHook");
                lblRunningMode.ForeColor = CorporateColors.TextInformation;

            }
            else if (runtimeConfiguration.RunningMode == DesktopConsts.AntiHookRunningModes.Fingerprint)
            {
                pictureBox.Image = _embbededImages[_fingerPrintModeKey];
                lblMainTitle.Text = string.Format("{0} is running in fingerprint/learning mode...", "AntiHook");
                lblMainTitle.ForeColor = CorporateColors.TextWarning;

                lblRunningMode.Text = string.Format("{0} is currently running in fingerprint mode", "AntiHook");
                lblRunningMode.ForeColor = CorporateColors.TextInformation;
            }
            else if (runtimeConfiguration.RunningMode == DesktopConsts.AntiHookRunningModes.AllowAll)
            {
                // In allow-all mode the title is shown in the error colour, and every detection
                // row below is forced to Off regardless of its bit.
                pictureBox.Image = _embbededImages[_allowAllModeKey];
                lblMainTitle.Text = string.Format("{0} is set to run in allow all mode!", "AntiHook");
                lblMainTitle.ForeColor = CorporateColors.TextError;

                lblRunningMode.Text = string.Format("{0} is currently running in allow all mode", "AntiHook");
                lblRunningMode.ForeColor = CorporateColors.TextInformation;
            }
            gbRunningAndSecurityModes.ForeColor = CorporateColors.TextInformation;
            #endregion

            #region security mode
            // As with running modes, an unmatched security mode leaves the security line
            // unchanged.
            if (runtimeConfiguration.SecurityMode == DesktopConsts.AntiHookSecurityModes.Advanced)
            {
                lblSecurityMode.Text = string.Format("Security mode: Advanced");
                lblSecurityMode.ForeColor = CorporateColors.TextInformation;
            }
            else if (runtimeConfiguration.SecurityMode == DesktopConsts.AntiHookSecurityModes.HighSecurity)
            {
                lblSecurityMode.Text = string.Format("Security mode: High Security");
                lblSecurityMode.ForeColor = CorporateColors.TextInformation;
            }
            else if (runtimeConfiguration.SecurityMode == DesktopConsts.AntiHookSecurityModes.LowRiskFriendlyEnvironment)
            {
                lblSecurityMode.Text = string.Format("Security mode: Low Security");
                lblSecurityMode.ForeColor = CorporateColors.TextWarning;
            }
            #endregion

            #region detection and prevention
            gbDetectionAndPrevention.ForeColor = CorporateColors.TextInformation;

            // A row shows On only when its area bit is set and the running mode is not AllowAll.
            // For example, under AllowAll with all bits set, all seven rows show Off.
            if ((runtimeConfiguration.DetectedAreas & DetectedAreas.LaunchingApps) == DetectedAreas.LaunchingApps &&
               runtimeConfiguration.RunningMode != DesktopConsts.AntiHookRunningModes.AllowAll)
            {
                pbLaunchedApps.Image = _embbededImages[_onIcon];
                lblLaunchedAppsOnOff.Text = _onProperty;
                lblLaunchedAppsOnOff.ForeColor = CorporateColors.TextInformation;
            }
            else
            {
                pbLaunchedApps.Image = _embbededImages[_offIcon];
                lblLaunchedAppsOnOff.Text = _offProperty;
                lblLaunchedAppsOnOff.ForeColor = CorporateColors.TextError;
            }

            if ((runtimeConfiguration.DetectedAreas & DetectedAreas.TerminatingApps) == DetectedAreas.TerminatingApps &&
                runtimeConfiguration.RunningMode != DesktopConsts.AntiHookRunningModes.AllowAll)
            {
                pbTerminatedApps.Image = _embbededImages[_onIcon];
                lblTerminatedAppsOnOff.Text = _onProperty;
                lblTerminatedAppsOnOff.ForeColor = CorporateColors.TextInformation;
            }
            else
            {
                pbTerminatedApps.Image = _embbededImages[_offIcon];
                lblTerminatedAppsOnOff.Text = _offProperty;
                lblTerminatedAppsOnOff.ForeColor = CorporateColors.TextError;
            }

            if ((runtimeConfiguration.DetectedAreas & DetectedAreas.ModifyingApps) == DetectedAreas.ModifyingApps &&
                runtimeConfiguration.RunningMode != DesktopConsts.AntiHookRunningModes.AllowAll)
            {
                pbModifiedApps.Image = _embbededImages[_onIcon];
                lblModifiedAppsOnOff.Text = _onProperty;
                lblModifiedAppsOnOff.ForeColor = CorporateColors.TextInformation;
            }
            else
            {
                pbModifiedApps.Image = _embbededImages[_offIcon];
                lblModifiedAppsOnOff.Text = _offProperty;
                lblModifiedAppsOnOff.ForeColor = CorporateColors.TextError;
            }

            if ((runtimeConfiguration.DetectedAreas & DetectedAreas.Registry) == DetectedAreas.Registry &&
                runtimeConfiguration.RunningMode != DesktopConsts.AntiHookRunningModes.AllowAll)
            {
                pbRegistry.Image = _embbededImages[_onIcon];
                lblRegistryOnOff.Text = _onProperty;
                lblRegistryOnOff.ForeColor = CorporateColors.TextInformation;
            }
            else
            {
                pbRegistry.Image = _embbededImages[_offIcon];
                lblRegistryOnOff.Text = _offProperty;
                lblRegistryOnOff.ForeColor = CorporateColors.TextError;
            }

            if ((runtimeConfiguration.DetectedAreas & DetectedAreas.Rootkits) == DetectedAreas.Rootkits &&
                runtimeConfiguration.RunningMode != DesktopConsts.AntiHookRunningModes.AllowAll)
            {
                pbRootkits.Image = _embbededImages[_onIcon];
                lblRootkitsOnOff.Text = _onProperty;
                lblRootkitsOnOff.ForeColor = CorporateColors.TextInformation;
            }
            else
            {
                pbRootkits.Image = _embbededImages[_offIcon];
                lblRootkitsOnOff.Text = _offProperty;
                lblRootkitsOnOff.ForeColor = CorporateColors.TextError;
            }

            if ((runtimeConfiguration.DetectedAreas & DetectedAreas.DisablingNtServices) == DetectedAreas.DisablingNtServices &&
                runtimeConfiguration.RunningMode != DesktopConsts.AntiHookRunningModes.AllowAll)
            {
                pbDisableNtServices.Image = _embbededImages[_onIcon];
                lblDisableNtServicesOnOff.Text = _onProperty;
                lblDisableNtServicesOnOff.ForeColor = CorporateColors.TextInformation;
            }
            else
            {
                pbDisableNtServices.Image = _embbededImages[_offIcon];
                lblDisableNtServicesOnOff.Text = _offProperty;
                lblDisableNtServicesOnOff.ForeColor = CorporateColors.TextError;
            }

            if ((runtimeConfiguration.DetectedAreas & DetectedAreas.WindowsHooks) == DetectedAreas.WindowsHooks &&
                runtimeConfiguration.RunningMode != DesktopConsts.AntiHookRunningModes.AllowAll)
            {
                pbWindowsHooks.Image = _embbededImages[_onIcon];
                lblWindowsHooksOnOff.Text = _onProperty;
                lblWindowsHooksOnOff.ForeColor = CorporateColors.TextInformation;
            }
            else
            {
                pbWindowsHooks.Image = _embbededImages[_offIcon];
                lblWindowsHooksOnOff.Text = _offProperty;
                lblWindowsHooksOnOff.ForeColor = CorporateColors.TextError;
            }
            #endregion

            #region driverLoaded
            // The driver check runs after the configuration has been painted. When the driver is
            // not loaded, its error screen replaces that view.
            bool isDriverLoaded = IsDriverLoaded();

            if (!isDriverLoaded)
            {
                DisplayCriticalErrorForNotLoadedDriver();
                // Returning here skips the registration check, so the driver error takes
                // precedence over any registration message.
                return;
            } 
            #endregion

            #region product registration status
            string desc;
            // An unregistered product overwrites the configuration view even when every area is
            // detected and the running mode is Normal.
            bool isProductRegistered = GetProductRegistrationStatus(out desc);

            if (!isProductRegistered)
            {
                DisplayCriticalErrorForNotRegisteredVersion(desc);
            } 
            #endregion

        }
        #endregion

        #region Properties

        /// <summary>
        /// This is the help page name the base tab uses for the Home tab.
        /// </summary>
        public override string TabPageHelpTopic
        {
            get { return "CC Overview.html"; }
        }

        #endregion
    }
}
