/*
 * These tests drive the workstation service held by ServiceFixture.Data through its byte-array
 * interface, using BinaryFormatter to turn values into bytes on the way in and back into objects
 * on the way out. They cover the runtime configuration, rule lists, the process snapshot,
 * running-process analysis, termination and the driver-loaded check. Every test shares the same
 * service instance, so snapshot and rule state outlive a single test, and each test resets what it
 * depends on first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using MinoNix.Hip.Workstation.Framework;
using MinoNix.Serialisation;
using Xunit;

namespace HipWorkstation.Tests
{
    public class ServiceTests
    {
        /// <summary>
        /// Turns a service reply back into a typed object; it is the inverse of Bytes, so a
        /// submitted value and a returned one go through the same format.
        /// </summary>
        static T Read<T>(byte[] bytes)
        {
            return SerialisationUtil.DeserialiseFromByteArrayUsingBinaryFormatter<T>(bytes);
        }

        static byte[] Bytes<T>(T value)
        {
            return SerialisationUtil.SerialiseToByteArrayUsingBinaryFormatter(value);
        }

        [Fact]
        public void ConfigurationIsSetAndReadBackKeepingTheInstallDate()
        {
            byte[] bytes;
            Assert.True(ServiceFixture.Data.GetRuntimeConfiguration(out bytes));
            DesktopRuntimeConfiguration config = Read<DesktopRuntimeConfiguration>(bytes);
            DateTime installDate = config.InstallDate;
            // Both fields are changed, but only RunningMode should persist; the reads below show
            // that the service keeps the InstallDate it already had.
            config.RunningMode = DesktopConsts.AntiHookRunningModes.AllowAll;
            config.InstallDate = DateTime.Now.AddYears(5);
            Assert.True(ServiceFixture.Data.SetRuntimeConfiguration(Bytes(config)));

            Assert.True(ServiceFixture.Data.GetRuntimeConfiguration(out bytes));
            Assert.Equal(DesktopConsts.AntiHookRunningModes.AllowAll, Read<DesktopRuntimeConfiguration>(bytes).RunningMode);
            Assert.Equal(installDate, Read<DesktopRuntimeConfiguration>(bytes).InstallDate);
            // Bytes that do not deserialise into a configuration make the call return false rather
            // than throw.
            Assert.False(ServiceFixture.Data.SetRuntimeConfiguration(new byte[] { 1, 2, 3 }));
        }

        [Fact]
        public void RulesAreSubmittedAndReadBackThroughTheService()
        {
            // Clears earlier rules so that Assert.Single below sees only the rule submitted here.
            DecisionTests.ClearRules();
            ProcessItem host = new ProcessItem(DriverMessages.Host, "1.0", "Company", "Shell", "hash");
            List<RegistryRuleEntry> rules = new List<RegistryRuleEntry> { new RegistryRuleEntry(true, true, true, host, "notes", DateTime.Now, DateTime.Now) };
            Assert.True(ServiceFixture.Data.SubmitListOfRulesFor<RegistryRuleEntry>(Bytes<IList<RegistryRuleEntry>>(rules), false));
            // The rule file is read as UTF-16 text, and the notes string must not appear in it.
            Assert.DoesNotContain("notes", File.ReadAllText(FileNameRuleEntry.GetFileName<RegistryRuleEntry>(), System.Text.Encoding.Unicode));

            byte[] bytes;
            Assert.True(ServiceFixture.Data.GetListOfRulesFor<RegistryRuleEntry>(out bytes));
            Assert.Equal(DriverMessages.Host, Assert.Single(Read<IList<RegistryRuleEntry>>(bytes)).HostDriveProcessName);

            // A rule file that cannot be written is reported as not saved.
            string file = FileNameRuleEntry.GetFileName<RegistryRuleEntry>();
            File.Delete(file);
            // A directory now sits at the rule file's path, so the next save cannot write the
            // file.
            Directory.CreateDirectory(file);
            try
            {
                Assert.False(ServiceFixture.Data.SubmitListOfRulesFor<RegistryRuleEntry>(Bytes<IList<RegistryRuleEntry>>(rules), false));
            }
            finally
            {
                // Removing the directory keeps other tests from failing on the rule path.
                Directory.Delete(file);
            }
        }

        [Fact]
        public void SnapshotIsTakenAndProgramsAreAddedOnce()
        {
            byte[] bytes;
            Assert.True(ServiceFixture.Data.TakeAProcessSnapshot());
            Assert.True(ServiceFixture.Data.GetProcessSnapshot(out bytes));
            SortableBindingList<AnalysedProcessItem> snapshot = Read<SortableBindingList<AnalysedProcessItem>>(bytes);
            Assert.Contains(snapshot, item => item.ProcessId == Process.GetCurrentProcess().Id);

            // An empty snapshot is submitted so that the count at the end reflects only the
            // programs added below.
            snapshot.Clear();
            Assert.True(ServiceFixture.Data.SubmitProcessSnapshot(Bytes(snapshot)));
            Assert.True(ServiceFixture.Data.SubmitApplication("/bin/true"));
            // Submitting the same path a second time returns false, so a program is added only
            // once.
            Assert.False(ServiceFixture.Data.SubmitApplication("/bin/true"));
            Assert.False(ServiceFixture.Data.SubmitApplication("/no/such/program"));
            ServiceFixture.Data.GetProcessSnapshot(out bytes);
            // One entry remains: the single successful submission of /bin/true.
            Assert.Single(Read<SortableBindingList<AnalysedProcessItem>>(bytes));
        }

        [Fact]
        public void RunningProcessesCarryTheSnapshotFlagAndCanBeTerminated()
        {
            byte[] bytes;
            // The snapshot is reduced to just /usr/bin/sleep, so the sleep process is flagged as
            // known and the tail process is not.
            ServiceFixture.Data.SubmitProcessSnapshot(Bytes(new SortableBindingList<AnalysedProcessItem>()));
            ServiceFixture.Data.SubmitApplication("/usr/bin/sleep");
            using (Process unknown = Process.Start("/usr/bin/tail", "-f /dev/null"))
            using (Process known = Process.Start("/usr/bin/sleep", "300"))
            {
                Assert.True(ServiceFixture.Data.GetListOfRunningProcessesBeingAnalysed(out bytes));
                SortableBindingList<AnalysedProcessItem> running = Read<SortableBindingList<AnalysedProcessItem>>(bytes);
                Assert.False(Assert.Single(running, item => item.ProcessId == unknown.Id).InSnapshotList);
                Assert.True(Assert.Single(running, item => item.ProcessId == known.Id).InSnapshotList);

                Assert.True(ServiceFixture.Data.TerminateApplications(0, new[] { unknown.Id, known.Id }));
                Assert.True(unknown.WaitForExit(5000));
                Assert.True(known.WaitForExit(5000));
                // With the first argument set to 1, terminating the process that has already
                // exited returns false.
                Assert.False(ServiceFixture.Data.TerminateApplications(1, new[] { unknown.Id }));
            }
        }

        [Fact]
        public void DriverIsLoadedWhileTheStandInRuns()
        {
            string spool = Path.Combine(Path.GetTempPath(), "hipdriver-" + Guid.NewGuid());
            Directory.CreateDirectory(spool);
            // The variable points the driver check at a temporary spool directory, whose "loaded"
            // file holds a process id.
            Environment.SetEnvironmentVariable("HIP_DRIVER_SPOOL", spool);
            try
            {
                // There is no "loaded" file yet, so the driver reports as not loaded.
                Assert.False(ServiceFixture.Data.IsDriverLoaded());
                File.WriteAllText(Path.Combine(spool, "loaded"), Process.GetCurrentProcess().Id + "\n");
                // The file names this test's own live process, so the check passes.
                Assert.True(ServiceFixture.Data.IsDriverLoaded());
                File.WriteAllText(Path.Combine(spool, "loaded"), "999999999\n");
                // An id that the test expects to belong to no running process makes the check fail
                // again.
                Assert.False(ServiceFixture.Data.IsDriverLoaded());
            }
            finally
            {
                // The variable is cleared before the directory is deleted, so later tests do not
                // use the removed spool.
                Environment.SetEnvironmentVariable("HIP_DRIVER_SPOOL", null);
                Directory.Delete(spool, true);
            }
        }
    }
}
