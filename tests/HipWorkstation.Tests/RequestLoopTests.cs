/*
 * Tests the request loop end to end through a spool folder. DriverSpool starts a LoadFramework
 * loop on a fresh temp folder named by HIP_DRIVER_SPOOL. Requests are dropped into requests/ and
 * the answer is polled from replies/. SetModes rewrites the runtime configuration held by
 * ServiceFixture before requests are sent, and the resulting rules and event log are then read
 * back through Facade. Intercept runs hipdriver.sh under bash against its own spool, so a request
 * also passes through the script. Rule files, the event log, GUI registrations and the environment
 * variable are all process-wide, so each test clears rules and log itself.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using MinoNix.Enforce.Desktop.InteractiveService;
using MinoNix.Hip.Globals;
using MinoNix.Hip.Workstation.GUI;
using MinoNix.Hip.Workstation.Framework;
using MinoNix.Serialisation;
using MinoNix.Tools;
using Xunit;

namespace HipWorkstation.Tests
{
    /// <summary>
    /// The driver's side of a spool folder that one running request loop serves, as
    /// stubs/driver/hipdriver.sh uses it.
    /// </summary>
    sealed class DriverSpool : IDisposable
    {
        /// <summary>
        /// Each instance gets its own GUID-named folder under the temp path, so the spools of
        /// successive tests never share request or reply files.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "hipdriver-" + Guid.NewGuid());
        readonly LoadFramework _loop = new LoadFramework();

        public DriverSpool()
        {
            Directory.CreateDirectory(Path.Combine(Folder, "requests"));
            Directory.CreateDirectory(Path.Combine(Folder, "replies"));
            // The environment variable is process-wide, so two DriverSpool instances alive at once
            // would overwrite each other's folder; Dispose clears it again.
            Environment.SetEnvironmentVariable("HIP_DRIVER_SPOOL", Folder);
            _loop.Start();
        }

        /// <summary>
        /// Queues the request and returns the loop's reply to its RequestId.
        /// </summary>
        public string Send(string request)
        {
            // The id comes from the first <RequestId> element and names both the request and the
            // reply file; for example, id 11 gives requests/11.req and replies/11.reply.
            string id = Regex.Match(request, "<RequestId>(\\d+)</RequestId>").Groups[1].Value;
            string queued = Path.Combine(Folder, "requests", id);
            // Writing under .tmp and then renaming to .req means a complete .req file appears in
            // one step, never a half-written one.
            File.WriteAllText(queued + ".tmp", request);
            File.Move(queued + ".tmp", queued + ".req");
            string reply = Path.Combine(Folder, "replies", id + ".reply");
            // Polls up to 1200 times at 50 ms, about 60 seconds; if no reply appears, ReadAllText
            // throws and the test fails there.
            for (int i = 0; i < 1200 && !File.Exists(reply); i++)
                Thread.Sleep(50);
            string text = File.ReadAllText(reply);
            // Removing the reply keeps replies/ empty, so a later request reusing the same id
            // cannot read this answer.
            File.Delete(reply);
            return text;
        }

        public bool Allows(string request)
        {
            // This is a plain substring test; a reply such as
            // "<RequestId>11</RequestId><Allow>1</Allow>" counts as allowed.
            return Send(request).Contains("<Allow>1</Allow>");
        }

        public void Dispose()
        {
            // The loop is stopped before its folder is deleted and the variable cleared.
            _loop.Stop();
            Environment.SetEnvironmentVariable("HIP_DRIVER_SPOOL", null);
            Directory.Delete(Folder, true);
        }
    }

    public class RequestLoopTests
    {
        /// <summary>
        /// Round-trips the stored configuration through BinaryFormatter bytes: read it, set both
        /// modes, turn logging on and write it back. The detection areas are then set directly on
        /// the house keeper's in-memory configuration, after that write.
        /// </summary>
        internal static void SetModes(DesktopConsts.AntiHookRunningModes running, DesktopConsts.AntiHookSecurityModes security)
        {
            byte[] bytes;
            ServiceFixture.Data.GetRuntimeConfiguration(out bytes);
            DesktopRuntimeConfiguration config = SerialisationUtil.DeserialiseFromByteArrayUsingBinaryFormatter<DesktopRuntimeConfiguration>(bytes);
            config.RunningMode = running;
            config.SecurityMode = security;
            config.LoggingEnabled = true;
            ServiceFixture.Data.SetRuntimeConfiguration(SerialisationUtil.SerialiseToByteArrayUsingBinaryFormatter(config));
            // Past the beta's expiry the service detects nothing; the test switches detection on.
            ServiceHouseKeeper.Instance.RuntimeConfiguration.DetectedAreas = DetectedAreas.All;
        }

        /// <summary>
        /// Builds an operation tag followed by the message body, each with its own RequestId from
        /// 11 to 15. Any name not listed falls through to WindowsHook, the same fallthrough that
        /// RuleCount uses.
        /// </summary>
        static string Request(string operation)
        {
            switch (operation)
            {
                case "CreateProcess": return "<Operation>CreateProcess</Operation>" + DriverMessages.CreateProcess(11);
                case "TerminateProcess": return "<Operation>TerminateProcess</Operation>" + DriverMessages.TerminateProcess(12);
                case "ModifyProcess": return "<Operation>ModifyProcess</Operation>" + DriverMessages.ModifyProcess(13);
                case "Registry": return "<Operation>Registry</Operation>" + DriverMessages.Registry(14);
                default: return "<Operation>WindowsHook</Operation>" + DriverMessages.WindowsHook(15);
            }
        }

        /// <summary>
        /// Counts the saved rules of the type that belongs to the operation, so each theory case
        /// checks only its own rule file.
        /// </summary>
        static int RuleCount(string operation)
        {
            switch (operation)
            {
                case "CreateProcess": return Facade.Instance.GetRules<LaunchedProcessRuleEntry>(true).Count;
                case "TerminateProcess": return Facade.Instance.GetRules<TerminatedProcessRuleEntry>(true).Count;
                case "ModifyProcess": return Facade.Instance.GetRules<ModifiedProcessRuleEntry>(true).Count;
                case "Registry": return Facade.Instance.GetRules<RegistryRuleEntry>(true).Count;
                default: return Facade.Instance.GetRules<WindowsHookRuleEntry>(true).Count;
            }
        }

        /// <summary>
        /// Polls up to 100 times at 50 ms, about 5 seconds, until at least count entries exist. It
        /// returns the last list read even when that list is still short, so the caller's assertion
        /// reports the shortfall.
        /// </summary>
        internal static List<EventEntry> WaitForLog(int count)
        {
            List<EventEntry> log = Facade.Instance.GetEventLog();
            for (int i = 0; i < 100 && log.Count < count; i++)
            {
                Thread.Sleep(50);
                log = Facade.Instance.GetEventLog();
            }
            return log;
        }

        /// <summary>
        /// Fingerprint mode allows the request, saves one rule and logs one entry. Normal mode then
        /// allows the same request without saving another rule, and the log grows to two entries.
        /// </summary>
        [Theory]
        [InlineData("CreateProcess")]
        [InlineData("TerminateProcess")]
        [InlineData("ModifyProcess")]
        [InlineData("Registry")]
        [InlineData("WindowsHook")]
        public void FingerprintSavesWhatItSeesAndLaterRequestsFollowTheRule(string operation)
        {
            // Rules and log are shared by all tests, so both are emptied before counting.
            DecisionTests.ClearRules();
            Facade.Instance.DeleteLog();

            using (DriverSpool driver = new DriverSpool())
            {
                SetModes(DesktopConsts.AntiHookRunningModes.Fingerprint, DesktopConsts.AntiHookSecurityModes.HighSecurity);
                Assert.True(driver.Allows(Request(operation)));
                Assert.Equal(1, RuleCount(operation));
                EventEntry logged = Assert.Single(WaitForLog(1));
                Assert.Equal(DriverMessages.Host, logged.Host);
                Assert.True(logged.Response.Allow);

                // The rule count stays at 1 here, which shows that the rule saved in Fingerprint
                // mode decided the request.
                SetModes(DesktopConsts.AntiHookRunningModes.Normal, DesktopConsts.AntiHookSecurityModes.HighSecurity);
                Assert.True(driver.Allows(Request(operation)));
                Assert.Equal(1, RuleCount(operation));
                Assert.Equal(2, WaitForLog(2).Count);
            }
        }

        /// <summary>
        /// Checks that with no GUI registered, Advanced mode still allows a request, and that an
        /// operation the loop does not know is allowed too.
        /// </summary>
        [Fact]
        public void RequestPassesWithNoGuiToAskAndForAnUnknownOperation()
        {
            DecisionTests.ClearRules();
            using (DriverSpool driver = new DriverSpool())
            {
                // Advanced asks the user; with no GUI registered the request passes.
                foreach (var gui in ServiceHouseKeeper.Instance.RegisteredGuis)
                    ServiceFixture.Registration.UnregisterGUI(gui.GuiSessionId, gui.GuiProcessId);
                SetModes(DesktopConsts.AntiHookRunningModes.Normal, DesktopConsts.AntiHookSecurityModes.Advanced);
                // The reply carries only the echoed RequestId, 11 from Request, and the allow
                // flag.
                Assert.Equal("<RequestId>11</RequestId><Allow>1</Allow>", driver.Send(Request("CreateProcess")));
                // The loop removes the .req file it has handled.
                Assert.Empty(Directory.GetFiles(Path.Combine(driver.Folder, "requests")));
                // A request that was allowed without anyone being asked saves no rule.
                Assert.Equal(0, RuleCount("CreateProcess"));
                Assert.True(driver.Allows("<Operation>Unknown</Operation><RequestId>1</RequestId>"));
            }
        }

        /// <summary>
        /// OnDeserialized sets the static Made flag, so any deserialisation of this type anywhere
        /// in the process can be seen afterwards.
        /// </summary>
        [Serializable]
        class DeserialisationMarker
        {
            public static bool Made;

            [OnDeserialized]
            void Deserialised(StreamingContext context)
            {
                Made = true;
            }
        }

        /// <summary>
        /// Feeds bytes of a foreign serialisable type to PromptUser and to the settings file
        /// reader. PromptUser must return false and the reader must return null, and Made staying
        /// false shows that neither of them built the object.
        /// </summary>
        [Fact]
        public void PromptAndSettingsAreReadOnlyFromTheProductsOwnTypes()
        {
            // Made is static and outlives earlier tests, so it is reset first.
            DeserialisationMarker.Made = false;
            byte[] other = SerialisationUtil.SerialiseToByteArrayUsingBinaryFormatter(new DeserialisationMarker());
            // A well-formed response is passed by ref, so only the prompt bytes are foreign.
            byte[] response = SerialisationUtil.SerialiseToByteArrayUsingBinaryFormatter(new DotNetUsermodeResponse());
            Assert.False(new DesktopInteractiveObject().PromptUser(other, ref response, string.Empty));
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, other);
            Assert.Null(SerialisationUtil.DeserialiseFromFileUsingBinaryFormatter<WorkstationFrontendSettings>(file));
            File.Delete(file);
            Assert.False(DeserialisationMarker.Made);
        }

        /// <summary>
        /// The alert description is RTF, where braces delimit groups. Loading it into a RichTextBox
        /// and reading Text checks that the braces in the path show up as ordinary characters.
        /// </summary>
        [Fact]
        public void AlertShowsAProgramPathWithBracesAsItIs()
        {
            string subject = "/tmp/{hip}/ls";
            // Puts a brace-containing path in place of the message's usual subject before the
            // context is built.
            MinoNix.Hip.Workstation.Framework.ExecutionContext context = new TerminateProcessContextFactory().CreateInstance(
                DriverMessages.TerminateProcess(21).Replace(DriverMessages.Subject, subject));
            using (RichTextBox alertText = new RichTextBox())
            {
                alertText.Rtf = EventEnvelopeFactory.Instance.CreateInstance(context).Description;
                Assert.Contains(subject, alertText.Text);
            }
        }

        /// <summary>
        /// The driver stand-in intercepts one request ("hipdriver.sh request ...") while a request
        /// loop serves its spool folder, as the service does; true when it was allowed.
        /// </summary>
        internal static bool Intercept(string operation, string host, string subject)
        {
            // Each call gets its own spool and loop, so decisions made in one call do not share
            // files with the next.
            using (DriverSpool spool = new DriverSpool())
            {
                // The script path is resolved two levels above the test binaries' base directory.
                string driverStandIn = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "stubs", "driver", "hipdriver.sh");
                // Arguments are joined with single spaces and not quoted, so host and subject
                // paths must contain no spaces.
                ProcessStartInfo start = new ProcessStartInfo("bash", string.Join(" ", driverStandIn, "request", operation, host, subject));
                start.UseShellExecute = false;
                start.RedirectStandardOutput = true;
                // The child process gets the spool folder explicitly, matching the value the
                // DriverSpool constructor put in this process's environment.
                start.EnvironmentVariables["HIP_DRIVER_SPOOL"] = spool.Folder;
                using (Process driver = Process.Start(start))
                {
                    // All output is read before WaitForExit, so the child cannot block on a full
                    // output pipe while the test waits for it to exit.
                    string decision = driver.StandardOutput.ReadToEnd();
                    driver.WaitForExit();
                    Assert.Equal(0, driver.ExitCode);
                    // The decision is read from the end of the script's output, which must end
                    // with ": allowed" and a newline.
                    return decision.EndsWith(": allowed\n");
                }
            }
        }

        [Fact]
        public void ChangedContentOfAProgramWithARuleIsNoticed()
        {
            DecisionTests.ClearRules();
            Facade.Instance.DeleteLog();
            // Works on a private copy of head, so its content can be changed without touching the
            // system file.
            string copy = Path.Combine(Path.GetTempPath(), "head-" + Guid.NewGuid());
            File.Copy("/usr/bin/head", copy);
            try
            {
                SetModes(DesktopConsts.AntiHookRunningModes.Fingerprint, DesktopConsts.AntiHookSecurityModes.HighSecurity);
                Assert.True(Intercept("CreateProcess", "/usr/bin/bash", copy));
                LaunchedProcessRuleEntry rule = Assert.Single(Facade.Instance.GetRules<LaunchedProcessRuleEntry>(true));
                // The saved rule records the MD5 of the copy's content at the time it was
                // fingerprinted.
                Assert.Equal(Md5ManagedHelper.EncodeFileContent(copy), rule.SubjectProcessItem.HashOfProcessFileContent);

                // With a rule for the program, only a changed content saves it again, with the new
                // answer in force on a rule the user had switched off and set to block.
                rule.RuleActive = false;
                rule.RuleAllowed = false;
                Facade.Instance.SubmitRules(new List<LaunchedProcessRuleEntry> { rule }, false);
                // The rules are read back after submitting and before the content of the copy is
                // changed.
                Facade.Instance.GetRules<LaunchedProcessRuleEntry>(true);
                // Appending one byte changes the content hash.
                File.AppendAllText(copy, "x");
                Assert.True(Intercept("CreateProcess", "/usr/bin/bash", copy));
                // The second log entry is the one for the changed program, and it is marked as
                // saving a rule.
                Assert.True(WaitForLog(2)[1].SaveRule);
                rule = Assert.Single(Facade.Instance.GetRules<LaunchedProcessRuleEntry>(true));
                Assert.Equal(Md5ManagedHelper.EncodeFileContent(copy), rule.SubjectProcessItem.HashOfProcessFileContent);
                // A single rule remains, with the new hash, and it is active and allowing again.
                Assert.True(rule.RuleActive && rule.RuleAllowed);
            }
            finally
            {
                File.Delete(copy);
            }
        }

        /// <summary>
        /// Shared setup: empty rules and log, Normal running mode with Advanced security, and every
        /// GUI unregistered so no one can be asked.
        /// </summary>
        static void AdvancedWithNoGuiAndNoRules()
        {
            DecisionTests.ClearRules();
            Facade.Instance.DeleteLog();
            SetModes(DesktopConsts.AntiHookRunningModes.Normal, DesktopConsts.AntiHookSecurityModes.Advanced);
            foreach (var registered in ServiceHouseKeeper.Instance.RegisteredGuis)
                ServiceFixture.Registration.UnregisterGUI(registered.GuiSessionId, registered.GuiProcessId);
        }

        /// <summary>
        /// The subject sits in a made-up folder, so only its file name can match the built-in rule;
        /// the log text names host and subject by file name alone.
        /// </summary>
        [Fact]
        public void BuiltInRuleKnowsAProgramOfThisMachineByItsFileName()
        {
            AdvancedWithNoGuiAndNoRules();
            Assert.False(Intercept("CreateProcess", "/usr/bin/bash", "/opt/x/IceSword.exe"));
            Assert.Equal("bash has been blocked from launching IceSword.exe", Assert.Single(WaitForLog(1)).EventDescription);
        }

        [Fact]
        public void EventLogSaysWhetherTheUserWasAskedAndTheAnswerStored()
        {
            AdvancedWithNoGuiAndNoRules();
            // No GUI to ask: the request passes, unasked.
            Assert.True(Intercept("CreateProcess", "/usr/bin/bash", "/usr/bin/ls"));
            EventEntry unasked = Assert.Single(WaitForLog(1));
            Assert.False(unasked.PromptUser);
            Assert.False(unasked.SaveRule);

            new DesktopInteractiveService();
            uint pid = (uint)System.Diagnostics.Process.GetCurrentProcess().Id;
            // Registers GUI session 1 for this test process, so the service now has someone to
            // ask.
            ServiceFixture.Registration.RegisterGUI(1, pid, IntPtr.Zero);

            string hostOption = null;
            // Acts as the user on a separate thread. It polls up to 600 times at 100 ms, about 60
            // seconds, for a FormAlert whose handle exists, then answers it, while the test thread
            // is blocked in Intercept.
            Thread user = new Thread(delegate ()
            {
                for (int i = 0; i < 600; i++)
                {
                    Thread.Sleep(100);
                    foreach (Form form in Application.OpenForms)
                    {
                        if (form is FormAlert && form.IsHandleCreated)
                        {
                            // The alert's controls belong to its UI thread, so they are read and
                            // clicked through Invoke.
                            form.Invoke((MethodInvoker)delegate
                            {
                                hostOption = form.Controls.Find("chkAllowOrBlockForHost", true)[0].Text;
                                ((CheckBox)form.Controls.Find("chkRememberAnswer", true)[0]).Checked = true;
                                ((Button)form.Controls.Find("btnBlock", true)[0]).PerformClick();
                            });
                            // Only the first alert found is answered; after that the thread ends.
                            return;
                        }
                    }
                }
            });
            user.Start();
            try
            {
                // Blocked because the simulated user pressed Block.
                Assert.False(Intercept("CreateProcess", "/usr/bin/bash", "/usr/bin/ls"));
                Assert.Equal("Allow/Block bash to launch ANY program", hostOption);
                // Ticking the remember box saved the answer as a single blocking rule.
                Assert.False(Assert.Single(Facade.Instance.GetRules<LaunchedProcessRuleEntry>(true)).RuleAllowed);
                EventEntry answered = WaitForLog(2)[1];
                Assert.True(answered.PromptUser);
                Assert.True(answered.SaveRule);
            }
            finally
            {
                // Joining in finally keeps the user thread from outliving the test before the GUI
                // registration is removed.
                user.Join();
                ServiceFixture.Registration.UnregisterGUI(1, pid);
            }
        }
    }
}
