using MinoNix.Hip.Globals;

namespace MinoNix.Hip.Workstation.Framework
{
    /// <summary>
    /// Per-operation contract. CheckRule fills the response and reports whether to prompt and
    /// whether to save, and SaveRule stores the answer.
    /// </summary>
    public abstract class OperationService
    {
        public OperationService()
        {
        }

        public abstract void CheckRule(DesktopRuntimeConfiguration config, ref ExecutionContext context,            
            ref DotNetUsermodeResponse response, out bool promptUser, out bool saveRule);

        public abstract void SaveRule(ExecutionContext context, DotNetUsermodeResponse response);

        /// <summary>
        /// Decides with the rule found for the host, as the services decide: a changed host file
        /// asks again in normal mode unless new events are allowed (the fingerprint mode saves
        /// the answer); an inactive rule allows unless security is high.
        /// </summary>
        protected static void DecideByRule(DesktopRuntimeConfiguration config, ExecutionContext context, RuleEntry rule, string changedReason,
            ref DotNetUsermodeResponse response, out bool promptUser, out bool saveRule)
        {
            promptUser = false;
            saveRule = false;

            if (context.HashOfHostProcessFileContent != rule.HostProcessItem.HashOfProcessFileContent)
            {
                context.BuiltInRuleDescriptor.Reason = changedReason;

                promptUser = config.SecurityMode != DesktopConsts.AntiHookSecurityModes.LowRiskFriendlyEnvironment &&
                    config.RunningMode == DesktopConsts.AntiHookRunningModes.Normal;
                saveRule = config.RunningMode == DesktopConsts.AntiHookRunningModes.Fingerprint;
                response.RememberAnswer = saveRule;
            }
            else if (rule.RuleActive)
                response.Allow = rule.RuleAllowed;
            else
                response.Allow = config.SecurityMode != DesktopConsts.AntiHookSecurityModes.HighSecurity;
        }

        /// <summary>
        /// Decides a request no rule covers: allow all passes it, fingerprint saves it, and in
        /// normal mode advanced security asks, high security blocks and the low-risk mode allows.
        /// </summary>
        protected static void DecideWithoutRule(DesktopRuntimeConfiguration config, ref DotNetUsermodeResponse response, out bool promptUser, out bool saveRule)
        {
            promptUser = false;
            saveRule = config.RunningMode == DesktopConsts.AntiHookRunningModes.Fingerprint;

            if (config.RunningMode == DesktopConsts.AntiHookRunningModes.Normal)
            {
                promptUser = config.SecurityMode == DesktopConsts.AntiHookSecurityModes.Advanced;
                if (!promptUser)
                    response.Allow = config.SecurityMode == DesktopConsts.AntiHookSecurityModes.LowRiskFriendlyEnvironment;
            }
        }
    }
}
