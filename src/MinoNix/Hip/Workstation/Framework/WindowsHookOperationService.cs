/*
 * Decides on Windows hook requests, keyed only by the host process path. CheckRule allows
 * everything when the WindowsHooks area is off. Otherwise it uses the first saved
 * WindowsHookRuleEntry for the host and compares its stored host hash with the current file,
 * falling back to the running and security modes when no rule exists. SaveRule writes the answer
 * in the response into the matching rule or a new one, updates the Facade cache and submits the
 * reloaded list. Unlike the process-launch service, this one has no built-in rules and no subject.
 */
using System;
using System.Collections.Generic;

using MinoNix.Hip.Globals;
using MinoNix.Tools;

namespace MinoNix.Hip.Workstation.Framework
{
    public class WindowsHookOperationService : OperationService
    {
        /// <summary>
        /// Gives the same outputs as the launch service's CheckRule: Allow, RememberAnswer,
        /// promptUser and saveRule. The starting values are overwritten on every path. Example: a
        /// saved inactive rule with an unchanged hash under Advanced gives Allow true with no
        /// prompt.
        /// </summary>
        public override void CheckRule(DesktopRuntimeConfiguration config, ref ExecutionContext context,
            ref DotNetUsermodeResponse response, out bool promptUser, out bool saveRule)
        {
            bool isInRuleCache = false;
            
            promptUser = true;
            saveRule = false; 

            // Requires a WindowsHookContext, since any other type gives null here.
            WindowsHookContext currentContext = context as WindowsHookContext;
            
            if ((config.DetectedAreas & DetectedAreas.WindowsHooks) == 0)
            {
                response.Allow = true;
                response.RememberAnswer = false;
                promptUser = false;
                saveRule = false;
                return;
            }

            // Only the first rule whose host path matches, compared case-insensitively, is used,
            // because both branches break.
            IList<WindowsHookRuleEntry> rules = Facade.Instance.GetRules<WindowsHookRuleEntry>(false);
            
            foreach (WindowsHookRuleEntry rule in rules)
            {
                if (currentContext.DriveBasedHostProcessName.Equals(rule.HostDriveProcessName, StringComparison.InvariantCultureIgnoreCase))
                {                    
                    isInRuleCache = true;
                    
                    // A changed host file prompts only in Normal at Advanced or HighSecurity.
                    // Fingerprint saves the answer, and response.Allow is left as supplied.
                    if (currentContext.HashOfHostProcessFileContent != rule.HostProcessItem.HashOfProcessFileContent)
                    {
                        context.BuiltInRuleDescriptor.Reason = "The content of the calling process has changed.";

                        promptUser = (config.SecurityMode == DesktopConsts.AntiHookSecurityModes.Advanced || config.SecurityMode == DesktopConsts.AntiHookSecurityModes.HighSecurity) &&
                            config.RunningMode == DesktopConsts.AntiHookRunningModes.Normal;
                        saveRule = config.RunningMode == DesktopConsts.AntiHookRunningModes.Fingerprint;
                        response.RememberAnswer = saveRule;
                        break;
                    }
                    else
                    {
                        // response.RememberAnswer is not set in this branch.
                        promptUser = false;
                        saveRule = false;

                        // An inactive rule allows the hook unless security is HighSecurity.
                        if (rule.RuleActive)
                            response.Allow = rule.RuleAllowed;
                        else
                            response.Allow = !(config.SecurityMode == DesktopConsts.AntiHookSecurityModes.HighSecurity);

                        break;
                    }                            
                }
            }

            // AllowAll returns without prompting or saving, and Fingerprint has SaveRule
            // record the hook.
            if (!isInRuleCache)
            {
                // Allow is left as supplied in both the AllowAll and Fingerprint branches.
                if (config.RunningMode == DesktopConsts.AntiHookRunningModes.AllowAll)
                {
                    promptUser = false;
                    saveRule = false;
                    return;
                }
                else if (config.RunningMode == DesktopConsts.AntiHookRunningModes.Fingerprint)
                {
                    promptUser = false;
                    saveRule = true;
                    return;
                }

                // saveRule is always false here, since Fingerprint returned above.
                promptUser = config.RunningMode == DesktopConsts.AntiHookRunningModes.Normal &&
                    config.SecurityMode == DesktopConsts.AntiHookSecurityModes.Advanced;
                saveRule = config.RunningMode == DesktopConsts.AntiHookRunningModes.Fingerprint;
                response.RememberAnswer = saveRule;

                // When there is a prompt (Normal at Advanced), Allow is left for the user's
                // answer.
                if (!promptUser)
                {
                    saveRule = false;

                    // Without a prompt, LowRiskFriendlyEnvironment and Advanced allow and
                    // HighSecurity denies. Other values leave response.Allow unchanged.
                    if (config.SecurityMode == DesktopConsts.AntiHookSecurityModes.LowRiskFriendlyEnvironment)
                    {
                        response.Allow = true;
                        return;
                    }
                    else if (config.SecurityMode == DesktopConsts.AntiHookSecurityModes.HighSecurity)
                    {
                        response.Allow = false;
                        return;
                    }
                    else if (config.SecurityMode == DesktopConsts.AntiHookSecurityModes.Advanced)
                    {
                        // Advanced can reach this point only under a running mode other than
                        // Normal, AllowAll and Fingerprint.
                        response.Allow = true;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Only the host is recorded. A new rule is active, takes Allow from the response, passes
        /// true as its third constructor argument, and stores the host's version information and
        /// hash. An existing rule keeps its other fields and has only RuleActive and RuleAllowed
        /// updated.
        /// </summary>
        public override void SaveRule(ExecutionContext context, DotNetUsermodeResponse response)
        {
            WindowsHookContext currentContext = context as WindowsHookContext;
            // Rules are read with true here, unlike in CheckRule.
            IList<WindowsHookRuleEntry> rules = Facade.Instance.GetRules<WindowsHookRuleEntry>(true);
            WindowsHookRuleEntry currentRule = null;

            foreach (WindowsHookRuleEntry rule in rules)
            {
                if (currentContext.DriveBasedHostProcessName.Equals(rule.HostDriveProcessName, StringComparison.InvariantCultureIgnoreCase))
                {
                    currentRule = rule;
                    break;
                }
            }

            FileVersionRetriever versionInfo = new FileVersionRetriever(currentContext.DriveBasedHostProcessName);

            if (currentRule == null)
            {
                currentRule = new WindowsHookRuleEntry(true, response.Allow, true,
                    new ProcessItem(currentContext.DriveBasedHostProcessName, versionInfo.Version, versionInfo.Company, versionInfo.Description, currentContext.HashOfHostProcessFileContent), string.Empty,
                    DateTime.Now, DateTime.Now);
            }
            else
            {
                currentRule.RuleActive = true;
                currentRule.RuleAllowed = response.Allow;
            }

            bool isAttached;

            // After the cache update the list is read again with false, and that list is
            // submitted. ModifiedOn and the host hash are set on the rule object between the two
            // calls, which refreshes the hash CheckRule compares.
            Facade.Instance.UpdateRuleInCache<WindowsHookRuleEntry>(currentRule, out isAttached);
            rules = Facade.Instance.GetRules<WindowsHookRuleEntry>(false);
            currentRule.ModifiedOn = DateTime.Now;
            currentRule.HostProcessItem.HashOfProcessFileContent = currentContext.HashOfHostProcessFileContent;
            Facade.Instance.SubmitRules<WindowsHookRuleEntry>(rules, false);
        }
    }
}
