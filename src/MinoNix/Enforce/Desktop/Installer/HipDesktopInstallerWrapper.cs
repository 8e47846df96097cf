/*
 * Registers and unregisters four desktop components (a logon monitor, an NT service, a driver and
 * a session analyser) by calling exported functions in a native helper library. Each call gets the
 * installation folder, a shared log path and a buffer for its error text. Registration first
 * checks for administrator rights, then installs the components one by one. At the first failure
 * it runs the full unregistration to roll back, then returns that step's message. Unregistration
 * checks rights the same way, but then attempts every uninstall regardless of earlier failures and
 * joins the collected messages.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Text ;
using System.Reflection;
using System.Xml.Serialization;
using System.Security.Principal;

namespace MinoNix.Enforce.Desktop.Installer
{
    /// <summary>
    /// Holds only the installation folder as state, so each instance works against the directory
    /// its own assembly was loaded from.
    /// </summary>
    public class HipDesktopInstallerWrapper
    {
        /// <summary>
        /// Each Install/Uninstall import returns true on success; on failure the caller reads the
        /// message from the StringBuilder, whose size is passed in wide characters because CharSet
        /// is Unicode.
        /// </summary>
        [DllImport("HipDesktopInstallerHelper.dll", CharSet = CharSet.Unicode)]
        private static extern bool InstallLogonMonitor(bool bLogEnabled, string pszLogFileName, string pszInstallFolder, StringBuilder pszError, int dwSizeInWords);
        [DllImport("HipDesktopInstallerHelper.dll", CharSet = CharSet.Unicode)]
        private static extern bool UninstallLogonMonitor(bool bLogEnabled, string pszLogFileName, StringBuilder pszError, int dwSizeInWords);
        [DllImport("HipDesktopInstallerHelper.dll", CharSet = CharSet.Unicode)]
        private static extern bool InstallNTService(bool bLogEnabled, string pszLogFileName, string pszInstallFolder, StringBuilder pszError, int dwSizeInWords);
        [DllImport("HipDesktopInstallerHelper.dll", CharSet = CharSet.Unicode)]
        private static extern bool UninstallNTService(bool bLogEnabled, string pszLogFileName, StringBuilder pszError, int dwSizeInWords);
        [DllImport("HipDesktopInstallerHelper.dll", CharSet = CharSet.Unicode)]
        private static extern bool InstallSessionAnalyser(bool bLogEnabled, string pszLogFileName, string pszInstallFolder, StringBuilder pszError, int dwSizeInWords);
        [DllImport("HipDesktopInstallerHelper.dll", CharSet = CharSet.Unicode)]
        private static extern bool UninstallSessionAnalyser(bool bLogEnabled, string pszLogFileName, StringBuilder pszError, int dwSizeInWords);
        [DllImport("HipDesktopInstallerHelper.dll", CharSet = CharSet.Unicode)]
        private static extern bool InstallDriver(bool bLogEnabled, string pszLogFileName, string pszInstallFolder, StringBuilder pszError, int dwSizeInWords);
        [DllImport("HipDesktopInstallerHelper.dll", CharSet = CharSet.Unicode)]
        private static extern bool UninstallDriver(bool bLogEnabled, string pszLogFileName, StringBuilder pszError, int dwSizeInWords);        
        [DllImport("HipDesktopInstallerHelper.dll", CharSet = CharSet.Unicode)]
        private static extern bool IsRunningAsAdministrator();
        /// <summary>
        /// Exposed publicly; registration itself checks only administrator rights, not the
        /// operating system.
        /// </summary>
        [DllImport("HipDesktopInstallerHelper.dll", CharSet = CharSet.Unicode)]
        public static extern bool IsRunningOsSupported();

        // support files in use after reboot
        [DllImport("kernel32", SetLastError=true, CharSet=CharSet.Unicode)]
        public static extern bool MoveFileEx(string lpExistingFileName, string lpNewFileName, MoveFileFlags dwFlags);
        /// <summary>
        /// Win32 flag values for MoveFileEx, combinable with bitwise OR; for example
        /// MOVEFILE_REPLACE_EXISTING | MOVEFILE_DELAY_UNTIL_REBOOT gives 0x5, which schedules the
        /// move for the next restart and overwrites any existing target.
        /// </summary>
        [Flags]
        public enum MoveFileFlags
        {
            MOVEFILE_REPLACE_EXISTING           =0x00000001,
            MOVEFILE_COPY_ALLOWED               =0x00000002,
            MOVEFILE_DELAY_UNTIL_REBOOT         =0x00000004,
            MOVEFILE_WRITE_THROUGH              =0x00000008,
            MOVEFILE_CREATE_HARDLINK            =0x00000010,
            MOVEFILE_FAIL_IF_NOT_TRACKABLE      =0x00000020
        }

        /// <summary>
        /// Ends with a backslash once the constructor has run, so file names can be appended
        /// directly.
        /// </summary>
        private string m_InstallationFolder = string.Empty;

        public HipDesktopInstallerWrapper()
        {
            // calculate the installation folder
            m_InstallationFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // GetDirectoryName drops the trailing separator except at a drive root: an assembly at
            // C:\App\Hip.dll yields C:\App, which becomes C:\App\ here and gives the log path
            // C:\App\installer.log, while C:\Hip.dll yields C:\ and is left as is.
            if (!m_InstallationFolder.EndsWith("\\"))
                m_InstallationFolder += "\\";
        }

        /// <summary>
        /// Returns true only when all four installs succeed; otherwise error holds the failing
        /// step's message and a full unregistration has already been attempted.
        /// </summary>
        public bool PerformRegistration(bool bLogEnabled, out string error)
        {
            error = string.Empty;
            string perror;
            string log = m_InstallationFolder+"installer.log";
            // The same value sets the StringBuilder capacity and is passed as its size, keeping
            // the two in step.
            int wordsize = 8192;
            StringBuilder buff = new StringBuilder(wordsize);
            bool ok;

            // check that I am running as administrator
            if (IsRunningAsAdministrator() == false)
            {
                ok = false;
                // The product name is supplied as a format argument, producing "You have to logon
                // as a local administrator to install AntiHook".
                buff.Append(string.Format("You have to logon as a local administrator to install {0}", "AntiHook"));   
                error = buff.ToString();
                return ok;
            }

            // install the log on monitor
            ok = InstallLogonMonitor(bLogEnabled, log, m_InstallationFolder, buff, wordsize);
            // On failure everything is unregistered, including components not yet installed; the
            // rollback's own error and critical flag are discarded so the caller sees only the
            // message from the step that failed.
            if (ok == false)
            {
                bool critical;
                PerformUnregistration(bLogEnabled, out perror, out critical);
                error = buff.ToString() ;
                return false;
            }

            // install the service
            ok = InstallNTService(bLogEnabled, log, m_InstallationFolder, buff, wordsize);
            if (ok == false)
            {
                bool critical;
                PerformUnregistration(bLogEnabled, out perror, out critical);
                error = buff.ToString();
                return false;
            }

            // install the driver                                           
            ok = InstallDriver(bLogEnabled, log, m_InstallationFolder, buff, wordsize);
            if (ok == false)
            {
                bool critical;
                PerformUnregistration(bLogEnabled, out perror, out critical);
                error = buff.ToString();
                return false;
            }
            
            // install the session analyser
            ok = InstallSessionAnalyser(bLogEnabled, log, m_InstallationFolder, buff, wordsize);
            if (ok == false)
            {
                bool critical;
                PerformUnregistration(bLogEnabled, out perror, out critical);
                error = buff.ToString();
                return false;
            }

            // Reached only after the session analyser, the last step, succeeds.
            return true;
        }

        /// <summary>
        /// After the rights check it never stops early: each of the four uninstalls runs even when
        /// an earlier one fails, in the same order as installation.
        /// </summary>
        public void PerformUnregistration(bool bLogEnabled, out string error, out bool bCriticalError)
        {
            // Accumulates failure messages separately from buff, which is reused for every native
            // call.
            StringBuilder Err = new StringBuilder();

            error = string.Empty;
            string log;
            log = m_InstallationFolder + "installer.log";

            // Set true only when administrator rights are missing; failed uninstall steps leave it
            // false and are reported through error alone.
            bCriticalError = false;
            int wordsize = 8192;
            StringBuilder buff = new StringBuilder(wordsize);
            bool ok;

            // check that I am running as administrator
            if (IsRunningAsAdministrator() == false)
            {
                ok = false;
                buff.Append(string.Format("You have to logon as a local administrator to uninstall {0}", "AntiHook"));
                error = buff.ToString();
                bCriticalError = true;
                return;
            }


            // uninstall the logon monitor
            ok = UninstallLogonMonitor(bLogEnabled, log, buff, wordsize);
            if (ok == false)
                Err.Append(buff.ToString());


            // uninstall the service
            ok = UninstallNTService(bLogEnabled, log, buff, wordsize);
            if (ok == false)
            {
                // Inserts CRLF only between messages, so with two failures error reads
                // "first\r\nsecond" with no leading or trailing break.
                if (Err.Length > 0)
                    Err.Append("\r\n");
                Err.Append(buff.ToString());
            }

            // uninstall the driver                                           
            ok = UninstallDriver(bLogEnabled, log, buff, wordsize);
            if (ok == false)
            {
                if (Err.Length > 0)
                    Err.Append("\r\n");
                Err.Append(buff.ToString());
            }
            
            // Uninstall the session analyser
            ok = UninstallSessionAnalyser(bLogEnabled, log, buff, wordsize);
            if (ok == false)
            {
                if (Err.Length > 0)
                    Err.Append("\r\n");
                Err.Append(buff.ToString());
            }

            // Empty when all four uninstalls succeed.
            error = Err.ToString();
        }
    }
}
