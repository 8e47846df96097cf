/*
 * Exposes a remotable object through which the client registers and unregisters its GUI session,
 * process and main window handle with the reflected singleton. As in the data object, the
 * constructor looks up the type once among the loaded assemblies. The HouseKeeperInstance property
 * lazily reads the static Instance field of that type under a lock and caches it. Both calls
 * return nothing and are skipped without error when no instance can be obtained.
 */
using System;

using System.Reflection;
using Microsoft.Win32;


using System.Security;
using System.Security.Permissions;
using System.Security.Principal;
using MinoNix.Hip.Workstation.Framework;


public class DesktopRegistrationObject : MarshalByRefObject, IDesktopRegistrationInterface
{
    private readonly Object _sync = new Object();
    private Type _ServiceHouseKeeperType;
    private IDesktopRegistrationInterface _houseKeeperInstance;

    public DesktopRegistrationObject()    
    {
        // Only assemblies loaded before construction are searched; if the lookup fails here, every
        // later call does nothing.
        _ServiceHouseKeeperType = this.FindHouseKeeperType();
    }


    [SecurityPermission(SecurityAction.Demand, Flags=SecurityPermissionFlag.Infrastructure)]
    public override Object InitializeLifetimeService()
    {
        //This object lives for the lifetime of the process.
        return null;
    }

    IDesktopRegistrationInterface HouseKeeperInstance
    {
        get
        {
            lock (_sync)
            {
                if (_ServiceHouseKeeperType != null)
                {
                    // A null field value is not cached, so later accesses retry the read.
                    if (_houseKeeperInstance == null)
                        _houseKeeperInstance = (IDesktopRegistrationInterface)_ServiceHouseKeeperType.InvokeMember("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.GetField, null, null, null);
                    return (_houseKeeperInstance);
                }
                return null;
            }
        }
    }

    private Type FindHouseKeeperType()
    {
        Type t = null;
        Assembly[] asmArray = AppDomain.CurrentDomain.GetAssemblies();
        foreach (Assembly asm in asmArray)
        {
            if (asm.FullName == string.Format("MinoNix.Hip.Workstation.Framework, Version={0}, Culture=neutral, PublicKeyToken=7431b8026b3e2206", MinoNix.Hip.Globals.ProductInformation.FullVersion))
            {
                string typeName = string.Empty;
                Type[] types = asm.GetTypes();
                foreach (Type type in types)
                {
                    typeName = type.ToString();
                    if (typeName == "MinoNix.Hip.Workstation.Framework.ServiceHouseKeeper")
                    {
                        t = type;
                        break;
                    }
                }
                break;
            }
        }
        return (t);
    }


    #region Methods for main client application to call
    /// <summary>
    /// The caller cannot tell whether registration took place, because a missing instance is
    /// ignored without error.
    /// </summary>
    public void RegisterGUI(uint sessionId, uint clientProcessId, IntPtr hMainClientWindow)
    {
        if(HouseKeeperInstance != null) 
            HouseKeeperInstance.RegisterGUI(sessionId, clientProcessId, hMainClientWindow);
    }


    /// <summary>
    /// Passes only the session and process ids, without the window handle that was given at
    /// registration.
    /// </summary>
    public void UnregisterGUI(uint sessionId, uint clientProcessId)
    {
        if (HouseKeeperInstance != null) 
            HouseKeeperInstance.UnregisterGUI(sessionId, clientProcessId);
    }

    #endregion
}
