/*
 * Runs a background polling loop that takes request files from the driver spool, decides each one
 * and writes an allow or deny reply file named by its RequestId. HandleRequest turns the request
 * text into an execution context, picks the operation service registered for its type, lets it
 * check the rules, may ask the first available registered GUI, then saves a rule and logs the
 * event when called for. ModifyProcessOperationService is the service for process-pair contexts:
 * CheckRule matches stored rules by host and subject path and by host file hash, and SaveRule
 * writes the answer back into the rule cache and submits the rules. Start must run before Stop,
 * which relies on the thread Start creates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Runtime.Serialization.Formatters.Binary;

using MinoNix.Diagnostics;
using MinoNix.Enforce.Desktop.InteractiveClient;
using MinoNix.Hip.Globals;
using MinoNix.Tools;
using MinoNix.Hip.Workstation.Framework;

namespace MinoNix.Hip.Workstation.Framework
{
    /// <summary>
    /// The request loop: decides each request the driver intercepts, asking a registered GUI when
    /// the rules say so, saves the rules, logs the event and replies to the driver.
    /// </summary>
    public class LoadFramework
    {
        private readonly RequestFactory _requestFactory = new RequestFactory();
        private Thread _requestThread;
        /// <summary>
        /// Read by the request thread at the top of each pass and cleared by Stop; volatile so the
        /// loop sees the change without a lock.
        /// </summary>
        private volatile bool _running;

        public LoadFramework() { }

        public void Start()
        {
            _running = true;
            _requestThread = new Thread(ServeDriverRequests);
            // A background thread does not keep the process alive if Stop is never called.
            _requestThread.IsBackground = true;
            _requestThread.Start();
        }

        public void Stop()
        {
            _running = false;
            // Join returns only after the current pass has finished, including any files already
            // listed and the 100 ms sleep.
            _requestThread.Join();
        }

        /// <summary>
        /// The driver (its stand-in) queues requests as files in its spool's "requests" folder and
        /// reads one reply per RequestId from "replies".
        /// </summary>
        private void ServeDriverRequests()
        {
            while (_running)
            {
                string requests = Path.Combine(ServiceHouseKeeper.DriverSpoolFolder, "requests");
                // A missing requests folder counts as an empty queue rather than an error.
                string[] files = Directory.Exists(requests) ? Directory.GetFiles(requests, "*.req") : new string[0];
                // Files are handled in sorted name order, so request file names decide the order
                // in which one pass produces replies.
                Array.Sort(files);
                foreach (string file in files)
                {
                    try
                    {
                        string request = File.ReadAllText(file);
                        // The request file is deleted before it is decided, so a request that
                        // fails later in the try is dropped and is never retried on a later pass.
                        File.Delete(file);
                        ulong requestId = XmlValueReader<ulong>.GetXmlValue(request, "RequestId");
                        DotNetUsermodeResponse response = HandleRequest(request);

                        string reply = Path.Combine(ServiceHouseKeeper.DriverSpoolFolder, "replies", requestId + ".reply");
                        // The reply is written under a .tmp name and then renamed, so a reader
                        // polling the replies folder never sees a half-written file; Allow goes
                        // out as 1 or 0.
                        File.WriteAllText(reply + ".tmp", string.Format("<RequestId>{0}</RequestId><Allow>{1}</Allow>", requestId, response.Allow ? 1 : 0));
                        File.Move(reply + ".tmp", reply);
                    }
                    catch (Exception)
                    {
                        // A malformed request gets no reply.
                    }
                }
                // Files that arrive during a pass are picked up on the next pass, about 100 ms
                // later.
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// The decision on one driver request; a request of no known operation is allowed, and so
        /// is every request once the trial has expired unregistered (the product then protects
        /// nothing, as Home says).
        /// </summary>
        private DotNetUsermodeResponse HandleRequest(string request)
        {
            DotNetUsermodeResponse response = new DotNetUsermodeResponse();
            // Allow is the default answer, kept for unknown operations, for an expired
            // unregistered product, and for any case that the service and the GUI leave unchanged.
            response.Allow = true;

            ServiceHouseKeeper houseKeeper = ServiceHouseKeeper.Instance;
            string registration;
            ExecutionContext context = _requestFactory.CreateInstance(request);
            if (context == null || !houseKeeper.GetProductRegistrationStatus(out registration))
                return response;

            DesktopRuntimeConfiguration config = houseKeeper.RuntimeConfiguration;
            // User and machine are first those of this process; a GUI that answers below replaces
            // the user name with its own.
            context.UserName = Environment.UserName;
            context.ComputerName = Environment.MachineName;

            bool promptUser, saveRule;
            OperationService service = OperationServiceFactory.Instance.GetOperationService(context);
            // The service fills in the response and both flags: promptUser decides whether a GUI
            // is asked, and saveRule whether a rule is written whatever the user answers.
            service.CheckRule(config, ref context, ref response, out promptUser, out saveRule);

            bool asked = false;
            if (promptUser)
            {
                // Only the first GUI that reports itself available is asked; if none is, the
                // response stays as CheckRule left it and asked stays false.
                foreach (DesktopInteractiveClient gui in houseKeeper.RegisteredGuis)
                {
                    string whoAmI;
                    if (gui.IsGuiAvailable(out whoAmI))
                    {
                        context.UserName = whoAmI;
                        asked = gui.PromptUser(context, ref response, context.BuiltInRuleDescriptor.Reason);
                        break;
                    }
                }
            }

            // A rule is saved either because the service asked for it or because the user chose to
            // remember the answer in the prompt.
            saveRule = saveRule || response.RememberAnswer;
            if (saveRule)
                service.SaveRule(context, response);

            // Logging runs after any save and records whether the user was asked and whether a
            // rule was saved.
            if (config.LoggingEnabled)
                EventLoggerFacade.Instance.Log(new EventEntry(config, context, response, asked, context.BuiltInRuleDescriptor.Reason,
                    saveRule, context.GmtSystemTime, context.UserName, context.ComputerName));

            return response;
        }
    }

    /// <summary>
    /// Decides and records requests in which a host process modifies a subject process; the context
    /// has to be a ProcessPairContext for the subject name to be read.
    /// </summary>
    public class ModifyProcessOperationService : OperationService
    {
        public override void CheckRule(DesktopRuntimeConfiguration config, ref ExecutionContext context, ref DotNetUsermodeResponse response, out bool promptUser, out bool saveRule)
        {
            bool foundRule = false;
            promptUser = true;
            saveRule = false;
            
            // Used for the subject path and hash; the host path and hash come from the base
            // context.
            ProcessPairContext ppc = context as ProcessPairContext;
            // With the modifying-apps area switched off, every request is allowed with no prompt
            // and no save.
            if ((config.DetectedAreas & DetectedAreas.ModifyingApps) == 0)
            {
                response.Allow = true;
                response.RememberAnswer = false;

                promptUser = false;
                saveRule = false;

                return;
            }

            IList<ModifiedProcessRuleEntry> rulesForMP = Facade.Instance.GetRules<ModifiedProcessRuleEntry>(false);
            // A rule matches when its host path equals the request's host path, ignoring case, and
            // either it covers all subjects or its subject path equals the request's subject path;
            // the first match in list order decides.
            foreach (ModifiedProcessRuleEntry ruleTmp in rulesForMP)
            {
                if ((context.DriveBasedHostProcessName.Equals(ruleTmp.HostDriveProcessName, StringComparison.InvariantCultureIgnoreCase) &&
                    ppc.DriveBasedSubjectProcessName.Equals(ruleTmp.SubjectDriveProcessName, StringComparison.InvariantCultureIgnoreCase) &&
                    !ruleTmp.RuleValidForAllSubjects) ||
                    (context.DriveBasedHostProcessName.Equals(ruleTmp.HostDriveProcessName, StringComparison.InvariantCultureIgnoreCase) &&
                    ruleTmp.RuleValidForAllSubjects))
                {
                    foundRule = true;

                    if (context.DriveBasedHostProcessName.Equals(ruleTmp.HostDriveProcessName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // A changed host file hash means the rule was made for other content, so
                        // the rule is not applied and Allow keeps its incoming value.
                        if (context.HashOfHostProcessFileContent != ruleTmp.HostProcessItem.HashOfProcessFileContent)
                        {
                            context.BuiltInRuleDescriptor.Reason = "The content of the modifying process has changed.";

                            // A prompt is shown only in Advanced or HighSecurity when Normal;
                            // LowRiskFriendlyEnvironment never prompts here.
                            promptUser = config.SecurityMode == DesktopConsts.AntiHookSecurityModes.Advanced ||
                                        config.SecurityMode == DesktopConsts.AntiHookSecurityModes.HighSecurity ? config.RunningMode == DesktopConsts.AntiHookRunningModes.Normal : false;

                            // Only Fingerprint mode saves here, and it marks the answer as
                            // remembered so that SaveRule stores the new hash.
                            saveRule = config.RunningMode == DesktopConsts.AntiHookRunningModes.Fingerprint ? true : false;
                            response.RememberAnswer = saveRule;
                        }
                        else
                        {
                            // With unchanged content, the stored rule answers without a prompt.
                            promptUser = false;
                            saveRule = false;

                            if (ruleTmp.RuleActive == false)
                            {
                                // An inactive rule denies in HighSecurity and allows in every
                                // other mode.
                                response.Allow = config.SecurityMode == DesktopConsts.AntiHookSecurityModes.HighSecurity ? false : true;
                            }
                            else
                            {
                                // An active rule gives its stored answer.
                                response.Allow = ruleTmp.RuleAllowed;
                            }
                        }
                    }

                    break;
                }
            }

            if (!foundRule)
            {
                // No rule matched. AllowAll neither prompts nor saves and leaves Allow as it came
                // in, which HandleRequest sets to true.
                if (config.RunningMode == DesktopConsts.AntiHookRunningModes.AllowAll)
                {
                    promptUser = false;
                    saveRule = false;
                }
                else if (config.RunningMode == DesktopConsts.AntiHookRunningModes.Fingerprint)
                {
                    // Fingerprint records the unknown pair without a prompt, using the incoming
                    // answer.
                    promptUser = false;
                    saveRule = true;
                }
                else
                {
                    // With no rule, a prompt is shown only in Normal plus Advanced.
                    // Fingerprint is handled above, so saveRule and RememberAnswer are always false
                    // here.
                    promptUser = config.RunningMode == DesktopConsts.AntiHookRunningModes.Normal ? config.SecurityMode == DesktopConsts.AntiHookSecurityModes.Advanced : false;
                    saveRule = config.RunningMode == DesktopConsts.AntiHookRunningModes.Fingerprint ? true : false;
                    response.RememberAnswer = saveRule;

                    // Example: Normal running mode with HighSecurity gives no prompt and lands
                    // here, so the request is denied; a security mode not listed below keeps the
                    // incoming Allow.
                    if (!promptUser)
                    {
                        saveRule = false;

                        if (config.SecurityMode == DesktopConsts.AntiHookSecurityModes.Advanced)
                        {
                            response.Allow = true;
                        }
                        else if (config.SecurityMode == DesktopConsts.AntiHookSecurityModes.HighSecurity)
                        {
                            response.Allow = false;
                        }
                        else if (config.SecurityMode == DesktopConsts.AntiHookSecurityModes.LowRiskFriendlyEnvironment)
                        {
                            // LowRiskFriendlyEnvironment allows unknown modifications when no
                            // prompt is shown, unlike HighSecurity.
                            response.Allow = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the answer into the first matching rule, or into a new rule, and then submits the
        /// rule list.
        /// </summary>
        public override void SaveRule(ExecutionContext context, DotNetUsermodeResponse response)
        {
            ProcessPairContext ppc = context as ProcessPairContext;
            
            // Uses the same matching test as CheckRule, so the rule that decided a request is the
            // one updated.
            IList<ModifiedProcessRuleEntry> rulesForMP = Facade.Instance.GetRules<ModifiedProcessRuleEntry>(true);
            ModifiedProcessRuleEntry ruleForMP = null;

            foreach (ModifiedProcessRuleEntry ruleTmp in rulesForMP)
            {
                if ((context.DriveBasedHostProcessName.Equals(ruleTmp.HostDriveProcessName, StringComparison.InvariantCultureIgnoreCase) &&
                    ppc.DriveBasedSubjectProcessName.Equals(ruleTmp.SubjectDriveProcessName, StringComparison.InvariantCultureIgnoreCase) &&
                    !ruleTmp.RuleValidForAllSubjects) ||
                    (context.DriveBasedHostProcessName.Equals(ruleTmp.HostDriveProcessName, StringComparison.InvariantCultureIgnoreCase) &&
                    ruleTmp.RuleValidForAllSubjects))
                {
                    ruleForMP = ruleTmp;
                    break;
                }
            }

            FileVersionRetriever hostVersionInfo = new FileVersionRetriever(context.DriveBasedHostProcessName);
            FileVersionRetriever subjectVersionInfo = new FileVersionRetriever(ppc.DriveBasedSubjectProcessName);

            // A host-wide answer stores an empty subject, since the rule then applies to every
            // subject of this host.
            ProcessItem subjectItem = response.ApplyToAllForHost ? new ProcessItem(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty) :
                                            new ProcessItem(ppc.DriveBasedSubjectProcessName, subjectVersionInfo.Version, subjectVersionInfo.Company, subjectVersionInfo.Description, ppc.HashOfSubjectProcessFileContent);

            if (ruleForMP == null)
            {
                // A new rule starts active, with its creation and modification times both set to
                // now.
                ruleForMP = new ModifiedProcessRuleEntry(true, response.Allow, response.ApplyToAllForHost, new ProcessItem(context.DriveBasedHostProcessName, hostVersionInfo.Version, hostVersionInfo.Company, hostVersionInfo.Description, context.HashOfHostProcessFileContent),
                 string.Empty, DateTime.Now, DateTime.Now, subjectItem);
            }
            else
            {
                ruleForMP.RuleActive = true;
                ruleForMP.RuleAllowed = response.Allow;
                ruleForMP.RuleValidForAllSubjects = response.ApplyToAllForHost;
                ruleForMP.SubjectProcessItem = subjectItem;
            }

            // For a host-wide answer, every rule for this host leaves the cache, which is what is
            // submitted below.
            if (response.ApplyToAllForHost)
            {
                for (int i = 0; i < rulesForMP.Count; i++)
                {
                    ModifiedProcessRuleEntry rule = rulesForMP[i];

                    if (context.DriveBasedHostProcessName.Equals(rule.HostDriveProcessName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        Facade.Instance.RemoveRulesFromCache<ModifiedProcessRuleEntry>(new object[] { rule.Id });
                    }
                }
            }

            bool isAttached;
            // This runs after the removal loop, so the chosen rule goes back into the cache.
            Facade.Instance.UpdateRuleInCache<ModifiedProcessRuleEntry>(ruleForMP, out isAttached);

            // The list submitted is read again after the cache changes above.
            rulesForMP = Facade.Instance.GetRules<ModifiedProcessRuleEntry>(false);

            ruleForMP.ModifiedOn = DateTime.Now;
            // The host hash stored here is the one CheckRule compares with the running host file,
            // so a rule saved after a content change matches again on the next request.
            ruleForMP.HostProcessItem.HashOfProcessFileContent = context.HashOfHostProcessFileContent;
            ruleForMP.SubjectProcessItem.HashOfProcessFileContent = ppc.HashOfSubjectProcessFileContent;
            
            Facade.Instance.SubmitRules<ModifiedProcessRuleEntry>(rulesForMP, false);
        }
    }
}
