/*
 * Drives the decision path from a driver message to an answer: a context factory turns the message
 * into an ExecutionContext, OperationServiceFactory picks the service for it, and CheckRule fills
 * a response and says whether to prompt or save. ClearRules empties every rule list first, so the
 * running and security modes alone decide. Context is also used by the log and page tests to build
 * realistic entries. Each message comes from DriverMessages, whose host path every context is
 * expected to turn back into a drive path.
 */
using System;
using System.Collections.Generic;
using MinoNix.Hip.Globals;
using MinoNix.Hip.Workstation.Framework;
using Xunit;

namespace HipWorkstation.Tests
{
    public class DecisionTests
    {
        /// <summary>
        /// Submits an empty list for each of the five rule kinds, then fetches each kind back with
        /// the flag set. Tests call it first so that no rule stored by an earlier test decides the
        /// event.
        /// </summary>
        internal static void ClearRules()
        {
            Facade.Instance.SubmitRules(new List<LaunchedProcessRuleEntry>(), false);
            Facade.Instance.SubmitRules(new List<TerminatedProcessRuleEntry>(), false);
            Facade.Instance.SubmitRules(new List<ModifiedProcessRuleEntry>(), false);
            Facade.Instance.SubmitRules(new List<RegistryRuleEntry>(), false);
            Facade.Instance.SubmitRules(new List<WindowsHookRuleEntry>(), false);
            Facade.Instance.GetRules<LaunchedProcessRuleEntry>(true);
            Facade.Instance.GetRules<TerminatedProcessRuleEntry>(true);
            Facade.Instance.GetRules<ModifiedProcessRuleEntry>(true);
            Facade.Instance.GetRules<RegistryRuleEntry>(true);
            Facade.Instance.GetRules<WindowsHookRuleEntry>(true);
        }

        /// <summary>
        /// Maps a kind to its factory and message, each with its own request id from 1 to 5; any
        /// other string, including "hook", falls through to the Windows hook case.
        /// </summary>
        internal static ExecutionContext Context(string kind)
        {
            switch (kind)
            {
                case "create": return new CreateProcessContextFactory().CreateInstance(DriverMessages.CreateProcess(1));
                case "terminate": return new TerminateProcessContextFactory().CreateInstance(DriverMessages.TerminateProcess(2));
                case "modify": return new ProcessPairContextFactory().CreateInstance(DriverMessages.ModifyProcess(3));
                case "registry": return new RegistryContextFactory().CreateInstance(DriverMessages.Registry(4));
                default: return new WindowsHookContextFactory().CreateInstance(DriverMessages.WindowsHook(5));
            }
        }

        static DesktopRuntimeConfiguration Config(DesktopConsts.AntiHookRunningModes running, DesktopConsts.AntiHookSecurityModes security)
        {
            DesktopRuntimeConfiguration config = new DesktopRuntimeConfiguration();
            config.RunningMode = running;
            config.SecurityMode = security;
            return config;
        }

        /// <summary>
        /// Starts from a new response each time. CheckRule takes the context and the response by
        /// ref and may replace either; prompt and save come back through the out parameters.
        /// </summary>
        static DotNetUsermodeResponse Decide(ExecutionContext context, DesktopRuntimeConfiguration config, out bool prompt, out bool save)
        {
            DotNetUsermodeResponse response = new DotNetUsermodeResponse();
            OperationServiceFactory.Instance.GetOperationService(context).CheckRule(config, ref context, ref response, out prompt, out save);
            return response;
        }

        [Theory]
        [InlineData("create", typeof(CreateProcessContext))]
        [InlineData("terminate", typeof(TerminateProcessContext))]
        [InlineData("modify", typeof(ProcessPairContext))]
        [InlineData("registry", typeof(LoadAtStartupAppIsBeingInstalledRegistryContext))]
        [InlineData("hook", typeof(WindowsHookContext))]
        public void UnknownEventIsDecidedByTheModes(string kind, Type contextType)
        {
            ClearRules();
            ExecutionContext context = Context(kind);
            Assert.IsType(contextType, context);
            Assert.Equal(DriverMessages.Host, context.DriveBasedHostProcessName);
            bool prompt, save;

            // Normal running with Advanced security asks the user and stores nothing.
            Decide(context, Config(DesktopConsts.AntiHookRunningModes.Normal, DesktopConsts.AntiHookSecurityModes.Advanced), out prompt, out save);
            Assert.True(prompt);
            Assert.False(save);

            // HighSecurity denies an event no rule covers, without asking.
            DotNetUsermodeResponse response = Decide(context, Config(DesktopConsts.AntiHookRunningModes.Normal, DesktopConsts.AntiHookSecurityModes.HighSecurity), out prompt, out save);
            Assert.False(prompt);
            Assert.False(response.Allow);

            // LowRiskFriendlyEnvironment allows the same event without asking.
            response = Decide(context, Config(DesktopConsts.AntiHookRunningModes.Normal, DesktopConsts.AntiHookSecurityModes.LowRiskFriendlyEnvironment), out prompt, out save);
            Assert.False(prompt);
            Assert.True(response.Allow);

            // Fingerprint running answers without asking and marks the decision to be saved,
            // whatever the security mode.
            Decide(context, Config(DesktopConsts.AntiHookRunningModes.Fingerprint, DesktopConsts.AntiHookSecurityModes.Advanced), out prompt, out save);
            Assert.False(prompt);
            Assert.True(save);

            // AllowAll running neither asks nor saves.
            Decide(context, Config(DesktopConsts.AntiHookRunningModes.AllowAll, DesktopConsts.AntiHookSecurityModes.Advanced), out prompt, out save);
            Assert.False(prompt);
            Assert.False(save);
        }

        [Fact]
        public void DevicePathIsNamedByTheDriveOfItsOwnVolume()
        {
            // Switches the PebBasedSuspiciousProcessName flag from 1 to 0. Only the suspicious
            // process name carries the \??\C: prefix in this message, so the replacements below
            // change only the host path.
            string request = DriverMessages.WindowsHook(6).Replace("<PebBasedSuspiciousProcessName>1", "<PebBasedSuspiciousProcessName>0");
            Assert.Equal(DriverMessages.Host, new WindowsHookContextFactory().CreateInstance(
                request.Replace("\\??\\C:", "\\Device\\HarddiskVolume1")).DriveBasedHostProcessName);
            // Volume 10 has no drive letter here; it is not volume 1's drive.
            Assert.Equal(string.Empty, new WindowsHookContextFactory().CreateInstance(
                request.Replace("\\??\\C:", "\\Device\\HarddiskVolume10")).DriveBasedHostProcessName);
        }

        [Fact]
        public void AreaSwitchedOffAllowsWithoutPrompt()
        {
            ClearRules();
            // HighSecurity would deny everything without asking, so an allow can come only from
            // the switched-off area.
            DesktopRuntimeConfiguration config = Config(DesktopConsts.AntiHookRunningModes.Normal, DesktopConsts.AntiHookSecurityModes.HighSecurity);
            // Every area is kept except launching applications.
            config.DetectedAreas = DetectedAreas.All & ~DetectedAreas.LaunchingApps;
            bool prompt, save;
            Assert.True(Decide(Context("create"), config, out prompt, out save).Allow);
            Assert.False(prompt);
            // The hook area is still on, so HighSecurity still denies the hook event.
            Assert.False(Decide(Context("hook"), config, out prompt, out save).Allow);
        }
    }
}
