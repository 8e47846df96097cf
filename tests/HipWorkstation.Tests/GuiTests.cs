/*
 * Drives the workstation's main window in this process the way a user would, and checks what its
 * pages show against the service objects the tests start. GuiFixture opens one window on its own
 * STA thread and keeps it for every class in the "GUI" collection, so the shown pages, selected
 * bands and service settings carry over from one test to the next. Tests reach the window only
 * through GuiFixture.Run, which marshals onto the window's thread, and DialogAnswer answers modal
 * dialogs from inside their nested message loop. WithDriver decides, for the length of one action,
 * whether the driver counts as loaded; most tests first set the service's runtime configuration,
 * then navigate with Open and read labels and buttons by name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using MinoNix.Enforce.Desktop.RegistrationClient;
using MinoNix.Hip.Workstation.Framework;
using MinoNix.Hip.Workstation.GUI;
using MinoNix.Serialisation;
using Xunit;

namespace HipWorkstation.Tests
{
    /// <summary>
    /// The main window as the program opens it, on its own thread with its own message loop,
    /// talking to the service's objects started in this process (ServiceFixture). Needs a display
    /// (xvfb-run).
    /// </summary>
    public sealed class GuiFixture : IDisposable
    {
        /// <summary>
        /// The thread that owns the window and every control on it; it runs the message loop until
        /// the window closes, and Dispose waits for it.
        /// </summary>
        readonly Thread _thread;
        /// <summary>
        /// Set on the window's thread before the Shown handler runs; the test thread reads it only
        /// after the constructor's wait, and touches its controls only through Run.
        /// </summary>
        public FormMain Main;
        public DesktopDataClient Client;
        public DesktopRegistrationClient RegistrationClient;

        /// <summary>
        /// The page shown when the window had opened, and the page each band opened on when first
        /// selected, in AvailableBands order (recorded before any test navigates).
        /// </summary>
        public string TitleWhenShown;
        /// <summary>
        /// Filled in the Shown handler with one entry per band, so index n holds the first page of
        /// band n.
        /// </summary>
        public List<string> FirstTitles = new List<string>();

        public GuiFixture()
        {
            DesktopDataObject service = ServiceFixture.Data;
            // A fresh install, as the GUI meets it after setup (other tests move the install date).
            ServiceHouseKeeper.Instance.RuntimeConfiguration.InstallDate = DateTime.Now;

            // Forms other tests left behind are finalised now, not while this window lays out:
            // Mono's handle table is not safe against the finaliser thread.
            GC.Collect();
            // Waits until the finalisers queued by the collection above have run, so none of them
            // is still running while the new window is made.
            GC.WaitForPendingFinalizers();

            // Set only at the end of the Shown handler, so the constructor returns with the titles
            // recorded and band 0 selected again.
            ManualResetEvent shown = new ManualResetEvent(false);
            // The window is made inside this thread rather than on the test thread, so its handles
            // belong to the thread whose message loop serves them.
            _thread = new Thread(() =>
            {
                Client = ServiceFixture.Client;
                RegistrationClient = new DesktopRegistrationClient();
                Main = new FormMain(Client, RegistrationClient);
                Main.Shown += delegate
                {
                    // Shown is raised once, the first time the window is displayed, so these
                    // titles are recorded before any test has navigated.
                    TitleWhenShown = GuiTests.Title(FormsHouseKeeper.Instance.SelectedTabPage);
                    OutlookBar bar = GuiTests.Find<OutlookBar>(Main, "outlookBar");
                    // Selecting each band in turn shows the page that band opens on when first
                    // chosen; with four bands, FirstTitles gets four titles.
                    for (int band = 0; band < bar.Controls.Count; band++)
                    {
                        bar.SelectBand(band);
                        FirstTitles.Add(GuiTests.Title(FormsHouseKeeper.Instance.SelectedTabPage));
                    }
                    // Band 0 is selected again so the first test starts where the window opened.
                    bar.SelectBand(0);
                    shown.Set();
                };
                // Blocks this thread in the window's message loop until Main closes.
                Application.Run(Main);
            });
            // Windows Forms expects its UI thread to be a single-threaded apartment, and the state
            // must be set before Start.
            _thread.SetApartmentState(ApartmentState.STA);
            // A background thread does not keep the test process alive if the loop never ends, for
            // instance when Dispose's join times out.
            _thread.IsBackground = true;
            _thread.Start();
            // If the window has not been shown within 60 seconds the fixture fails, and with it
            // every test in the collection.
            Assert.True(shown.WaitOne(TimeSpan.FromSeconds(60)), "the main window did not open");
        }

        /// <summary>
        /// Runs action on the window's thread, as a user's click would; a failure is thrown here,
        /// and the window's message loop goes on for the next test.
        /// </summary>
        public void Run(Action action)
        {
            // Written on the window's thread and read here; Invoke returns only once the delegate
            // has run, so the read sees the write.
            Exception error = null;
            Main.Invoke((Action)(() =>
            {
                // The exception is caught on the window's thread so it never leaves through the
                // message loop, which then stays up for the next test.
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    error = e;
                }
            }));
            if (error != null)
            {
                // Rethrows on the test thread with the original stack trace kept, so a failed
                // Assert inside action fails the calling test at its own line.
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        public void Dispose()
        {
            // Closing the main form ends Application.Run on the window's thread, and Close has to
            // run there, hence Run.
            Run(() => Main.Close());
            // Waits at most 30 seconds; as a background thread it cannot keep the process alive if
            // the window does not close.
            _thread.Join(TimeSpan.FromSeconds(30));
        }
    }

    /// <summary>
    /// xUnit makes one GuiFixture for every class marked [Collection("GUI")] and runs those classes
    /// one after another, never side by side, so they share one window without racing.
    /// </summary>
    [CollectionDefinition("GUI")]
    public class GuiCollection : ICollectionFixture<GuiFixture>
    {
    }

    /// <summary>
    /// Answers the next modal dialog from inside its own message loop, as a user would; a dialog
    /// the answer leaves unanswered is cancelled. The forms open when it is made are passed over:
    /// the dialog being answered already, and the message boxes Mono keeps in OpenForms once
    /// answered.
    /// </summary>
    sealed class DialogAnswer : IDisposable
    {
        /// <summary>
        /// A Windows Forms timer ticks through the message loop of the thread that made it; made
        /// inside Run, it ticks on the window's thread, also while ShowDialog runs its nested loop
        /// there.
        /// </summary>
        readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer();
        /// <summary>
        /// An exception thrown from the tick is kept here instead of escaping into the dialog's
        /// loop; Verify rethrows it on the caller's side.
        /// </summary>
        Exception _failure;

        public DialogAnswer(Action<Form> answer)
        {
            // Snapshot of the forms open now; only a form opened later counts as the dialog to
            // answer.
            List<Form> before = new List<Form>();
            foreach (Form form in Application.OpenForms)
            {
                before.Add(form);
            }
            // Checks every 50 ms for a new dialog.
            _timer.Interval = 50;
            _timer.Tick += delegate
            {
                Form dialog = null;
                foreach (Form form in Application.OpenForms)
                {
                    // A form counts only if it is shown modally, visible and new since the
                    // snapshot; if several match, the last one listed is taken.
                    if (form.Modal && form.Visible && !before.Contains(form))
                    {
                        dialog = form;
                    }
                }
                if (dialog == null)
                {
                    // No dialog yet, so the timer keeps ticking.
                    return;
                }
                // Stopped before answering, so a tick during the answer, for instance inside a
                // message box the answer opens, cannot answer a second time.
                _timer.Stop();
                // Set before the answer runs, so a dialog whose answer threw still counts as shown
                // and Verify reports the exception rather than "no dialog was shown".
                Answered = true;
                try
                {
                    answer(dialog);
                }
                catch (Exception e)
                {
                    _failure = e;
                }
                // Setting DialogResult on a modal form closes it, so ShowDialog returns and the
                // blocked click goes on even when the answer left the dialog open.
                if (dialog.DialogResult == DialogResult.None)
                {
                    dialog.DialogResult = DialogResult.Cancel;
                }
            };
            _timer.Start();
        }

        public bool Answered { get; private set; }

        /// <summary>
        /// Fails when no dialog came, or with what the answer threw.
        /// </summary>
        public void Verify()
        {
            // Called after the call that showed the dialog has returned; an exception from the
            // answer is reported before the missing-dialog check.
            if (_failure != null)
            {
                ExceptionDispatchInfo.Capture(_failure).Throw();
            }
            Assert.True(Answered, "no dialog was shown");
        }

        public void Dispose()
        {
            // Stops the timer, so an unanswered DialogAnswer cannot pick up a later test's dialog.
            _timer.Dispose();
        }
    }

    [Collection("GUI")]
    public class GuiTests
    {
        /// <summary>
        /// The shared window: what one test leaves shown is where the next one starts.
        /// </summary>
        readonly GuiFixture _gui;

        public GuiTests(GuiFixture gui)
        {
            _gui = gui;
        }

        /// <summary>
        /// Header title of each page by its form id, listed in the order the icons appear band by
        /// band; EveryIconOpensItsOwnPage compares the keys with that order, so a new page goes in
        /// at its icon's place.
        /// </summary>
        static readonly Dictionary<UniqueFormIds, string> PageTitles = new Dictionary<UniqueFormIds, string>
        {
            { UniqueFormIds.Home, "Home" },
            { UniqueFormIds.Registration, "Registration" },
            { UniqueFormIds.RuntimeConfiguration, "Runtime Configuration" },
            { UniqueFormIds.LaunchedApps, "Launched Processes" },
            { UniqueFormIds.TerminatedApps, "Terminated Processes" },
            { UniqueFormIds.ModifiedApps, "Modified Processes" },
            { UniqueFormIds.Registry, "Editor for registry modifications and driver installers" },
            { UniqueFormIds.Hooks, "Editor for system wide Windows hooks" },
            { UniqueFormIds.TerminateApplications, "Terminate Applications" },
            { UniqueFormIds.TakeASnapshot, "Process Snapshot Viewer" },
            { UniqueFormIds.EventLog, "Event Log" },
        };

        #region Main window and navigation

        [Fact]
        public void WindowOpensOnHomeAndEachBandOnItsFirstPage()
        {
            // Both values were recorded by the fixture before any test ran, so they hold whatever
            // order the tests run in.
            Assert.Equal("Home", _gui.TitleWhenShown);
            Assert.Equal(new[] { "Home", "Launched Processes", "Terminate Applications", "Event Log" }, _gui.FirstTitles);
        }

        [Fact]
        public void EveryIconOpensItsOwnPage()
        {
            List<UniqueFormIds> opened = new List<UniqueFormIds>();
            HashSet<FormBaseTabPage> pages = new HashSet<FormBaseTabPage>();
            _gui.Run(() =>
            {
                OutlookBar bar = Bar();
                for (int band = 0; band < bar.Controls.Count; band++)
                {
                    bar.SelectBand(band);
                    // Each band's second child holds its icons; controls in it that are not
                    // PanelIcon are skipped.
                    foreach (Control icon in bar.Controls[band].Controls[1].Controls)
                    {
                        if (icon is PanelIcon)
                        {
                            Click(icon);
                            FormBaseTabPage page = FormsHouseKeeper.Instance.SelectedTabPage;
                            // Each icon's Tag is the UniqueFormIds of the page it opens, which
                            // also keys the expected title.
                            Assert.Equal(PageTitles[(UniqueFormIds)icon.Tag], Title(page));
                            Assert.True(page.Visible);
                            opened.Add((UniqueFormIds)icon.Tag);
                            pages.Add(page);
                        }
                    }
                }
            });
            // Every form id is met exactly once and in the listed order, so no icon is missing,
            // doubled or moved.
            Assert.Equal(PageTitles.Keys, opened);
            // Eleven distinct page objects: no two icons show the same page.
            Assert.Equal(11, pages.Count);
        }

        [Fact]
        public void BandReopensOnThePageLastVisited()
        {
            _gui.Run(() =>
            {
                OutlookBar bar = Bar();
                // Opening Registry moves the Rules band off the page it first opens on.
                bar.SelectBand((int)AvailableBands.Rules);
                Click(Icon(UniqueFormIds.Registry));
                // Another band shows its own page meanwhile.
                bar.SelectBand((int)AvailableBands.Tools);
                Assert.Equal("Event Log", Title(FormsHouseKeeper.Instance.SelectedTabPage));
                bar.SelectBand((int)AvailableBands.Rules);
                // Coming back, Rules shows Registry, the page last visited there, rather than its
                // first page.
                Assert.Equal(PageTitles[UniqueFormIds.Registry], Title(FormsHouseKeeper.Instance.SelectedTabPage));
            });
        }

        [Fact]
        public void EditorButtonsFollowTheShownPage()
        {
            _gui.Run(() =>
            {
                // On Home neither Add nor Apply is enabled.
                Open(AvailableBands.Configuration, UniqueFormIds.Home);
                Assert.False(Find<Button>(_gui.Main, "btnAdd").Enabled);
                Assert.False(Find<Button>(_gui.Main, "btnApply").Enabled);
                // Runtime Configuration can be applied; Registry then enables Add but not Apply.
                Open(AvailableBands.Configuration, UniqueFormIds.RuntimeConfiguration);
                Assert.True(Find<Button>(_gui.Main, "btnApply").Enabled);
                Open(AvailableBands.Rules, UniqueFormIds.Registry);
                Assert.True(Find<Button>(_gui.Main, "btnAdd").Enabled);
                Assert.False(Find<Button>(_gui.Main, "btnApply").Enabled);
            });
        }

        [Fact]
        public void OpenWindowIsRegisteredWithTheService()
        {
            // The service keeps registered windows by process id, so this process's id, as uint,
            // identifies the fixture's window.
            uint pid = (uint)System.Diagnostics.Process.GetCurrentProcess().Id;
            Assert.Contains(ServiceHouseKeeper.Instance.RegisteredGuis, gui => gui.GuiProcessId == pid);
        }

        [Fact]
        public void WindowComesBackWhereItWasLeft()
        {
            // Bounds the second window is left at, different from where a window opens.
            Rectangle left = new Rectangle(70, 45, 830, 590);
            _gui.Run(() =>
            {
                // A second window, closed where it was left; the pages stay with the first, which
                // registers again, as closing unregistered this process.
                FormMain closed = new FormMain(_gui.Client, _gui.RegistrationClient);
                // Reading Handle creates the window, so the Close below closes a created window
                // rather than one never made.
                closed.Handle.ToString();
                closed.Bounds = left;
                closed.Close();
                // Closing the second window unregistered this process, so the shared window
                // registers its handle again for the tests that follow.
                _gui.RegistrationClient.RegisterGUI(_gui.Main.Handle);
                // The next window is built but never shown; by the end of its constructor it
                // already sits where the closed one was left.
                using (FormMain next = new FormMain(_gui.Client, _gui.RegistrationClient))
                {
                    Assert.Equal(FormStartPosition.Manual, next.StartPosition);
                    Assert.Equal(left, next.Bounds);
                }
            });
        }

        #endregion

        #region Home

        [Fact]
        public void HomeShowsTheModesAndAreasTheServiceReports()
        {
            // The configuration is read back from the service, changed and sent back, so the
            // fields not set here keep the service's values.
            DesktopRuntimeConfiguration config = ServiceConfiguration();
            config.RunningMode = DesktopConsts.AntiHookRunningModes.Normal;
            config.SecurityMode = DesktopConsts.AntiHookSecurityModes.HighSecurity;
            SetServiceConfiguration(config);
            // The beta check switches detection off in what the service loads; the test's own call
            // switches it on.
            ServiceHouseKeeper.Instance.RuntimeConfiguration.DetectedAreas = DetectedAreas.All & ~DetectedAreas.Registry;

            // With the driver counted as loaded and one area switched off, Home reports only
            // partial protection.
            WithDriver(true, () => _gui.Run(() =>
            {
                // Registration is opened first so that opening Home is a change of page and Home
                // is filled afresh.
                Open(AvailableBands.Configuration, UniqueFormIds.Registration);
                FormBaseTabPage home = Open(AvailableBands.Configuration, UniqueFormIds.Home);
                Assert.Equal("Your computer is not fully protected.", Find<Label>(home, "lblMainTitle").Text);
                Assert.Contains("normal mode", Find<Label>(home, "lblRunningMode").Text);
                Assert.Equal("Security mode: High Security", Find<Label>(home, "lblSecurityMode").Text);
                // Registry was left out of the detected areas, so only its switch reads Off.
                Assert.Equal("Off", Find<Label>(home, "lblRegistryOnOff").Text);
                Assert.Equal("On", Find<Label>(home, "lblLaunchedAppsOnOff").Text);
                Assert.Equal("On", Find<Label>(home, "lblWindowsHooksOnOff").Text);
            }));

            // The same settings without the driver: Home reports no protection at all, with
            // launched-process detection Off.
            WithDriver(false, () => _gui.Run(() =>
            {
                // Home is still the page shown from the block above; BeforeDisplaying refills it
                // without navigating, now that the driver counts as not loaded.
                FormBaseTabPage home = FormsHouseKeeper.Instance.SelectedTabPage;
                home.BeforeDisplaying();
                Assert.Equal("Your computer is not protected!", Find<Label>(home, "lblMainTitle").Text);
                Assert.Contains("driver hasn't been loaded", Find<Label>(home, "lblRunningMode").Text);
                Assert.Equal("Off", Find<Label>(home, "lblLaunchedAppsOnOff").Text);
            }));
        }

        #endregion

        #region Runtime Configuration

        [Fact]
        public void ChangeAppliedOnRuntimeConfigurationIsStoredAndShownOnHome()
        {
            // Starts from a default configuration so settings left by earlier tests do not leak
            // in.
            SetServiceConfiguration(new DesktopRuntimeConfiguration());

            WithDriver(true, () => _gui.Run(() =>
            {
                FormBaseTabPage page = Open(AvailableBands.Configuration, UniqueFormIds.RuntimeConfiguration);
                // Ticks registry detection and picks High Security; Apply then sends the page's
                // configuration to the service.
                Find<CheckBox>(page, "chbModifyingRegistry").Checked = true;
                Find<RadioButton>(page, "rbHighSecurityMode").Checked = true;
                Find<Button>(_gui.Main, "btnApply").PerformClick();

                // Past the beta's expiry what the service loads back detects nothing.
                DesktopRuntimeConfiguration stored = ServiceConfiguration();
                // Though the registry box was ticked, the stored areas are None, while the chosen
                // security mode is kept.
                Assert.Equal(DetectedAreas.None, stored.DetectedAreas);
                Assert.Equal(DesktopConsts.AntiHookSecurityModes.HighSecurity, stored.SecurityMode);

                // Home then reports no protection and registry detection Off, matching what was
                // stored.
                FormBaseTabPage home = Open(AvailableBands.Configuration, UniqueFormIds.Home);
                Assert.Equal("Your computer is NOT protected!", Find<Label>(home, "lblMainTitle").Text);
                Assert.Equal("Off", Find<Label>(home, "lblRegistryOnOff").Text);
                Assert.Equal("Security mode: High Security", Find<Label>(home, "lblSecurityMode").Text);
            }));
        }

        [Fact]
        public void ShownPageReloadsWhenTheServiceConfigurationChanges()
        {
            // A default configuration in the service, with every area switched on in the
            // in-process housekeeper, so the page opens with the registry box ticked.
            SetServiceConfiguration(new DesktopRuntimeConfiguration());
            ServiceHouseKeeper.Instance.RuntimeConfiguration.DetectedAreas = DetectedAreas.All;
            CheckBox registry = null;
            _gui.Run(() =>
            {
                FormBaseTabPage page = Open(AvailableBands.Configuration, UniqueFormIds.RuntimeConfiguration);
                // Kept so the loop below can read it, always through Run on the window's thread.
                registry = Find<CheckBox>(page, "chbModifyingRegistry");
                Assert.True(registry.Checked);
            });

            // The configuration as the service returns it; sending it back signals the change.
            DesktopRuntimeConfiguration config = ServiceConfiguration();

            // The change event is named machine-wide; a GUI running beside the tests may take a
            // signal first, so the change is signalled again now and then.
            bool reloaded = false;
            // At most 100 rounds of 50 ms, about 5 seconds; the change is sent again on rounds 0,
            // 10, 20 and so on up to 90, ten times in all.
            for (int i = 0; i < 100 && !reloaded; i++)
            {
                if (i % 10 == 0)
                {
                    SetServiceConfiguration(config);
                }
                Thread.Sleep(50);
                // The box is unticked once the page has reloaded what the service holds.
                _gui.Run(() => reloaded = !registry.Checked);
            }
            Assert.True(reloaded);
        }

        [Fact]
        public void ConfigurationTheServiceDidNotGiveIsNotApplied()
        {
            // Only the security mode differs from the default, so the test can tell whether Apply
            // sent the page's own defaults back.
            DesktopRuntimeConfiguration config = new DesktopRuntimeConfiguration();
            config.SecurityMode = DesktopConsts.AntiHookSecurityModes.HighSecurity;
            SetServiceConfiguration(config);

            _gui.Run(() =>
            {
                // The page is opened once and then left, so the next opening runs its load again.
                FormBaseTabPage page = Open(AvailableBands.Configuration, UniqueFormIds.RuntimeConfiguration);
                Open(AvailableBands.Configuration, UniqueFormIds.Home);

                // The page's call fails, as it does while the service is not running; the service
                // is back by the time Apply is clicked.
                FieldInfo service = typeof(FormBaseTabPage).GetField("_service", BindingFlags.NonPublic | BindingFlags.Instance);
                // Nulling the page's private _service makes its next load fail as if the service
                // were not running.
                service.SetValue(page, null);
                try
                {
                    Open(AvailableBands.Configuration, UniqueFormIds.RuntimeConfiguration);
                }
                finally
                {
                    // Restored in finally, so a failure here does not leave the shared page
                    // without its client.
                    service.SetValue(page, _gui.Client);
                }
                Find<Button>(_gui.Main, "btnApply").PerformClick();
                // The service keeps High Security: Apply did not send a configuration the page had
                // failed to load.
                Assert.Equal(DesktopConsts.AntiHookSecurityModes.HighSecurity, ServiceConfiguration().SecurityMode);
                // After the failed load the launching-apps box stays disabled.
                Assert.False(Find<CheckBox>(page, "chbLaunchingApps").Enabled);

                // Ends on Home, leaving Runtime Configuration hidden.
                Open(AvailableBands.Configuration, UniqueFormIds.Home);
            });
        }

        [Fact]
        public void ConfigurationIsLockedAndUnlockedWithAPassword()
        {
            SetServiceConfiguration(new DesktopRuntimeConfiguration());

            _gui.Run(() =>
            {
                FormBaseTabPage page = Open(AvailableBands.Configuration, UniqueFormIds.RuntimeConfiguration);
                Button lockUnlock = Find<Button>(page, "btnLockUnlock");

                // The answer is armed before the click, since PerformClick blocks in ShowDialog
                // until the dialog closes; the timer answers from inside that loop.
                using (DialogAnswer answer = new DialogAnswer(dialog =>
                    {
                        // Locking asks for the password twice.
                        Find<TextBox>(dialog, "tbPassword").Text = "s3cret";
                        Find<TextBox>(dialog, "tbConfirmPassword").Text = "s3cret";
                        Find<Button>(dialog, "btnOK").PerformClick();
                    }))
                {
                    lockUnlock.PerformClick();
                    // Runs once the click has returned, on the same thread.
                    answer.Verify();
                }
                // Each ServiceConfiguration call reads a new copy from the service, so these see
                // what the dialog's OK stored.
                Assert.True(ServiceConfiguration().Locked);
                Assert.Equal("s3cret", ServiceConfiguration().LockingPassword);
                // A locked configuration disables the page's controls and turns the button into
                // Unlock.
                Assert.False(Find<CheckBox>(page, "chbLaunchingApps").Enabled);
                Assert.Equal("Unlock Configuration", lockUnlock.Text);

                // Unlocking asks for the password once.
                using (DialogAnswer answer = new DialogAnswer(dialog =>
                    {
                        Find<TextBox>(dialog, "tbPassword").Text = "s3cret";
                        Find<Button>(dialog, "btnOK").PerformClick();
                    }))
                {
                    lockUnlock.PerformClick();
                    answer.Verify();
                }
                Assert.False(ServiceConfiguration().Locked);
                Assert.True(Find<CheckBox>(page, "chbLaunchingApps").Enabled);
                Assert.Equal("Lock Configuration", lockUnlock.Text);
            });
        }

        #endregion

        #region Registration

        [Fact]
        public void RegistrationPageShowsTheLicenceAndARefusedRegistration()
        {
            // Status and days left are read straight from the service, so the page is checked
            // against the same values.
            int status, daysLeft;
            ServiceFixture.Data.CheckVersion(out status, out daysLeft);

            _gui.Run(() =>
            {
                FormBaseTabPage page = Open(AvailableBands.Configuration, UniqueFormIds.Registration);
                // The status number is the LicensingType the page shows by name.
                Assert.Equal(LicensingTypeConverter.ToString((LicensingType)status), Find<Label>(page, "lblLicensingTypeValue").Text);
                Assert.Equal(daysLeft.ToString(), Find<Label>(page, "lblDaysLeftValue").Text);

                Find<TextBox>(page, "tbName").Text = "Alice";
                Find<TextBox>(page, "tbEmail").Text = "alice@example.com";
                Find<TextBox>(page, "tbRegistrationKey").Text = "00112233445566778899AABBCCDDEEFF";
                // Registration with these details is refused, and the answer label says so.
                Find<Button>(page, "btnRegister").PerformClick();
                Assert.StartsWith("The product could not be registered", Find<Label>(page, "lblAnswer").Text);
            });
        }

        #endregion

        #region Helpers

        OutlookBar Bar()
        {
            // Found by name among all of the window's descendants.
            return Find<OutlookBar>(_gui.Main, "outlookBar");
        }

        Control Icon(UniqueFormIds formId)
        {
            // Searches every band, not only the selected one; Equals on the boxed enum matches
            // only a Tag holding this same UniqueFormIds value.
            foreach (Control band in Bar().Controls)
            {
                foreach (Control icon in band.Controls[1].Controls)
                {
                    if (icon is PanelIcon && formId.Equals(icon.Tag))
                    {
                        return icon;
                    }
                }
            }
            // No icon opens that page.
            throw new InvalidOperationException("no icon for " + formId);
        }

        /// <summary>
        /// Opens the page as the user does: its band, then its icon.
        /// </summary>
        FormBaseTabPage Open(AvailableBands band, UniqueFormIds formId)
        {
            // The band is selected first, as a user would, before its icon is clicked.
            Bar().SelectBand((int)band);
            Click(Icon(formId));
            // Fails here when the click opened some other page.
            Assert.Equal(PageTitles[formId], Title(FormsHouseKeeper.Instance.SelectedTabPage));
            return FormsHouseKeeper.Instance.SelectedTabPage;
        }

        static void Click(Control control)
        {
            // Control has no public way to raise Click, so its protected OnClick is called by
            // reflection, raising Click as a mouse click would.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
        }

        internal static string Title(FormBaseTabPage page)
        {
            // A page's title is the first item of its header tool strip.
            return Find<ToolStrip>(page, "toolStripHeader").Items[0].Text;
        }

        internal static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all descendants by Name and takes the first match; no match throws
            // IndexOutOfRangeException, and a control of another type InvalidCastException.
            return (T)parent.Controls.Find(name, true)[0];
        }

        static DesktopRuntimeConfiguration ServiceConfiguration()
        {
            byte[] bytes;
            // Fails the test when the service reports failure; otherwise bytes holds the
            // configuration serialised with BinaryFormatter.
            Assert.True(ServiceFixture.Data.GetRuntimeConfiguration(out bytes));
            // Deserialising gives a new object each time, so changing it alters nothing in the
            // service until SetServiceConfiguration.
            return SerialisationUtil.DeserialiseFromByteArrayUsingBinaryFormatter<DesktopRuntimeConfiguration>(bytes);
        }

        static void SetServiceConfiguration(DesktopRuntimeConfiguration config)
        {
            // Serialised the same way and sent to the service; a refused set fails the test.
            Assert.True(ServiceFixture.Data.SetRuntimeConfiguration(SerialisationUtil.SerialiseToByteArrayUsingBinaryFormatter(config)));
        }

        /// <summary>
        /// The driver stand-in is loaded while the process named in its spool folder's "loaded"
        /// file runs: here this one, or none.
        /// </summary>
        static void WithDriver(bool loaded, Action action)
        {
            // A new folder per call, named by a new Guid, so calls never share a spool.
            string spool = Path.Combine(Path.GetTempPath(), "hipdriver-" + Guid.NewGuid());
            Directory.CreateDirectory(spool);
            if (loaded)
            {
                // The file holds this process's id; without it the folder stays empty and the
                // driver counts as not loaded.
                File.WriteAllText(Path.Combine(spool, "loaded"), System.Diagnostics.Process.GetCurrentProcess().Id.ToString());
            }
            // Points the process at this folder for the length of action.
            Environment.SetEnvironmentVariable("HIP_DRIVER_SPOOL", spool);
            try
            {
                action();
            }
            finally
            {
                // Cleared, and the folder deleted, even when action fails, so later tests see no
                // driver.
                Environment.SetEnvironmentVariable("HIP_DRIVER_SPOOL", null);
                Directory.Delete(spool, true);
            }
        }

        #endregion
    }
}
