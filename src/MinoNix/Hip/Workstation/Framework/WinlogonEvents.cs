namespace MinoNix.Hip.Workstation.Framework
{
    /// <summary>
    /// The Winlogon notifications, named as the logon monitor writes them in the Event tag.
    /// </summary>
    public enum WinlogonEvents
    {
        Logon,
        Logoff,
        Lock,
        Unlock,
        StartShell,
        StartScreenSaver,
        StopScreenSaver,
        Startup,
        Shutdown
    }
}
