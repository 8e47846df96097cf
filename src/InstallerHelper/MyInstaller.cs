/*
 * Hooks a product's setup into the .NET installer pipeline. On install it rejects unsupported
 * systems and conflicting or earlier installations, then registers the product through the desktop
 * installer wrapper. On uninstall it deletes generated files, unregisters, and queues leftover
 * files and folders for removal at reboot. Both paths read the "action" and "assemblypath" context
 * parameters and take the install folder from the assembly's location. A failed install check, or
 * an unregistration that asks for a retry, raises an InstallException that stops the run before
 * the base class step, while other errors inside the uninstall cleanup are absorbed.
 */
using System;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Collections;
using System.Diagnostics;
using MinoNix.Hip.Globals;
using MinoNix.Enforce.Desktop.Installer;
using MinoNix.Hip.Workstation.Framework;

using ManagedInstallerHelper = MinoNix.Enforce.Desktop.Installer.HipDesktopInstallerWrapper;
using MoveFileFlags = MinoNix.Enforce.Desktop.Installer.HipDesktopInstallerWrapper.MoveFileFlags;

namespace InstallerHelper
{
    /// <summary>
    /// RunInstaller(true) lets installer tools such as InstallUtil find and run this class when
    /// processing the assembly.
    /// </summary>
    [RunInstaller(true)]
    public class MyInstaller : Installer
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private Container components;

        public MyInstaller()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only when called through Dispose(true) are the managed components released; the
            // finalizer path skips them.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
        }
        #endregion


        // Helper methods to do MoveFileEx
        private void DeleteFilesOnUninstall(string path, string extension)
        {
            // Removes every file directly inside path whose name ends with the given extension,
            // queuing each one for reboot-time removal before trying to delete it now.
            DirectoryInfo dir;
            string[] files;

            dir = new DirectoryInfo(path);

            // A missing folder is not an error; the method simply does nothing.
            if (!dir.Exists)
                return;

            // Lets callers pass "log" or ".log"; both become ".log".
            if (!extension.StartsWith("."))
                extension = "." + extension;

            // Only the folder's own files are listed, not those in subfolders.
            files = Directory.GetFiles(path);
            FileInfo f;

            foreach (string s in files)
            {
                // The match ignores case, so "Trace.LOG" matches ".log".
                if (s.EndsWith(extension, StringComparison.InvariantCultureIgnoreCase))
                {
                    f = new FileInfo(s);

                    try
                    {
                        // The file is queued first, so one that is locked and cannot be deleted
                        // now is still removed at the next restart; any failure is ignored and the
                        // loop moves to the next file.
                        ManagedInstallerHelper.MoveFileEx(s, null, MoveFileFlags.MOVEFILE_DELAY_UNTIL_REBOOT);
                        f.Delete();
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Queues the folder for removal at reboot, then tries to delete it now; Directory.Delete
        /// without recursion fails on a non-empty folder, and that failure is ignored.
        /// </summary>
        private void DeleteDirectoryOnUninstall(string path)
        {
            try
            {
                ManagedInstallerHelper.MoveFileEx(path, null, MoveFileFlags.MOVEFILE_DELAY_UNTIL_REBOOT);
                Directory.Delete(path);
            }
            catch { }
        }


        public override void Install(IDictionary stateSaver)
        {
            string action, assemblyPath;
            FileInfo file;

            // Both parameters come from the installer context; a missing "assemblypath" makes the
            // FileInfo constructor throw before any check runs.
            action = Context.Parameters["action"];
            assemblyPath = Context.Parameters["assemblypath"];
            file = new FileInfo(assemblyPath);

            // All checks and registration run only for the "install" action; any other value goes
            // straight to the base step.
            if (action == "install")
            {
                string errorMessage;

                // The checks run in a fixed order, and the first failure throws an
                // InstallException, so base.Install is never reached.
                if (ManagedInstallerHelper.IsRunningOsSupported() == false)
                {
                    errorMessage = string.Format("{0} setup has detected an unsupported platform. Please refer to the documentation for the list of supported platforms.", "AntiHook");

                    throw new InstallException(errorMessage);
                }

                ManagedInstallerHelper helper = new ManagedInstallerHelper();

                // A conflicting product or an earlier version of this product each block setup
                // with its own message; registration is tried only when both checks pass.
                if (EnvironmentChecker.IsProcessGuardInstalled())
                {
                    errorMessage = string.Format("{0} is incompatible with Diamond CS Process Guard. Please uninstall Process Guard before installing {0}", "AntiHook");
                    throw new InstallException(errorMessage);
                }
                else if (EnvironmentChecker.IsPreviousVersionOfAntiHookInstalled())
                {
                    errorMessage = string.Format("A previous version of {0} is still installed on your machine. Please uninstall it before installing {0} {1}", "AntiHook", ProductInformation.MajorMinorVersion);
                    throw new InstallException(errorMessage);
                }
                else if (helper.PerformRegistration(false, out errorMessage) == false)
                {                    
                    throw new InstallException(errorMessage);
                }
            }            

            // Reached only if every check and the registration succeeded, or the action was not
            // "install".
            base.Install(stateSaver);
        }

        protected override void OnAfterInstall(IDictionary savedState)
        {
            string action, assemblyPath;
            FileInfo file;
            string installPath;

            action = Context.Parameters["action"];
            assemblyPath = Context.Parameters["assemblypath"];
            file = new FileInfo(assemblyPath);
            installPath = file.DirectoryName;

            if (action == "install")
            {
            }

            // The saved state goes to the base hook unchanged.
            base.OnAfterInstall(savedState);
        }

        protected override void OnBeforeUninstall(IDictionary savedState)
        {
            string action, assemblyPath;
            FileInfo file;
            string installPath;

            action = Context.Parameters["action"];
            assemblyPath = Context.Parameters["assemblypath"];
            file = new FileInfo(assemblyPath);
            installPath = file.DirectoryName;

            if (action == "uninstall")
            {
            }

            // The saved state goes to the base hook unchanged.
            base.OnBeforeUninstall(savedState);
        }

        public override void Uninstall(IDictionary stateSaver)
        {

            FileInfo file;

            string action, assemblyPath;
            string installPath;

            action = Context.Parameters["action"];
            assemblyPath = Context.Parameters["assemblypath"];
            // For an assembly at C:\App\Helper.dll, installPath is C:\App and the data folder is
            // C:\App\Data.
            file = new FileInfo(assemblyPath);
            installPath = file.DirectoryName;            

            if (action == "uninstall")
            {
                // The catch-all below swallows any failure here but the unregistration's critical
                // error, so uninstall otherwise goes on to base.Uninstall.
                try
                {
                    //Delete any app generated logs.
                    //Delete debug symbol files in order to reduce the final size of the uninstall routine
                    DeleteFilesOnUninstall(installPath, ".log");
                    // Log and symbol files are removed from the install folder itself; the data
                    // folder's files follow, so that Data is empty when its own deletion is tried.
                    DeleteFilesOnUninstall(installPath, ".pdb");

                    //Delete the data directory, only after all necessary files are removed
                    DeleteFilesOnUninstall(installPath + "\\Data", ".ah3");
                    DeleteFilesOnUninstall(installPath + "\\Data", ".bin");
                    // Works only if the two file passes above left Data empty; otherwise the
                    // folder stays and is queued again for reboot below.
                    DeleteDirectoryOnUninstall(installPath + "\\Data");

                    ManagedInstallerHelper helper = new ManagedInstallerHelper();
                    string errorMessage;
                    bool bShouldRetry;
                    
                    // Unregistration runs after the files are gone; its retry flag is the only
                    // outcome this method acts on.
                    helper.PerformUnregistration(false, out errorMessage, out bShouldRetry);

                    if (bShouldRetry)
                    {
                        // Rethrown by the InstallException handler below, so base.Uninstall is
                        // skipped and the error reaches the installer.
                        throw new InstallException(errorMessage);
                    }                    

                    //Mark log files to get deleted on reboot in case the user has ability to reboot after uninstall
                    ManagedInstallerHelper.MoveFileEx(installPath + "\\Data\\eventlog.bin", null, MoveFileFlags.MOVEFILE_DELAY_UNTIL_REBOOT);

                    //Mark files to get deleted on reboot in case the user has ability to reboot after uninstall
                    ManagedInstallerHelper.MoveFileEx(Environment.SystemDirectory + "\\LogonMonitor.dll", null, MoveFileFlags.MOVEFILE_DELAY_UNTIL_REBOOT);
                    ManagedInstallerHelper.MoveFileEx(installPath + "\\license.bin", null, MoveFileFlags.MOVEFILE_DELAY_UNTIL_REBOOT);
                    DirectoryInfo dir = new DirectoryInfo(installPath + "\\Data");

                    // The files are queued before their folders, so Data and then the install
                    // folder can be empty when their turn comes at reboot.
                    ManagedInstallerHelper.MoveFileEx(dir.FullName, null, MoveFileFlags.MOVEFILE_DELAY_UNTIL_REBOOT);
                    // The parent of "Data" is the install folder itself; it is null only when
                    // "Data" sits at a drive root.
                    DirectoryInfo parent = dir.Parent;

                    if (parent != null)
                    {
                        ManagedInstallerHelper.MoveFileEx(parent.FullName, null, MoveFileFlags.MOVEFILE_DELAY_UNTIL_REBOOT);
                    }
                }
                catch (InstallException)
                {
                    throw;
                }
                catch
                {
                }
            }

            // Runs after a finished cleanup, after any absorbed cleanup error, and for any action
            // other than "uninstall".
            base.Uninstall(stateSaver);
        }
    }
}
