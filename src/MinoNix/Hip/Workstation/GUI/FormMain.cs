using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using MinoNix.Enforce.Desktop.RegistrationClient;
using MinoNix.Hip.Globals;
using MinoNix.Hip.Workstation.Framework;
using MinoNix.Serialisation;

namespace MinoNix.Hip.Workstation.GUI
{
    /// <summary>
    /// The main window: the outlook bar with one band per AvailableBands on the left, the page
    /// that FormsHouseKeeper shows on the right, and the editor buttons, which act on that page,
    /// at the bottom.
    /// </summary>
    public partial class FormMain : Form
    {
        private DesktopDataClient _service;
        private DesktopRegistrationClient _registrationClient;
        private ConfigChangesMonitor _configChangesMonitor;

        public FormMain(DesktopDataClient service, DesktopRegistrationClient registrationClient)
        {
            InitializeComponent();

            _service = service;
            _registrationClient = registrationClient;

            Text = ProductInformation.FrontendTitle;
            btnHelp.Image = Properties.Resources.Help16;

            // One band per AvailableBands, in the enum's order, so a band's index is its value.
            AddBand("Configuration",
                new string[] { "Home", "Registration", "Runtime Configuration" },
                new UniqueFormIds[] { UniqueFormIds.Home, UniqueFormIds.Registration, UniqueFormIds.RuntimeConfiguration });
            AddBand("Rules",
                new string[] { "Launched Applications", "Terminated Applications", "Modified Applications", "Registry", "Windows Hooks" },
                new UniqueFormIds[] { UniqueFormIds.LaunchedApps, UniqueFormIds.TerminatedApps, UniqueFormIds.ModifiedApps, UniqueFormIds.Registry, UniqueFormIds.Hooks });
            AddBand("Fire Brigade",
                new string[] { "Terminate Applications", "Take a Snapshot" },
                new UniqueFormIds[] { UniqueFormIds.TerminateApplications, UniqueFormIds.TakeASnapshot });
            AddBand("Tools",
                new string[] { "Event Log" },
                new UniqueFormIds[] { UniqueFormIds.EventLog });

            outlookBar.BandSelected += new EventHandler(outlookBar_BandSelected);

            RestoreWindowBounds();
        }

        private void AddBand(string caption, string[] iconCaptions, UniqueFormIds[] formIds)
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormMain));

            IconPanel iconPanel = new IconPanel();
            outlookBar.AddBand(caption, iconPanel);

            for (int i = 0; i < formIds.Length; i++)
            {
                // The page icons are named after the page ids in FormMain.resx.
                Image image = (Image)resources.GetObject(formIds[i].ToString());
                iconPanel.AddIcon(iconCaptions[i], image, new EventHandler(panelIcon_Click), formIds[i]);
            }
        }

        #region Window bounds

        /// <summary>
        /// The window's bounds are kept in the Data folder beside the program.
        /// </summary>
        private static string GetSettingsFileName()
        {
            return AppDomain.CurrentDomain.BaseDirectory + @"Data\WorkstationFrontendSettings.bin";
        }

        private void SaveWindowBounds()
        {
            // A minimised or maximised window is saved with its normal bounds.
            Rectangle bounds = (WindowState == FormWindowState.Normal) ? Bounds : RestoreBounds;

            WorkstationFrontendSettings settings = new WorkstationFrontendSettings();
            settings.Top = bounds.Top;
            settings.Left = bounds.Left;
            settings.Width = bounds.Width;
            settings.Height = bounds.Height;
            settings.Size = bounds.Size;

            try
            {
                Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "Data");
                SerialisationUtil.SerialiseToFileUsingBinaryFormatter<WorkstationFrontendSettings>(settings, GetSettingsFileName());
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Without saved bounds, or with bounds that no screen shows, the window keeps the
        /// designer's size and opens where Windows puts it.
        /// </summary>
        private void RestoreWindowBounds()
        {
            WorkstationFrontendSettings settings = null;

            try
            {
                if (File.Exists(GetSettingsFileName()))
                {
                    settings = SerialisationUtil.DeserialiseFromFileUsingBinaryFormatter<WorkstationFrontendSettings>(GetSettingsFileName());
                }
            }
            catch (Exception)
            {
                settings = null;
            }

            if (settings == null || settings.Width <= 0 || settings.Height <= 0)
            {
                return;
            }

            Rectangle bounds = new Rectangle(settings.Left, settings.Top, settings.Width, settings.Height);

            bool visible = false;
            foreach (Screen screen in Screen.AllScreens)
            {
                if (screen.WorkingArea.IntersectsWith(bounds))
                {
                    visible = true;
                    break;
                }
            }

            if (visible)
            {
                StartPosition = FormStartPosition.Manual;
                Bounds = bounds;
            }
        }

        #endregion

        #region Form events

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            FormsHouseKeeper.Instance.FormGuiNeedsToUpdateEditorButtons +=
                new EventHandler<GuiNeedsToUpdateEditorButtonsEventArgs>(FormsHouseKeeper_FormGuiNeedsToUpdateEditorButtons);
            FormsHouseKeeper.Instance.ConfigurationChanged += new EventHandler(ConfigurationChanged);
            FormsHouseKeeper.Instance.LoadForms(panelContent, this, _service);

            // Another instance (the service or the desktop) changing the configuration signals
            // the editor's event.
            _configChangesMonitor = new ConfigChangesMonitor(ConfigModifiers.Editor);
            _configChangesMonitor.OnConfigChangedEventHandler += new EventHandler<ConfigChangedEventArgs>(ConfigurationChanged);
            _configChangesMonitor.Start();

            // Opens on the first band, whose first page is Home.
            outlookBar.SelectBand((int)AvailableBands.Configuration);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // The service sends its prompts to this process once the GUI is registered.
            try
            {
                _registrationClient.RegisterGUI(Handle);
            }
            catch (Exception)
            {
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);

            if (!e.Cancel)
            {
                SaveWindowBounds();
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Only stopped: its thread may still be waiting on the events that Close would free.
            // They go with the process, which ends when this window closes.
            if (_configChangesMonitor != null)
            {
                _configChangesMonitor.Stop();
                _configChangesMonitor = null;
            }

            try
            {
                _registrationClient.UnregisterGUI();
            }
            catch (Exception)
            {
            }

            base.OnFormClosed(e);
        }

        #endregion

        #region Navigation

        private void outlookBar_BandSelected(object sender, EventArgs e)
        {
            FormsHouseKeeper.Instance.NavigateTo((AvailableBands)outlookBar.SelectedBand);
        }

        /// <summary>
        /// An icon and its label carry the page id in their Tag; the page belongs to the band that
        /// is open, since only its icons can be clicked.
        /// </summary>
        private void panelIcon_Click(object sender, EventArgs e)
        {
            Control control = sender as Control;

            if (control != null && control.Tag is UniqueFormIds)
            {
                FormsHouseKeeper.Instance.NavigateTo((AvailableBands)outlookBar.SelectedBand, (UniqueFormIds)control.Tag);
            }
        }

        #endregion

        #region Configuration changes

        /// <summary>
        /// Raised by the runtime configuration page and by the monitor's thread; the page shown
        /// reloads when it says it must.
        /// </summary>
        private void ConfigurationChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                try
                {
                    BeginInvoke(new EventHandler(ConfigurationChanged), sender, e);
                }
                catch (InvalidOperationException)
                {
                    // The window is closing and has no handle any more.
                }
                return;
            }

            FormBaseTabPage page = FormsHouseKeeper.Instance.SelectedTabPage;
            if (page != null && page.MustReloadConfiguration)
            {
                page.BeforeDisplaying();
            }
        }

        #endregion

        #region Editor buttons

        /// <summary>
        /// The sender is the shown page's grid, or null for a page without one.
        /// </summary>
        private void FormsHouseKeeper_FormGuiNeedsToUpdateEditorButtons(object sender, GuiNeedsToUpdateEditorButtonsEventArgs e)
        {
            DataGridView grid = sender as DataGridView;
            FormBaseTabPage page = FormsHouseKeeper.Instance.SelectedTabPage;

            btnAdd.Enabled = grid != null;
            btnModify.Enabled = grid != null && grid.Rows.Count > 0;
            btnDelete.Enabled = grid != null && grid.Rows.Count > 0;
            btnApply.Enabled = page != null && page.HasApply;
            btnHelp.Enabled = page != null;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (FormsHouseKeeper.Instance.SelectedTabPage != null)
            {
                FormsHouseKeeper.Instance.SelectedTabPage.AddNew();
            }
        }

        private void btnModify_Click(object sender, EventArgs e)
        {
            if (FormsHouseKeeper.Instance.SelectedTabPage != null)
            {
                FormsHouseKeeper.Instance.SelectedTabPage.ModifyExisting();
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (FormsHouseKeeper.Instance.SelectedTabPage != null)
            {
                FormsHouseKeeper.Instance.SelectedTabPage.DeleteExisting();
            }
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            if (FormsHouseKeeper.Instance.SelectedTabPage != null)
            {
                FormsHouseKeeper.Instance.SelectedTabPage.ApplyChanges();
            }
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            if (FormsHouseKeeper.Instance.SelectedTabPage != null)
            {
                FormsHouseKeeper.Instance.SelectedTabPage.ShowHelp();
            }
        }

        #endregion
    }
}
