/*
 * Reports whether certain Windows services are registered by testing if their keys exist under the
 * local machine's services registry path. Each check opens the key, closes it if found, and
 * returns false when it is absent.
 */
namespace MinoNix.Hip.Workstation.Framework
{
    /// <summary>
    /// Provides check of some environment compatibility with HIP32
    /// </summary>
    public static class EnvironmentChecker
    {
        #region Fields

        /// <summary>
        /// The trailing backslash lets a service name be appended directly to form the subkey path.
        /// </summary>
        private const string _servicesKey = @"SYSTEM\CurrentControlSet\Services\";

        #endregion

        #region API

        public static bool IsProcessGuardInstalled()
        {
            bool result = false;

            Microsoft.Win32.RegistryKey lmKey = Microsoft.Win32.Registry.LocalMachine;
            // OpenSubKey returns null when the key is absent, so the key's existence alone counts
            // as installed, whatever values it holds.
            Microsoft.Win32.RegistryKey serviceKey = lmKey.OpenSubKey(string.Format(@"{0}procguard", _servicesKey));
            if (serviceKey != null)
            {
                result = true;
                serviceKey.Close();
            }

            return result;
        }

        public static bool IsPreviousVersionOfAntiHookInstalled()
        {
            bool result = false;

            Microsoft.Win32.RegistryKey lmKey = Microsoft.Win32.Registry.LocalMachine;
            // Same existence test as IsProcessGuardInstalled, applied to a different service key
            // name.
            Microsoft.Win32.RegistryKey serviceKey = lmKey.OpenSubKey(string.Format(@"{0}ProcessSensor", _servicesKey));
            if (serviceKey != null)
            {
                result = true;
                serviceKey.Close();
            }

            return result;
        }

        #endregion  
    }
}
