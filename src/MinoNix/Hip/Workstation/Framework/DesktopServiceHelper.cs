/*
 * Loads a registration assembly from the folder of the executing assembly and creates instances of
 * two types it contains, keeping them in fields for the helper's lifetime. The constructor does
 * nothing, so StartListening must be called to do the loading. Disposal goes through BaseResource,
 * and Finalise disposes directly.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;

using MinoNix.Diagnostics;
using MinoNix.General.DesignPatterns;
using MinoNix.Hip.Globals;


namespace MinoNix.Hip.Workstation.Framework
{
    public class DesktopServiceHelper : BaseResource
    {
        object _desktopRegistrationService;
        object _desktopDataService;

        public DesktopServiceHelper()
        {
        }

        public void StartListening()
        {
            string companyDllPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\MinoNix.Hip.Workstation.DesktopRegistrationService.dll";
            Assembly companyAssembly = Assembly.LoadFrom(companyDllPath);

            // The loaded assembly's full name must equal the expected name with the current
            // product version and the fixed public key token. Any difference throws
            // SecurityException before any type is created.
            if (companyAssembly.FullName != string.Format("MinoNix.Hip.Workstation.DesktopRegistrationService, Version={0}, Culture=neutral, PublicKeyToken=7431b8026b3e2206", ProductInformation.FullVersion))
                throw new System.Security.SecurityException(string.Format("Invalid assembly {0}", companyDllPath));            

            string fullname = string.Empty;
            
            Type[] types = companyAssembly.GetTypes();
            // Types are matched by exact full name. A type that is not found leaves its field as
            // it was.
            foreach (Type type in types)
            {
                fullname = type.ToString();

                if (fullname == "MinoNix.Enforce.Desktop.RegistrationService.DesktopRegistrationService")
                {
                    _desktopRegistrationService= Activator.CreateInstance(type);
                }
                else if (fullname == "MinoNix.Enforce.Desktop.RegistrationService.DesktopDataService")
                {
                    _desktopDataService = Activator.CreateInstance(type);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The Disposed check makes repeated calls do nothing. base.Dispose runs in finally
            // even if setting the flag throws.
            if (!this.Disposed)
            {
                try
                {
                    this.Disposed = true;
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
        }

        public void Finalise()
        {
            this.Dispose(true);
        }
    }
}
