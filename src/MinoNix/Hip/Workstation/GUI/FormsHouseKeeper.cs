/*
 * Creates, caches and switches between the tab-page forms of the workstation GUI, grouped into
 * bands. LoadForms must run first: it builds each page, hands each the same editor-button handler
 * and stores it in a cache keyed by form id. Either NavigateTo overload then finds a page (by the
 * band's last-visited id or by an explicit id), shows it, hides the previous page, records it as
 * the band's last visited and asks the host to refresh its editor buttons. Configuration-change
 * notifications from the runtime configuration page are passed on through the keeper's own event.
 */
using System;

using System.Windows.Forms;

using System.Collections.Generic;

namespace MinoNix.Hip.Workstation.GUI
{
    /// <summary>
    /// GetFirstFormIdForBand switches on these values to choose the page a band opens with before
    /// it has been visited.
    /// </summary>
    public enum AvailableBands
    {
        /// <summary>
        /// Configuration Forms, i.e. Home, Registration and RuntimeConfiguration
        /// </summary>
        Configuration = 0,

        /// <summary>
        /// Rule Forms, i.e. LaunchedApps, TerminatedApps, ModifiedApps, Registry and Hooks
        /// </summary>      
        Rules,

        /// <summary>
        /// FireBrigade Forms, i.e. TakeASnapshot and TerminateApplications
        /// </summary>
        FireBrigade,

        /// <summary>
        /// Tools Forms, i.e EventLog
        /// </summary>
        Tools
    }

    public enum RuleGroups
    {
        /// <summary>
        /// Group 0: Launched Applications
        /// </summary>
        LaunchedApps = 0,

        /// <summary>
        /// Group 1: Terminated Applications
        /// </summary>
        TerminatedApps,

        /// <summary>
        /// Group 2: Modified Applications
        /// </summary>
        ModifiedApps,

        /// <summary>
        /// Group 3: Protect Registry
        /// </summary>
        Registry,

        /// <summary>
        /// Group 4: Windows Hooks
        /// </summary>
        Hooks
    }

    public class FormsHouseKeeper
    {
        /// <summary>
        /// Created once when the type is initialised; the private constructor means every caller
        /// shares this one cache, selection and last-visited map.
        /// </summary>
        public static readonly FormsHouseKeeper Instance = new FormsHouseKeeper();

        /// <summary>
        /// Page currently on screen; stays null until a NavigateTo call finds a page.
        /// </summary>
        private FormBaseTabPage _selectedTabPage = null;

        /// <summary>
        /// Filled only by LoadForms, so before that every lookup returns null and NavigateTo
        /// reports false; LoadForms uses Add, so a second call throws on the first duplicate id.
        /// </summary>
        private Dictionary<UniqueFormIds, FormBaseTabPage> _cache = null;

        /// <summary>
        /// Holds only bands that have been navigated to; absent bands fall back to
        /// GetFirstFormIdForBand.
        /// </summary>
        private Dictionary<AvailableBands, UniqueFormIds> _lastVisited = null;

        #region Events

        /// <summary>
        /// Raised with the selected page's current grid as sender and its current context menu
        /// strip in the arguments.
        /// </summary>
        public event EventHandler<GuiNeedsToUpdateEditorButtonsEventArgs> FormGuiNeedsToUpdateEditorButtons;

        /// <summary>
        /// Raised with the runtime configuration page's own sender and arguments.
        /// </summary>
        public event EventHandler ConfigurationChanged;

        #endregion   
    
        #region C'tor

        private FormsHouseKeeper()
        {
            Initialise();
        }

        private void Initialise()
        {
            _cache = new Dictionary<UniqueFormIds, FormBaseTabPage>();
            _lastVisited = new Dictionary<AvailableBands, UniqueFormIds>();
        }

        #endregion

        #region Properties

        public FormBaseTabPage SelectedTabPage
        {
            get
            {
                return _selectedTabPage;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Example: Rules returns LaunchedApps and Tools returns EventLog; a value outside the four
        /// named bands also returns LaunchedApps.
        /// </summary>
        private UniqueFormIds GetFirstFormIdForBand(AvailableBands band)
        {
            switch (band)
            {
                case (AvailableBands.Configuration):
                    return UniqueFormIds.Home;
                case (AvailableBands.Rules):
                    return UniqueFormIds.LaunchedApps;
                case (AvailableBands.FireBrigade):
                    return UniqueFormIds.TerminateApplications;
                case (AvailableBands.Tools):
                    return UniqueFormIds.EventLog;
                default:
                    return UniqueFormIds.LaunchedApps;
            }
        }

        /// <summary>
        /// Returns the stored id if the band has one, else the band's first page.
        /// </summary>
        private UniqueFormIds GetLastVisitedForBand(AvailableBands band)
        {
            if (_lastVisited.ContainsKey(band))
            {
                return _lastVisited[band];
            }
            else
            {
                return GetFirstFormIdForBand(band);
            }
        }

        /// <summary>
        /// Inserts the band on its first visit and overwrites it afterwards.
        /// </summary>
        private void UpdateLastVisitedForBand(AvailableBands band, UniqueFormIds formId)
        {
            if (!_lastVisited.ContainsKey(band))
            {
                _lastVisited.Add(band, formId);
            }
            else
            {
                _lastVisited[band] = formId;
            }
        }
        
        private FormBaseTabPage GetFormByBand(AvailableBands band)
        {
            UniqueFormIds formId = GetLastVisitedForBand(band);
            return GetFormByFormId(formId);
        }

        /// <summary>
        /// Yields null for an id with no cached page rather than throwing, which callers turn into
        /// a false result.
        /// </summary>
        private FormBaseTabPage GetFormByFormId(UniqueFormIds formId)
        {
            FormBaseTabPage result = null;

            if (_cache.ContainsKey(formId))
            {
                result = _cache[formId];
            }

            return result;
        }

        /// <summary>
        /// Reverse lookup by reference equality over the cache. When nothing matches, formId is
        /// left as Registration, so only the return value tells whether a match was found.
        /// </summary>
        private bool GetUniqueFormIdByForm(FormBaseTabPage form, out UniqueFormIds formId)
        {
            bool wasFound = false;
            formId = UniqueFormIds.Registration;

            foreach (KeyValuePair<UniqueFormIds, FormBaseTabPage> pair in _cache)
            {
                if (pair.Value == form)
                {
                    formId = pair.Key;
                    wasFound = true;
                    break;
                }
            }

            return wasFound;
        }

        #endregion

        #region Events handlers

        /// <summary>
        /// Every page gets this handler in Initialise. It ignores the incoming arguments and
        /// rebuilds them from the selected page, so the host always gets the grid and menu of the
        /// page on screen, whichever page raised the request. With no selected page nothing is
        /// raised.
        /// </summary>
        private void GuiNeedsToUpdateEditorButtons(object sender, GuiNeedsToUpdateEditorButtonsEventArgs args)
        {
            if (_selectedTabPage != null)
            {
                DataGridView sourceGrid = _selectedTabPage.GetCurrentGridView();            
                                      
                if (FormGuiNeedsToUpdateEditorButtons != null)
                {
                    FormGuiNeedsToUpdateEditorButtons(sourceGrid, 
                        new GuiNeedsToUpdateEditorButtonsEventArgs(_selectedTabPage.GetCurrentContextMenuStrip()));
                }
            }
        }

        #endregion
        
        #region Public Methods

        /// <summary>
        /// Must run once before any navigation. The three FormProcessPair pages differ only in
        /// their context helper, as do the two FormHostEditor pages; each page receives the same
        /// parent, host and service.
        /// </summary>
        public void LoadForms(
            Control parent, 
            Form host,         
            MinoNix.Enforce.Desktop.RegistrationClient.DesktopDataClient service)
        {
            FormBaseTabPage formHome = new FormHome();
            formHome.Initialise(parent, host, null, GuiNeedsToUpdateEditorButtons, service);
            _cache.Add(UniqueFormIds.Home, formHome);

            FormBaseTabPage formRegistration = new FormRegistration();
            formRegistration.Initialise(parent, host, null, GuiNeedsToUpdateEditorButtons, service);
            _cache.Add(UniqueFormIds.Registration, formRegistration);

            FormBaseTabPage formRuntimeConfiguration = new FormRuntimeConfiguration();
            (formRuntimeConfiguration as FormRuntimeConfiguration).ConfigurationChanged += 
                FormsHouseKeeper_ConfigurationChanged;
            formRuntimeConfiguration.Initialise(parent, host, null, GuiNeedsToUpdateEditorButtons, service);
            _cache.Add(UniqueFormIds.RuntimeConfiguration, formRuntimeConfiguration);

            FormBaseTabPage formLaunchedApps = new FormProcessPair();
            formLaunchedApps.Initialise(parent, host, new LaunchedProcessContextHelper(), GuiNeedsToUpdateEditorButtons, service);
            _cache.Add(UniqueFormIds.LaunchedApps, formLaunchedApps);

            FormBaseTabPage formTerminatedApps = new FormProcessPair();
            formTerminatedApps.Initialise(parent, host, new TerminatedProcessContextHelper(), GuiNeedsToUpdateEditorButtons, service);
            _cache.Add(UniqueFormIds.TerminatedApps, formTerminatedApps);

            FormBaseTabPage formModifiedApps = new FormProcessPair();
            formModifiedApps.Initialise(parent, host, new ModifiedProcessContextHelper(), GuiNeedsToUpdateEditorButtons, service);
            _cache.Add(UniqueFormIds.ModifiedApps, formModifiedApps);            

            FormBaseTabPage formRegistry = new FormHostEditor();
            formRegistry.Initialise(parent, host, new RegistryContextHelper(), GuiNeedsToUpdateEditorButtons, service);
            _cache.Add(UniqueFormIds.Registry, formRegistry);

            FormBaseTabPage formHooks = new FormHostEditor();
            formHooks.Initialise(parent, host, new WindowsHookContextHelper(), GuiNeedsToUpdateEditorButtons, service);
            _cache.Add(UniqueFormIds.Hooks, formHooks);

            FormBaseTabPage formEventLog = new FormEventLog();
            formEventLog.Initialise(parent, host, null, GuiNeedsToUpdateEditorButtons, service);
            _cache.Add(UniqueFormIds.EventLog, formEventLog);
            
            FormBaseTabPage formProcessSnapshotViewer = new FormProcessSnapshotViewer();
            formProcessSnapshotViewer.Initialise(parent, host, null, GuiNeedsToUpdateEditorButtons, service);
            _cache.Add(UniqueFormIds.TakeASnapshot, formProcessSnapshotViewer);

            FormBaseTabPage formTerminateApplications = new FormTerminateApplications();
            formTerminateApplications.Initialise(parent, host, null, GuiNeedsToUpdateEditorButtons, service);
            _cache.Add(UniqueFormIds.TerminateApplications, formTerminateApplications);
        }
        
        private void FormsHouseKeeper_ConfigurationChanged(object sender, EventArgs e)
        {
            if (ConfigurationChanged != null)
            {
                ConfigurationChanged(sender, e);
            }
        }

        /// <summary>
        /// The result only says whether a page was found; asking for the page already shown returns
        /// true without changing visibility or the last-visited map.
        /// </summary>
        public bool NavigateTo(AvailableBands band)
        {
            FormBaseTabPage bandForm = GetFormByBand(band);

            bool success = bandForm != null;

            GuiNeedsToUpdateEditorButtonsEventArgs args = null;

            if (bandForm != null && bandForm != _selectedTabPage)
            {
                if (_selectedTabPage != null)
                {
                    args = new GuiNeedsToUpdateEditorButtonsEventArgs(
                        _selectedTabPage.GetCurrentContextMenuStrip());
                }
                else
                {
                    args = new GuiNeedsToUpdateEditorButtonsEventArgs(null);
                }
                
                FormBaseTabPage previousActiveTab = _selectedTabPage;
                _selectedTabPage = bandForm;                

                // The new page is shown and brought to the front before the previous one is
                // hidden, so at no point is neither page visible.
                bandForm.Visible = true;

                bandForm.BringToFront();
                // Called after the page is visible and in front, and before it takes focus.
                bandForm.BeforeDisplaying();
                bandForm.Select();

                if (previousActiveTab != null)
                {
                    previousActiveTab.Visible = false;
                }

                UniqueFormIds formId;
                // The band lookup gives back only the page, so its id is recovered from the cache
                // before being recorded.
                if (GetUniqueFormIdByForm(bandForm, out formId))
                {
                    UpdateLastVisitedForBand(band, formId);
                }
            }

            // Runs on every call, even when the page was missing or already selected, so the
            // host's editor buttons always follow the selected page.
            GuiNeedsToUpdateEditorButtons(null, args);

            return success;
        }

        /// <summary>
        /// The band is not checked against formId, so the id is recorded under whichever band the
        /// caller passes. Example: NavigateTo(Rules, Hooks) followed by NavigateTo(Rules) shows the
        /// Hooks page again.
        /// </summary>
        public bool NavigateTo(AvailableBands band, UniqueFormIds formId)
        {
            FormBaseTabPage fb = GetFormByFormId(formId);

            bool success = fb != null;

            GuiNeedsToUpdateEditorButtonsEventArgs args = null;

            if (fb != null && fb != _selectedTabPage)
            {
                if (_selectedTabPage != null)
                {
                    args = new GuiNeedsToUpdateEditorButtonsEventArgs(
                        _selectedTabPage.GetCurrentContextMenuStrip());
                }
                else
                {
                    args = new GuiNeedsToUpdateEditorButtonsEventArgs(null);
                }

                FormBaseTabPage previousActiveTab = _selectedTabPage;
                _selectedTabPage = fb;                

                fb.Visible = true;

                fb.BringToFront();
                fb.BeforeDisplaying();
                fb.Select();

                if (previousActiveTab != null)
                {
                    previousActiveTab.Visible = false;
                }

                // The id is known here, so no reverse cache lookup is needed as in the band-only
                // overload.
                UpdateLastVisitedForBand(band, formId);                
            }

            GuiNeedsToUpdateEditorButtons(null, args);

            return success;
        }
        
        #endregion
    }
}
