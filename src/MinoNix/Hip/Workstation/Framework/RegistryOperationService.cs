/*
 * Answers registry-write checks. CheckRule allows every write when registry detection is off.
 * Otherwise it looks up the rule whose host path matches the writing process, ignoring case, and
 * hands the decision to the inherited DecideByRule or DecideWithoutRule. SaveRule runs once an
 * answer is to be kept: it creates or updates that host's rule and then submits the whole rule
 * list. The two methods share state only through the rule cache behind Facade.Instance.
 */
using System;
using System.Collections.Generic;

using MinoNix.Hip.Globals;
using MinoNix.Tools;

namespace MinoNix.Hip.Workstation.Framework
{
    /// <summary>
    /// Decides whether a process may write the registry to install a driver, a program that runs
    /// at startup or an AppInit DLL. Rules here are keyed on the writing process alone.
    /// </summary>
    public class RegistryOperationService : OperationService
    {
        /// <summary>
        /// Linear scan that returns the first rule whose host path equals the context's, ignoring
        /// case, or null when none does. With duplicate rules for one host, the earlier rule always
        /// wins.
        /// </summary>
        private static RegistryRuleEntry FindRule(IList<RegistryRuleEntry> rules, ExecutionContext context)
        {
            foreach (RegistryRuleEntry rule in rules)
            {
                if (context.DriveBasedHostProcessName.Equals(rule.HostDriveProcessName, StringComparison.InvariantCultureIgnoreCase))
                    return rule;
            }
            return null;
        }

        public override void CheckRule(DesktopRuntimeConfiguration config, ref ExecutionContext context,
            ref DotNetUsermodeResponse response, out bool promptUser, out bool saveRule)
        {
            promptUser = false;
            saveRule = false;

            // With the Registry flag clear nothing is looked up: the write is allowed, and
            // RememberAnswer is false so nothing is stored from this answer.
            if ((config.DetectedAreas & DetectedAreas.Registry) == 0)
            {
                response.Allow = true;
                response.RememberAnswer = false;
                return;
            }

            RegistryRuleEntry rule = FindRule(Facade.Instance.GetRules<RegistryRuleEntry>(false), context);
            if (rule != null)
                DecideByRule(config, context, rule, "The content of the process changing the registry has changed.", ref response, out promptUser, out saveRule);
            else
                DecideWithoutRule(config, ref response, out promptUser, out saveRule);
        }

        /// <summary>
        /// Stores the answer on the rule of this host, or on a new active one.
        /// </summary>
        public override void SaveRule(ExecutionContext context, DotNetUsermodeResponse response)
        {
            RegistryRuleEntry currentRule = FindRule(Facade.Instance.GetRules<RegistryRuleEntry>(true), context);

            if (currentRule == null)
            {
                // A new rule records the host's version, company, description and content hash, an
                // empty string after the process item, and the current time for both dates.
                FileVersionRetriever versionInfo = new FileVersionRetriever(context.DriveBasedHostProcessName);
                currentRule = new RegistryRuleEntry(true, response.Allow, true,
                    new ProcessItem(context.DriveBasedHostProcessName, versionInfo.Version, versionInfo.Company, versionInfo.Description, context.HashOfHostProcessFileContent), string.Empty,
                    DateTime.Now, DateTime.Now);
            }
            else
            {
                currentRule.RuleActive = true;
                currentRule.RuleAllowed = response.Allow;
            }

            bool isAttached;
            Facade.Instance.UpdateRuleInCache<RegistryRuleEntry>(currentRule, out isAttached);
            currentRule.ModifiedOn = DateTime.Now;
            // The host's hash is overwritten with the current one on every save, for new and
            // existing rules alike.
            currentRule.HostProcessItem.HashOfProcessFileContent = context.HashOfHostProcessFileContent;
            // The whole list is submitted back, not just this one rule.
            Facade.Instance.SubmitRules<RegistryRuleEntry>(Facade.Instance.GetRules<RegistryRuleEntry>(false), false);
        }
    }
}
