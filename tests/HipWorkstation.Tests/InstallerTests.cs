/*
 * Runs the installer's custom actions the way installutil calls them and checks the files and
 * registry they leave. xUnit makes a new instance per test, so each test gets its own temp folder,
 * and environment variables point the installer's state and pending-renames files into it until
 * Dispose restores them. Installed() reads back which components were recorded, in order.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using System.Linq;
using InstallerHelper;
using Microsoft.Win32;
using Xunit;

namespace HipWorkstation.Tests
{
    /// <summary>
    /// MyInstaller as installutil runs it, against the installer helper stand-in, with its state
    /// file and the pending-deletions file in a temp folder, and HKLM in the tests' own
    /// MONO_REGISTRY_PATH (tests.runsettings).
    /// </summary>
    public class InstallerTests : IDisposable
    {
        /// <summary>
        /// The components install records, in the order it records them.
        /// </summary>
        static readonly string[] Components = { "LogonMonitor", "NTService", "Driver", "SessionAnalyser" };

        /// <summary>
        /// "N" formats the Guid as 32 hex digits without hyphens.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "hip-installer-" + Guid.NewGuid().ToString("N"));
        readonly string state, pending, oldState, oldPending;

        public InstallerTests()
        {
            Directory.CreateDirectory(dir);
            state = Path.Combine(dir, "installer.state");
            pending = Path.Combine(dir, "pending-file-renames");
            // The earlier values are kept for Dispose, which restores them, removing a variable
            // that was unset before.
            oldState = Environment.GetEnvironmentVariable("HIP_INSTALLER_STATE");
            oldPending = Environment.GetEnvironmentVariable("HIP_PENDING_FILE_RENAMES");
            Environment.SetEnvironmentVariable("HIP_INSTALLER_STATE", state);
            Environment.SetEnvironmentVariable("HIP_PENDING_FILE_RENAMES", pending);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("HIP_INSTALLER_STATE", oldState);
            Environment.SetEnvironmentVariable("HIP_PENDING_FILE_RENAMES", oldPending);
            Directory.Delete(dir, true);
        }

        // What installutil hands the custom action: the command line's /action and the assembly's path.
        static MyInstaller Installer(string action, string assemblyPath)
        {
            MyInstaller installer = new MyInstaller();
            installer.Context = new InstallContext();
            installer.Context.Parameters["action"] = action;
            installer.Context.Parameters["assemblypath"] = assemblyPath;
            return installer;
        }

        static string AssemblyPath { get { return typeof(MyInstaller).Assembly.Location; } }

        string[] Installed()
        {
            // A name is the first tab-separated field of a state line, so "Driver\t/elsewhere/"
            // reads as Driver; no state file means nothing installed.
            return File.Exists(state) ? File.ReadAllLines(state).Select(l => l.Split('\t')[0]).ToArray() : new string[0];
        }

        [Fact]
        public void InstallRegistersTheFourComponentsInOrder()
        {
            Installer("install", AssemblyPath).Install(new Hashtable());

            Assert.Equal(Components, Installed());
            string folder = Path.GetDirectoryName(AssemblyPath) + "/";
            // Each line records the folder of the assembly, ending in a slash.
            Assert.All(File.ReadAllLines(state), l => Assert.EndsWith("\t" + folder, l));
        }

        [Fact]
        public void InstallRollsBackWhenAComponentFails()
        {
            // Driver is already recorded in another folder, so installing it fails partway.
            File.WriteAllText(state, "Driver\t/elsewhere/\n");

            InstallException e = Assert.Throws<InstallException>(() => Installer("install", AssemblyPath).Install(new Hashtable()));

            // Components recorded before the failure are rolled back, and none after it is added.
            Assert.DoesNotContain("LogonMonitor", Installed());
            Assert.DoesNotContain("NTService", Installed());
            Assert.DoesNotContain("SessionAnalyser", Installed());
        }

        [Fact]
        public void InstallIsRefusedWhileThePreviousVersionIsInstalled()
        {
            const string key = @"SYSTEM\CurrentControlSet\Services\ProcessSensor";
            // Remembers whether SYSTEM existed, so cleanup removes only the key, or the whole
            // SYSTEM tree CreateSubKey made.
            bool hadSystem = Registry.LocalMachine.OpenSubKey("SYSTEM") != null;
            Registry.LocalMachine.CreateSubKey(key).Close();
            try
            {
                InstallException e = Assert.Throws<InstallException>(() => Installer("install", AssemblyPath).Install(new Hashtable()));

                Assert.Contains("previous version", e.Message);
                // The install is refused before any component is recorded.
                Assert.Empty(Installed());
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(hadSystem ? key : "SYSTEM");
            }
        }

        [Fact]
        public void UninstallRemovesTheComponentsAndSchedulesTheFiles()
        {
            string app = Path.Combine(dir, "app");
            Directory.CreateDirectory(Path.Combine(app, "Data"));
            File.WriteAllText(Path.Combine(app, "service.log"), "log");
            File.WriteAllText(Path.Combine(app, "Data", "eventlog.bin"), "events");
            // The state Install fills is handed to Uninstall, as installutil does between the two.
            Hashtable saved = new Hashtable();
            Installer("install", AssemblyPath).Install(saved);

            // The assembly path points into app, so app is taken as the install folder.
            Installer("uninstall", Path.Combine(app, "InstallerHelper.dll")).Uninstall(saved);

            Assert.Empty(Installed());
            Assert.False(File.Exists(Path.Combine(app, "service.log")));
            Assert.False(Directory.Exists(Path.Combine(app, "Data")));
            // Trailing tabs are ignored; the files just deleted are also scheduled for deletion.
            string[] scheduled = File.ReadAllLines(pending).Select(l => l.TrimEnd('\t')).ToArray();
            Assert.Contains(app + "/service.log", scheduled);
            Assert.Contains(app + "/Data/eventlog.bin", scheduled);
            Assert.Contains(app + "/license.bin", scheduled);
            Assert.Contains(Environment.SystemDirectory + "/LogonMonitor.dll", scheduled);
            // The folder itself is scheduled last, after everything inside it.
            Assert.Equal(app, scheduled.Last());
        }
    }
}
