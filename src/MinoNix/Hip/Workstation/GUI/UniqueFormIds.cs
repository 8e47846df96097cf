namespace MinoNix.Hip.Workstation.GUI
{
    /// <summary>
    /// Identifies an unique form.  The values in the enum are the indexes of each forms in the array of
    /// unique forms.
    /// </summary>
    public enum UniqueFormIds
    {
        /// <summary>
        /// Values are implicit from zero, so reordering or inserting entries shifts every later
        /// form's array index.
        /// </summary>
        Home,
        Registration,
        RuntimeConfiguration,
        LaunchedApps,
        TerminatedApps,
        ModifiedApps,
        Registry,
        Hooks,
        TerminateApplications,
        ScanForHiddenProcesses,
        EventLog,
        /// <summary>
        /// Last entry; the unique-forms array needs at least 12 slots.
        /// </summary>
        TakeASnapshot,
    }
}
