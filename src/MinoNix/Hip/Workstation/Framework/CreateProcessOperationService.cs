/*
 * Decides whether one process may start another. CheckRule works through four stages in order, and
 * the first that decides ends the call: the LaunchingApps area switch, the built-in rules, the
 * saved LaunchedProcessRuleEntry rules held by the Facade cache, and a fallback on the running and
 * security modes. Its decision comes back through response.Allow, response.RememberAnswer and the
 * promptUser and saveRule outputs, which the caller acts on. SaveRule turns the answer in a
 * response into a rule and stores it in the cache. Both methods use the same host and subject
 * match, so a rule written by SaveRule is the one CheckRule finds for the same pair.
 */
using System;
using System.Collections.Generic;
using System.IO;

using MinoNix.Hip.Globals;
using MinoNix.Tools;

namespace MinoNix.Hip.Workstation.Framework
{
    /// <summary>
    /// Implements the CheckRule and SaveRule contract of OperationService. It does not call the
    /// base DecideByRule or DecideWithoutRule helpers and carries its own copy of that logic.
    /// </summary>
    public class CreateProcessOperationService : OperationService
    {
        /// <summary>
        /// These names count only when the file also sits in the service directory (see
        /// IsLaunchedMinoNixApp).
        /// </summary>
        private readonly string[] _minonixApps = { "HipEnforceDesktop.exe", "HipEnforceFrontend.exe" };
        /// <summary>
        /// Holds the directory the current AppDomain was loaded from. The launched-app check
        /// compares the subject file's directory with it.
        /// </summary>
        private string _desktopServiceDirectory = string.Empty;

        /// <summary>
        /// The base directory is read once, at construction, so the value stays fixed for the life
        /// of the service.
        /// </summary>
        public CreateProcessOperationService() : base()
        {
            _desktopServiceDirectory = AppDomain.CurrentDomain.BaseDirectory;

            // The trailing separator is removed so this equals FileInfo.DirectoryName, which has
            // none: "C:\Hip\" becomes "C:\Hip".
            if (_desktopServiceDirectory.EndsWith(Path.DirectorySeparatorChar.ToString()))
                _desktopServiceDirectory = _desktopServiceDirectory.Remove(_desktopServiceDirectory.Length - 1);
        }

        #region Built in rules

        /// <summary>
        /// Returns true when the host's system process name is Winlogon, or when its formatted path
        /// is the "*System*" literal followed by \winlogon.exe. Both comparisons ignore case, so a
        /// formatted host name of "*SYSTEM*\WINLOGON.EXE" also matches.
        /// </summary>
        private bool IsHostWinlogon(CreateProcessContext currentContext)
        {
            return currentContext.HostSystemProcessName.Equals("Winlogon", StringComparison.InvariantCultureIgnoreCase) ||
                currentContext.FormattedHostProcessName.Equals(string.Format("{0}\\winlogon.exe",
                        "*System*"), StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Only the short system process name is compared, so every instance with that name counts,
        /// whatever its path.
        /// </summary>
        private bool IsHostSvcHost(CreateProcessContext currentContext)
        {
            return currentContext.HostSystemProcessName.Equals("SvcHost", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Like the check above, this compares only the short name and ignores where the file
        /// lives.
        /// </summary>
        private bool IsHostExplorer(CreateProcessContext currentContext)
        {
            return currentContext.HostSystemProcessName.Equals("Explorer", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Tests the launched (subject) path. The next method tests the same path as the launching
        /// (host) path.
        /// </summary>
        private bool IsLaunchedAppMicrosoftAutomaticUpdates(CreateProcessContext currentContext)
        {
            return currentContext.FormattedSubjectProcessName.Equals(string.Format("{0}\\wuauclt.exe", 
                "*System*"), StringComparison.InvariantCultureIgnoreCase);
        }

        private bool IsLaunchingAppMicrosoftAutomaticUpdates(CreateProcessContext currentContext)
        {
            return currentContext.FormattedHostProcessName.Equals(string.Format("{0}\\wuauclt.exe",
                "*System*"), StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Matches by short file name only, so a file with either of these names passes from any
        /// directory.
        /// </summary>
        private bool IsLaunchedAppMicrosoftWmi(CreateProcessContext currentContext)
        {
            return currentContext.ShortSubjectProcessName.Equals("wmiprvse.exe", StringComparison.InvariantCultureIgnoreCase) ||
                currentContext.ShortSubjectProcessName.Equals("wmiadap.exe", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Returns true only when the subject's directory equals _desktopServiceDirectory and its
        /// file name is one of _minonixApps, both compared case-insensitively. With the service in
        /// C:\Hip, C:\Hip\HipEnforceDesktop.exe matches, but the same file name in C:\Temp does
        /// not.
        /// </summary>
        private bool IsLaunchedMinoNixApp(CreateProcessContext currentContext)
        {
            // FileInfo is used here only to split the path into a directory and a name. The file
            // does not have to exist for DirectoryName and Name to be read.
            FileInfo subjectFileInfo = new FileInfo(currentContext.DriveBasedSubjectProcessName);            
            bool result = subjectFileInfo.DirectoryName.Equals(_desktopServiceDirectory, StringComparison.InvariantCultureIgnoreCase);
            
            // The name list is checked only after the directory has matched. result is reset to
            // false first, so a matching directory alone still returns false.
            if (result)
            {
                result = false;         

                foreach (string processName in _minonixApps)
                {
                    if (subjectFileInfo.Name.Equals(processName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        result = true;
                        break;
                    }
                }                
            }

            return result;
        }

        /// <summary>
        /// Matches on the short name alone, so any file with this name is caught, whatever folder
        /// it is in.
        /// </summary>
        private bool IsLaunchedIceSword(CreateProcessContext currentContext)
        {
            return currentContext.ShortSubjectProcessName.Equals("IceSword.exe", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Both conditions must hold: the short name, and a Company value from the file's version
        /// resource that contains the literal. IndexOf compares case-sensitively. The version
        /// information is read before the name test, so every launch that reaches this rule has its
        /// file's version read.
        /// </summary>
        private bool IsLaunchedPG(CreateProcessContext currentContext)
        {
            FileVersionRetriever versionInfo = new FileVersionRetriever(currentContext.DriveBasedSubjectProcessName);
            return currentContext.ShortSubjectProcessName.Equals("pgsetup.exe", StringComparison.InvariantCultureIgnoreCase) && 
                (versionInfo.Company.IndexOf("DiamondCS") != -1);
        }

        /// <summary>
        /// Both parts are required: the host's short name must be Services and the subject path
        /// must be the "*System*" literal followed by \msiexec.exe. Either one alone does not
        /// match.
        /// </summary>
        private bool IsServicesLaunchingMsiExec(CreateProcessContext currentContext)
        {
            return currentContext.HostSystemProcessName.Equals("Services", StringComparison.InvariantCultureIgnoreCase) && 
                currentContext.FormattedSubjectProcessName.Equals(string.Format("{0}\\msiexec.exe", 
                "*System*"), StringComparison.InvariantCultureIgnoreCase);
        }

        #endregion // Built in rules

        /// <summary>
        /// Fills response.Allow, response.RememberAnswer, promptUser and saveRule. context is the
        /// same object as currentContext, so changes to BuiltInRuleDescriptor reach the caller.
        /// Worked case: with LaunchingApps on, no built-in or saved rule matching, RunningMode
        /// Normal and SecurityMode HighSecurity, promptUser ends false, saveRule false and Allow
        /// false.
        /// </summary>
        public override void CheckRule(DesktopRuntimeConfiguration config, ref ExecutionContext context,
            ref DotNetUsermodeResponse response, out bool promptUser, out bool saveRule)
        {
            // Set when a saved rule matches. It decides whether the mode fallback at the end runs.
            bool isInRuleCache = false;

            // Every path below assigns promptUser and saveRule again, so these starting values are
            // always overwritten.
            promptUser = true;
            saveRule = false;

            // The as-cast gives null for any other context type, and every check below
            // dereferences the result, so the caller must pass a CreateProcessContext.
            CreateProcessContext currentContext = context as CreateProcessContext;

            // LaunchingApps is a flag bit. When it is clear, the launch is allowed with no prompt
            // and no save, before any built-in or saved rule is looked at.
            if ((config.DetectedAreas & DetectedAreas.LaunchingApps) == 0)
            {
                response.Allow = true;
                response.RememberAnswer = false;
                promptUser = false;
                saveRule = false;
                return;
            }          

            // The built-in rules are tested in this order, and the first match wins. Explorer as
            // host passes only while AllowExplorerToStartAny is set. Winlogon as host passes with
            // no setting.
            if (config.AllowExplorerToStartAny && IsHostExplorer(currentContext))
            {
                response.Allow = true;
                response.RememberAnswer = false;
                promptUser = false;
                saveRule = false;
                return;
            }
            else if (IsHostWinlogon(currentContext))
            {
                response.Allow = true;
                response.RememberAnswer = false;
                promptUser = false;
                saveRule = false;
                return;
            }
            else if (config.DoNotAskForMicrosoftAutomaticUpdates && IsHostSvcHost(currentContext) && IsLaunchedAppMicrosoftAutomaticUpdates(currentContext) || 
                config.DoNotAskForMicrosoftAutomaticUpdates && IsLaunchingAppMicrosoftAutomaticUpdates(currentContext))
            {
                // This branch is reached in two cases, both only while
                // DoNotAskForMicrosoftAutomaticUpdates is set: an svchost host starting the update
                // client, or the update client starting anything. Because && binds tighter than
                // ||, the condition reads as two complete clauses.
                response.Allow = true;
                response.RememberAnswer = false;
                promptUser = false;
                saveRule = false;
                return;
            }
            else if (IsHostSvcHost(currentContext) && IsLaunchedAppMicrosoftWmi(currentContext))
            {
                // Reached when an svchost host starts one of the WMI provider files. The launch is
                // allowed without a prompt.
                response.Allow = true;
                response.RememberAnswer = false;
                promptUser = false;
                saveRule = false;
                return;
            }
            else if (IsLaunchedMinoNixApp(currentContext))
            {
                // Files with the listed names in the service's own directory start without a
                // prompt.
                response.Allow = true;
                response.RememberAnswer = false;
                promptUser = false;
                saveRule = false;
                return;
            }
            else if (IsLaunchedIceSword(currentContext))
            {
                // This deny rule and the next set Allow false but still set promptUser true. They
                // fill BuiltInRuleDescriptor with IsBuiltinRule true and BuiltInAllowed false, so
                // the caller has a description and a reason to show. The {0} in the reason is
                // filled twice from the same argument.
                response.Allow = false;
                response.RememberAnswer = false;
                promptUser = true;
                saveRule = false;
                context.BuiltInRuleDescriptor.IsBuiltinRule = true;
                context.BuiltInRuleDescriptor.BuiltInAllowed = false;
                context.BuiltInRuleDescriptor.RuleDescription = "Launching IceSword.exe";
                context.BuiltInRuleDescriptor.Reason = string.Format("{0} is incompatible with IceSword. If you want to run IceSword.exe you must first uninstall {0}.",
                    "AntiHook");
                return;
            }
            else if (IsLaunchedPG(currentContext))
            {
                // Follows the same pattern as the rule above. Only the description and the reason
                // differ.
                response.Allow = false;
                response.RememberAnswer = false;
                promptUser = true;
                saveRule = false;
                context.BuiltInRuleDescriptor.IsBuiltinRule = true;
                context.BuiltInRuleDescriptor.BuiltInAllowed = false;
                context.BuiltInRuleDescriptor.RuleDescription = "Launching PG Installation";
                context.BuiltInRuleDescriptor.Reason = string.Format("{0} is incompatible with Diamond CS Process Guard. If you want to run PG installation you must first uninstall {0}.",
                    "AntiHook");
                return;
            }
            else if (IsServicesLaunchingMsiExec(currentContext))
            {
                // The last built-in rule lets the Services host start msiexec.
                response.Allow = true;
                response.RememberAnswer = false;
                promptUser = false;
                saveRule = false;
                return;
            }

            // Rules come from the Facade cache, read here with false, whereas SaveRule first reads
            // with true. Both branches inside the loop break, so only the first matching rule
            // counts.
            IList<LaunchedProcessRuleEntry> rules = Facade.Instance.GetRules<LaunchedProcessRuleEntry>(false);

            foreach (LaunchedProcessRuleEntry rule in rules)
            {
                // Matches either a per-subject rule with the same host and subject paths, or an
                // all-subjects rule with the same host; && binds before ||. For example, an
                // all-subjects rule for C:\A\host.exe matches any subject that host starts. Paths
                // are compared case-insensitively.
                if (currentContext.DriveBasedHostProcessName.Equals(rule.HostDriveProcessName, StringComparison.InvariantCultureIgnoreCase) &&
                    currentContext.DriveBasedSubjectProcessName.Equals(rule.SubjectDriveProcessName, StringComparison.InvariantCultureIgnoreCase) &&
                    !rule.RuleValidForAllSubjects || 
                    currentContext.DriveBasedHostProcessName.Equals(rule.HostDriveProcessName, StringComparison.InvariantCultureIgnoreCase) &&
                    rule.RuleValidForAllSubjects)
                {
                    // Any match skips the mode fallback below, whichever branch runs next.
                    isInRuleCache = true;

                    // A per-subject rule whose stored hash differs from the launched file counts
                    // as changed. The user is prompted only in Normal at Advanced or
                    // HighSecurity, and Fingerprint saves the answer. response.Allow is left as
                    // supplied.
                    if (!rule.RuleValidForAllSubjects && currentContext.DriveBasedSubjectProcessName.Equals(rule.SubjectDriveProcessName, StringComparison.InvariantCultureIgnoreCase) &&
                        currentContext.HashOfSubjectProcessFileContent != rule.SubjectProcessItem.HashOfProcessFileContent)
                    {
                        // The reason is written even when no prompt follows.
                        context.BuiltInRuleDescriptor.Reason = "The content of the process being created has changed.";

                        // Example: Normal with HighSecurity prompts, while AllowAll with Advanced
                        // gives no prompt and leaves saveRule false.
                        promptUser = (config.SecurityMode == DesktopConsts.AntiHookSecurityModes.Advanced || config.SecurityMode == DesktopConsts.AntiHookSecurityModes.HighSecurity) &&
                            config.RunningMode == DesktopConsts.AntiHookRunningModes.Normal;
                        saveRule = config.RunningMode == DesktopConsts.AntiHookRunningModes.Fingerprint;
                        response.RememberAnswer = saveRule;
                        break;
                    }
                    else
                    {
                        // Both an unchanged per-subject rule and every all-subjects rule land
                        // here, because an all-subjects rule never has its subject hash checked.
                        // response.RememberAnswer is not set in this branch.
                        promptUser = false;
                        saveRule = false;

                        // An inactive rule allows the launch unless security is HighSecurity.
                        if (rule.RuleActive)
                            response.Allow = rule.RuleAllowed;
                        else
                            response.Allow = !(config.SecurityMode == DesktopConsts.AntiHookSecurityModes.HighSecurity);
                        
                        break;
                    }
                }
            }

            // Without a saved rule, AllowAll returns without prompting or saving and leaves
            // response.Allow unchanged. Fingerprint has SaveRule record the launch.
            if (!isInRuleCache)
            {
                if (config.RunningMode == DesktopConsts.AntiHookRunningModes.AllowAll)
                {
                    promptUser = false;
                    saveRule = false;
                    return;
                }
                else if (config.RunningMode == DesktopConsts.AntiHookRunningModes.Fingerprint)
                {
                    // In this branch Allow and RememberAnswer are left as supplied.
                    promptUser = false;
                    saveRule = true;
                    return;
                }

                // AllowAll and Fingerprint have already returned, so saveRule is always false
                // here. A prompt happens only in Normal at Advanced.
                promptUser = config.RunningMode == DesktopConsts.AntiHookRunningModes.Normal &&
                    config.SecurityMode == DesktopConsts.AntiHookSecurityModes.Advanced;
                saveRule = config.RunningMode == DesktopConsts.AntiHookRunningModes.Fingerprint;
                response.RememberAnswer = saveRule;

                // When there is a prompt (Normal at Advanced), response.Allow is left for the
                // user's answer.
                if (!promptUser)
                {
                    saveRule = false;

                    // Without a prompt, LowRiskFriendlyEnvironment and Advanced allow and
                    // HighSecurity denies. Any other security value leaves response.Allow unchanged.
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
        /// Finds the first rule with the same host and subject match as CheckRule, then changes it
        /// or builds a new one from the response. It stores the rule in the cache, reads the cached
        /// list again, sets the timestamp and hashes on the rule object, and submits that list.
        /// Version, company and description come from the files' version resources.
        /// </summary>
        public override void SaveRule(ExecutionContext context, DotNetUsermodeResponse response)
        {
            // As in CheckRule, the context must be a CreateProcessContext.
            CreateProcessContext currentContext = context as CreateProcessContext;
            // GetRules is called with true here, unlike in CheckRule and in the reload below.
            IList<LaunchedProcessRuleEntry> rules = Facade.Instance.GetRules<LaunchedProcessRuleEntry>(true);
            LaunchedProcessRuleEntry currentRule = null;

            foreach (LaunchedProcessRuleEntry rule in rules)
            {
                if (currentContext.DriveBasedHostProcessName.Equals(rule.HostDriveProcessName, StringComparison.InvariantCultureIgnoreCase) &&
                    currentContext.DriveBasedSubjectProcessName.Equals(rule.SubjectDriveProcessName, StringComparison.InvariantCultureIgnoreCase) &&
                    !rule.RuleValidForAllSubjects ||
                    currentContext.DriveBasedHostProcessName.Equals(rule.HostDriveProcessName, StringComparison.InvariantCultureIgnoreCase) &&
                    rule.RuleValidForAllSubjects)
                {
                    currentRule = rule;
                    break;
                }
            }

            // Version information for both files is read even when a rule already exists or the
            // subject is not stored.
            FileVersionRetriever hostVersionInfo = new FileVersionRetriever(currentContext.DriveBasedHostProcessName);
            FileVersionRetriever subjectVersionInfo = new FileVersionRetriever(currentContext.DriveBasedSubjectProcessName);
            ProcessItem subjectItem;

            // With ApplyToAllForHost the stored subject is all empty strings, so the rule covers
            // every subject this host starts. Otherwise the subject's path, version, company,
            // description and hash are stored.
            if (response.ApplyToAllForHost)
                subjectItem = new ProcessItem(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
            else
                subjectItem = new ProcessItem(currentContext.DriveBasedSubjectProcessName, subjectVersionInfo.Version, subjectVersionInfo.Company, 
                    subjectVersionInfo.Description, currentContext.HashOfSubjectProcessFileContent);

            // A new rule is created active, takes Allow and the all-subjects flag from the
            // response and the host's item, and gets an empty string argument and the current time
            // for both dates.
            if (currentRule == null)
            {
                currentRule = new LaunchedProcessRuleEntry(true, response.Allow, response.ApplyToAllForHost,
                    new ProcessItem(currentContext.DriveBasedHostProcessName, hostVersionInfo.Version, hostVersionInfo.Company, 
                    hostVersionInfo.Description, currentContext.HashOfHostProcessFileContent), string.Empty,
                    DateTime.Now, DateTime.Now, subjectItem);
            }
            else
            {
                // An existing rule keeps its host item and Id, while its subject item is replaced.
                // Switching from all-subjects to a single subject, or back, therefore happens in
                // place.
                currentRule.RuleActive = true;
                currentRule.RuleAllowed = response.Allow;
                currentRule.RuleValidForAllSubjects = response.ApplyToAllForHost;
                currentRule.SubjectProcessItem = subjectItem;
            }

            LaunchedProcessRuleEntry cachedRule;
            bool isAttached;

            if (response.ApplyToAllForHost)
            {
                // Every rule for this host leaves the cache, which is what is submitted below; the
                // chosen rule goes back in with the update.
                for (int currentIndex = 0; currentIndex < rules.Count; ++currentIndex)
                {
                    cachedRule = rules[currentIndex];

                    // The test is on the host alone, so per-subject and all-subjects rules for
                    // this host are removed alike.
                    if (currentContext.DriveBasedHostProcessName.Equals(cachedRule.HostDriveProcessName, StringComparison.InvariantCultureIgnoreCase))
                        Facade.Instance.RemoveRulesFromCache<LaunchedProcessRuleEntry>(new object[] { cachedRule.Id });
                }
            }            

            // Puts currentRule into the cache. The list is then read again with false, and that
            // list, not the one read above, is the one submitted.
            Facade.Instance.UpdateRuleInCache<LaunchedProcessRuleEntry>(currentRule, out isAttached);            
            rules = Facade.Instance.GetRules<LaunchedProcessRuleEntry>(false);
            currentRule.ModifiedOn = DateTime.Now;
            currentRule.HostProcessItem.HashOfProcessFileContent = currentContext.HashOfHostProcessFileContent;
            // Refreshes the host and subject hashes that CheckRule compares. For an all-subjects
            // rule, the empty subject item also gets the subject's hash here.
            currentRule.SubjectProcessItem.HashOfProcessFileContent = currentContext.HashOfSubjectProcessFileContent;
            // The whole reloaded list is submitted, not only the changed rule.
            Facade.Instance.SubmitRules<LaunchedProcessRuleEntry>(rules, false);
        }
    }
}
