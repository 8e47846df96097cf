/*
 * Answers checks on one process ending another. CheckRule lets everything through when
 * TerminatingApps detection is off. Otherwise it takes the first saved rule for the same host that
 * either covers all subjects or names this subject, and passes the decision to the inherited
 * DecideByRule or DecideWithoutRule. SaveRule turns an answer into a rule; when that answer covers
 * all of the host's subjects, it first removes the host's other rules. Both methods expect the
 * context to be a TerminateProcessContext.
 */
using System;
using System.Collections.Generic;

using MinoNix.Hip.Globals;
using MinoNix.Tools;

namespace MinoNix.Hip.Workstation.Framework
{
    /// <summary>
    /// Decides whether one process (the host) may terminate another (the subject), from the saved
    /// rules, the running mode and the security mode.
    /// </summary>
    public class TerminateProcessOperationService : OperationService
    {
        /// <summary>
        /// Host paths must match, ignoring case; the subject path is compared only when the rule is
        /// not host-wide. For example, a host-wide rule for a.exe matches a.exe ending any process.
        /// </summary>
        private static bool Matches(TerminateProcessContext context, TerminatedProcessRuleEntry rule)
        {
            return context.DriveBasedHostProcessName.Equals(rule.HostDriveProcessName, StringComparison.InvariantCultureIgnoreCase) &&
                (rule.RuleValidForAllSubjects ||
                context.DriveBasedSubjectProcessName.Equals(rule.SubjectDriveProcessName, StringComparison.InvariantCultureIgnoreCase));
        }

        public override void CheckRule(DesktopRuntimeConfiguration config, ref ExecutionContext context,
            ref DotNetUsermodeResponse response, out bool promptUser, out bool saveRule)
        {
            promptUser = false;
            saveRule = false;

            TerminateProcessContext currentContext = context as TerminateProcessContext;

            if ((config.DetectedAreas & DetectedAreas.TerminatingApps) == 0)
            {
                response.Allow = true;
                response.RememberAnswer = false;
                return;
            }

            // Rules are tried in list order and the first match decides, so a specific rule listed
            // before a host-wide rule for the same host takes precedence over it, and the reverse.
            foreach (TerminatedProcessRuleEntry rule in Facade.Instance.GetRules<TerminatedProcessRuleEntry>(false))
            {
                if (Matches(currentContext, rule))
                {
                    DecideByRule(config, context, rule, "The content of the terminating process has changed.", ref response, out promptUser, out saveRule);
                    return;
                }
            }

            DecideWithoutRule(config, ref response, out promptUser, out saveRule);
        }

        /// <summary>
        /// Stores the answer on the first matching rule, or on a new one. A host-wide answer replaces
        /// every other rule of the host and stores an empty subject.
        /// </summary>
        public override void SaveRule(ExecutionContext context, DotNetUsermodeResponse response)
        {
            TerminateProcessContext currentContext = context as TerminateProcessContext;
            IList<TerminatedProcessRuleEntry> rules = Facade.Instance.GetRules<TerminatedProcessRuleEntry>(true);
            TerminatedProcessRuleEntry currentRule = null;
            List<object> replaced = new List<object>();

            // One pass does two jobs. The first matching rule is kept for updating, and, for a
            // host-wide answer, every other rule with the same host is collected by Id for
            // removal; the kept rule is never in that list.
            foreach (TerminatedProcessRuleEntry rule in rules)
            {
                if (currentRule == null && Matches(currentContext, rule))
                    currentRule = rule;
                else if (response.ApplyToAllForHost && currentContext.DriveBasedHostProcessName.Equals(rule.HostDriveProcessName, StringComparison.InvariantCultureIgnoreCase))
                    replaced.Add(rule.Id);
            }
            // The collected rules leave the cache before the kept rule is updated, so the list
            // submitted at the end no longer holds them.
            Facade.Instance.RemoveRulesFromCache<TerminatedProcessRuleEntry>(replaced.ToArray());

            FileVersionRetriever hostVersionInfo = new FileVersionRetriever(currentContext.DriveBasedHostProcessName);
            FileVersionRetriever subjectVersionInfo = new FileVersionRetriever(currentContext.DriveBasedSubjectProcessName);
            // A host-wide rule stores an all-empty subject, since Matches never reads the subject
            // of such a rule; otherwise the subject's path, version details and content hash are
            // stored.
            ProcessItem subjectItem = response.ApplyToAllForHost ?
                new ProcessItem(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty) :
                new ProcessItem(currentContext.DriveBasedSubjectProcessName, subjectVersionInfo.Version, subjectVersionInfo.Company,
                    subjectVersionInfo.Description, currentContext.HashOfSubjectProcessFileContent);

            if (currentRule == null)
            {
                currentRule = new TerminatedProcessRuleEntry(true, response.Allow, response.ApplyToAllForHost,
                    new ProcessItem(currentContext.DriveBasedHostProcessName, hostVersionInfo.Version, hostVersionInfo.Company,
                    hostVersionInfo.Description, currentContext.HashOfHostProcessFileContent), string.Empty,
                    DateTime.Now, DateTime.Now, subjectItem);
            }
            else
            {
                currentRule.RuleActive = true;
                currentRule.RuleAllowed = response.Allow;
                // An existing rule can switch between host-wide and subject-specific here, taking
                // the new subject item with it.
                currentRule.RuleValidForAllSubjects = response.ApplyToAllForHost;
                currentRule.SubjectProcessItem = subjectItem;
            }

            bool isAttached;
            Facade.Instance.UpdateRuleInCache<TerminatedProcessRuleEntry>(currentRule, out isAttached);
            currentRule.ModifiedOn = DateTime.Now;
            // The host's hash is refreshed on every save, for new and existing rules alike.
            currentRule.HostProcessItem.HashOfProcessFileContent = currentContext.HashOfHostProcessFileContent;
            // The whole rule list is submitted, carrying both the updated rule and the removals.
            Facade.Instance.SubmitRules<TerminatedProcessRuleEntry>(Facade.Instance.GetRules<TerminatedProcessRuleEntry>(false), false);
        }
    }
}
