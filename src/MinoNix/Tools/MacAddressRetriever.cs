/*
 * Collects the MAC addresses of IP-enabled network adapters through WMI once, when the singleton
 * is created, and exposes them joined into one string. Any failure during the query leaves Mac
 * empty.
 */
using System.Management;
using System.Text;

namespace MinoNix.Tools
{
    /// <summary>
    /// Retrieves the MAC addresses of the IP-enabled network adapters.
    /// </summary>
    public class MacAddressRetriever
    {
        #region Public Members

        /// <summary>
        /// Returns an instance of this singleton class 
        /// </summary>
        public static readonly MacAddressRetriever Instance = new MacAddressRetriever();

        public string Mac { get { return _mac; } }

        #endregion // Public Members

        #region Private Members

        private readonly string _mac = string.Empty;

        private MacAddressRetriever()
        {
            try
            {
                ManagementClass mgtclass = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection instances = mgtclass.GetInstances();
                StringBuilder mac = new StringBuilder();

                foreach (ManagementObject mgtobject in instances)
                {
                    bool ipEnabled = (bool)mgtobject["IPEnabled"];
                    if (ipEnabled)
                    {
                        // Addresses are joined with a literal "0", so two adapters give the first
                        // address, then "0", then the second.
                        if (mac.Length > 0)
                        {
                            mac.Append("0");
                        }

                        // A null MacAddress throws here; the catch then discards the addresses
                        // already gathered and Mac stays empty.
                        mac.Append(mgtobject["MacAddress"].ToString());

                        mgtobject.Dispose();
                    }
                }
                _mac = mac.ToString();
            }
            catch
            {
                _mac = string.Empty;
            }
        }

        #endregion // Private Members
    }
}
