/*
 * Exposes a remotable object that forwards configuration, event log, rule, process snapshot,
 * application, licensing and version requests to a singleton found by reflection in an already
 * loaded framework assembly. The constructor looks up the target type once. The
 * HouseKeeperInstance property then reads that type's static Instance field on first use, under a
 * lock, and caches it. Every public method checks that instance first and, when it is unavailable,
 * returns false with null or fixed out values instead of throwing.
 */
using System;
using System.Reflection;
using System.Security.Permissions;
using MinoNix.Hip.Workstation.Framework;


public class DesktopDataObject : MarshalByRefObject, IDesktopDataInterface
{
    /// <summary>
    /// Guards the lazy read and caching of _houseKeeperInstance so that concurrent remoting calls
    /// share one reference.
    /// </summary>
    private readonly Object _sync = new Object();
    /// <summary>
    /// Set once by the constructor and stays null when the matching assembly was not loaded at
    /// construction time, which makes every forwarded call report failure.
    /// </summary>
    private Type _serviceHouseKeeperType;
    private IDesktopDataInterface _houseKeeperInstance;


    public DesktopDataObject()
    {
        // The search runs only here, so the assembly must already be loaded in this AppDomain
        // before the object is created; loading it later is never picked up.
        _serviceHouseKeeperType = this.FindHouseKeeperType();
    }


    [SecurityPermission(SecurityAction.Demand, Flags=SecurityPermissionFlag.Infrastructure)]
    public override Object InitializeLifetimeService()
    {
        //This object lives for the lifetime of the process.
        return null;
    }

    IDesktopDataInterface HouseKeeperInstance
    {
        get
        {
            lock (_sync)
            {
                if (_serviceHouseKeeperType != null)
                {
                    // Reads a public static field named Instance, not a property. If that field is
                    // still null, nothing is cached and the next access tries again. Once a
                    // non-null value is cached, the second HouseKeeperInstance access in each
                    // forwarding method returns the same object that passed the null check.
                    if (_houseKeeperInstance == null)
                        _houseKeeperInstance = (IDesktopDataInterface)_serviceHouseKeeperType.InvokeMember("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.GetField, null, null, null);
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
            // Matches the full display name exactly, including the version taken from the running
            // product, so an assembly with any other version or key is ignored.
            if (asm.FullName == string.Format("MinoNix.Hip.Workstation.Framework, Version={0}, Culture=neutral, PublicKeyToken=7431b8026b3e2206", MinoNix.Hip.Globals.ProductInformation.FullVersion))
            {
                string typeName = string.Empty;
                Type[] types = asm.GetTypes();
                foreach (Type type in types)
                {
                    // Compares the type's ToString form, which for a non-generic top-level type is
                    // its namespace-qualified name.
                    typeName = type.ToString();
                    if (typeName == "MinoNix.Hip.Workstation.Framework.ServiceHouseKeeper")
                    {
                        t = type;
                        break;
                    }
                }
                // Stops after the first assembly with the matching name, whether or not the type
                // was found in it.
                break;
            }
        }
        return (t);
    }


    #region Methods for main client application to call


    public bool GetRuntimeConfiguration(out byte[] configInBytes)
    {
        bool retval = false;
        configInBytes = null;
        // Shared pattern for the forwarding methods below: when no instance is available, the out
        // value stays null and the result is false.
        if (HouseKeeperInstance != null)
            retval = HouseKeeperInstance.GetRuntimeConfiguration(out configInBytes);
        return retval;
    }


    public bool SetRuntimeConfiguration(byte[] configInBytes)
    {
        bool retval = false;
        if (HouseKeeperInstance != null)
            retval = HouseKeeperInstance.SetRuntimeConfiguration(configInBytes);
        return (retval);
    }


    public bool GetEventLog(out byte[] logEntriesInBytes)
    {
        bool retval = false;
        logEntriesInBytes = null;
        if (HouseKeeperInstance != null)
            retval = HouseKeeperInstance.GetEventLog(out logEntriesInBytes);
        return (retval);
    }


    public bool DeleteLog()
    {
        bool retval = false;
        if (HouseKeeperInstance != null)
            retval = HouseKeeperInstance.DeleteLog();
        return (retval);
    }


    /// <summary>
    /// T is passed through unchanged, so the rule kind the caller chooses decides which list the
    /// instance returns.
    /// </summary>
    public bool GetListOfRulesFor<T>(out byte[] listOfRulesInBytes) where T : RuleEntry
    {
        listOfRulesInBytes = null;
        // Short-circuiting keeps the out value null when the instance is missing; otherwise the
        // instance assigns it.
        return (HouseKeeperInstance != null && HouseKeeperInstance.GetListOfRulesFor<T>(out listOfRulesInBytes));
    }


    public bool SubmitListOfRulesFor<T>(byte[] listOfRulesInBytes, bool rehashAllRules) where T : RuleEntry
    {
        return (HouseKeeperInstance != null && HouseKeeperInstance.SubmitListOfRulesFor<T>(listOfRulesInBytes, rehashAllRules));
    }


    public bool GetProcessSnapshot(out byte[] itemsInBytes)
    {
        bool retval = false;
        itemsInBytes = null;
        if (HouseKeeperInstance != null)
            retval = HouseKeeperInstance.GetProcessSnapshot(out itemsInBytes);
        return (retval);
    }


    public bool SubmitProcessSnapshot(byte[] itemsInBytes)
    {
        bool retval = false;
        if (HouseKeeperInstance != null)
            retval = HouseKeeperInstance.SubmitProcessSnapshot(itemsInBytes);
        return (retval);
    }


    public bool TakeAProcessSnapshot()
    {
        bool retval = false;
        if (HouseKeeperInstance != null)
            retval = HouseKeeperInstance.TakeAProcessSnapshot();
        return (retval);
    }


    public bool SubmitApplication(string fileName)
    {
        bool retval = false;
        if (HouseKeeperInstance != null)
            retval = HouseKeeperInstance.SubmitApplication(fileName);
        return (retval);
    }


    public bool GetListOfRunningProcessesBeingAnalysed(out byte[] itemsInBytes)
    {
        bool retval = false;
        itemsInBytes = null;
        if (HouseKeeperInstance != null)
            retval = HouseKeeperInstance.GetListOfRunningProcessesBeingAnalysed(out itemsInBytes);
        return (retval);
    }


    public bool TerminateApplications(int requestType, int[] processList)
    {
        return (HouseKeeperInstance != null && HouseKeeperInstance.TerminateApplications(requestType, processList));
    }


    public bool IsDriverLoaded()
    {
        return (HouseKeeperInstance != null && HouseKeeperInstance.IsDriverLoaded());
    }


    public bool GetProductRegistrationStatus(out string desc)
    {
        if (HouseKeeperInstance != null)
            return (HouseKeeperInstance.GetProductRegistrationStatus(out desc));
        
        // Unlike the byte-array methods, this one returns a readable message in the out value when
        // the instance is missing.
        desc = "Cannot get product registration status.";
        return (false);
    }


    public bool GetLicensingDetails(out byte[] licensingDetailsInBytes)
    {
        licensingDetailsInBytes = null;
        return (HouseKeeperInstance != null && HouseKeeperInstance.GetLicensingDetails(out licensingDetailsInBytes));
    }


    public bool SetLicensingDetails(byte[] licensingDetails)
    {
        return (HouseKeeperInstance != null && HouseKeeperInstance.SetLicensingDetails(licensingDetails));
    }


    public bool CheckVersion(out int status, out int daysLeft)
    {
        if (HouseKeeperInstance != null)
            return (HouseKeeperInstance.CheckVersion(out status, out daysLeft));
        
        // Both out values must be assigned before returning; -1 is what callers receive when no
        // instance is available.
        status = -1;
        daysLeft = -1;
        
        return (false);
    }


    #endregion
}
