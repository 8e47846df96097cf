namespace MinoNix.Hip.Workstation.Framework
{
    /// <summary>
    /// The data requests the GUI makes of the service; objects travel as BinaryFormatter bytes.
    /// </summary>
    public interface IDesktopDataInterface
    {
        bool GetRuntimeConfiguration(out byte[] configInBytes);
        bool SetRuntimeConfiguration(byte[] configInBytes);
        bool GetEventLog(out byte[] logEntriesInBytes);
        bool DeleteLog();
        bool GetListOfRulesFor<T>(out byte[] listOfRulesInBytes) where T : RuleEntry;
        bool SubmitListOfRulesFor<T>(byte[] listOfRulesInBytes, bool rehashAllRules) where T : RuleEntry;
        bool GetProcessSnapshot(out byte[] itemsInBytes);
        bool SubmitProcessSnapshot(byte[] itemsInBytes);
        bool TakeAProcessSnapshot();
        bool SubmitApplication(string fileName);
        bool GetListOfRunningProcessesBeingAnalysed(out byte[] itemsInBytes);
        bool TerminateApplications(int requestType, int[] processList);
        bool IsDriverLoaded();
        bool GetProductRegistrationStatus(out string desc);
        bool GetLicensingDetails(out byte[] licensingDetailsInBytes);
        bool SetLicensingDetails(byte[] licensingDetails);
        bool CheckVersion(out int status, out int daysLeft);
    }

    /// <summary>
    /// Lets a GUI tell the service that it can be prompted.
    /// </summary>
    public interface IDesktopRegistrationInterface
    {
        void RegisterGUI(uint sessionId, uint processId, System.IntPtr hMainClientWindow);
        void UnregisterGUI(uint sessionId, uint processId);
    }
}
