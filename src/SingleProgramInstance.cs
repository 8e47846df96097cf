using System;
using System.Windows.Forms;
using System.Threading;

using System.Security;
using MinoNix.Security.Utilities;

using System.Security.AccessControl;

/// <summary>
/// Holds a named system mutex so that only one copy of the program runs, either per session or
/// across all sessions. IsSingleInstance is true only when this instance created the mutex.
/// </summary>
public class SingleProgramInstance : IDisposable
{
    //mutex used for IPC.
    Mutex m_ProcessSync = null;
    //state variable
    bool m_Owned;  //if this instance of application has the lock or not.

    // Constructors
    public SingleProgramInstance(bool bAcrossAllSession, string identifier)
    {
        string MutexName = string.Empty;
        OperatingSystem os = Environment.OSVersion;
        Version ver = os.Version;
        // On older platforms the name has no namespace prefix, so the identifier is used as is.
        if (os.Platform == PlatformID.Win32NT && ver.Major >= 5) //Win2k or greater
        {
            if (bAcrossAllSession)
                MutexName = @"Global\";
            else
                MutexName = @"Local\";
        }
        MutexName += identifier;

        // The access rule grants full control to the everyone account, so processes running as
        // other users can still open the mutex.
        string everyoneName = SecurityUtils.GetEveryoneName();

        MutexSecurity sec = new MutexSecurity();
        MutexAccessRule rule = new MutexAccessRule(everyoneName,
                                                   MutexRights.FullControl,
                                                   System.Security.AccessControl.AccessControlType.Allow);
        sec.AddAccessRule(rule);

        //try to open the  existing Mutex
        bool noExistingMutex = false;
        bool cannotAccessExistingMutex = false;
        bool bMutexCreated = false;
        try
        {
            // Opening an existing mutex never sets m_Owned, so a second copy reports that it is
            // not the single instance.
            m_ProcessSync = Mutex.OpenExisting(MutexName);
        }
        catch (WaitHandleCannotBeOpenedException)
        {
            //mutex does not exist
            noExistingMutex = true;
        }
        catch (UnauthorizedAccessException)
        {
            //mutex exist, but we dont seem to have permission
            cannotAccessExistingMutex = true;
        }

        if (noExistingMutex)
        {
            //no such mutex, so try to create one.
            m_ProcessSync = new Mutex(true/*owned*/, MutexName,
                                                out bMutexCreated, sec);
            // When the constructor returns false, another process created the mutex first.
            // Ownership is not granted in that case, so this copy must not claim it.
            if (bMutexCreated)
            {
                //we just created it, so we own it.
                m_Owned = true;
            }
            else
            {
                //more than one thread is competing, other thread got the mutex first.
                return;
            }
        }
        else if (cannotAccessExistingMutex)
        {
            //Mutex exists but dont have permissions for WRITE_OWNER/SYNCHRONIZE access.
            //Try again and this time request necessary rights.

            try
            {
                // This retry asks only for synchronize, read and modify rights, which the existing
                // security may allow. Even when it succeeds, this copy stays unowned.
                m_ProcessSync = Mutex.OpenExisting(
                                                    MutexName,
                                                    MutexRights.Synchronize |
                                                    MutexRights.ReadPermissions |
                                                    MutexRights.Modify
                                                  );
            }
            catch (UnauthorizedAccessException)
            {
                //give up . we cannot acquire mutex with requested permissions.
                return;
            }
        }
    }

    // Has the derivation initialised OK?
    public bool IsSingleInstance
    {
        get { return m_Owned; }
    }

    // Releases the lock allowing another instance
    void Release()
    {
        // ReleaseMutex throws if the thread does not own the mutex, so it runs only when this
        // instance created it. m_Owned is then cleared, so a second Dispose does nothing.
        if (m_Owned)
        {
            m_ProcessSync.ReleaseMutex();
            m_Owned = false;
        }
    }

    // IDisposable implementation
    public void Dispose()
    {
        Release();
        if (m_ProcessSync != null)
            m_ProcessSync.Close();
        GC.SuppressFinalize(this);
    }
}
