/*
 * Lets generic GUI code work with one kind of process rule without knowing its concrete rule entry
 * type. Each concrete helper fixes one RuleEntry subtype and forwards every lookup, cache and
 * submit call to the matching generic method on Framework.Facade.Instance, so the cached rules
 * live in that shared singleton and not in the helper. ProcessPairContextHelper adds a column
 * header for rules keyed on a pair of processes: the one acting and the one being launched or
 * terminated. CreateInstanceOfEntryEditor passes the helper itself to the editor, so the editor
 * can call back into the same rule kind.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace MinoNix.Hip.Workstation.GUI
{
    public abstract class ContextHelper
    {
        public abstract string Title { get; }
        public abstract Type GetUnderlyingRuleEntryType();
        public abstract BindingSource GetBindingSource(bool bForced);
        public abstract Framework.RuleEntry GetRuleEntryById(ulong id);
        /// <summary>
        /// bAdded is whatever the facade reports for this entry, so callers can tell whether the
        /// cache gained an entry.
        /// </summary>
        public abstract void UpdateRuleInCache(Framework.RuleEntry ruleEntry, out bool bAdded);
        public abstract void RemoveRulesFromCache(object[] ids);
        /// <summary>
        /// args is an untyped list whose meaning each subclass defines; the process-pair helpers
        /// read it as two ProcessItem values.
        /// </summary>
        public abstract System.Collections.Generic.IList<Framework.RuleEntry> GetRulesFor(params object[] args);
        public abstract bool SubmitRules(IList rules, bool rehashAllRules);
        public abstract EntryEditor CreateInstanceOfEntryEditor(Framework.RuleEntry ruleEntry);
    }

    public abstract class ProcessPairContextHelper : ContextHelper
    {
        public abstract string HeaderTextForSubjectProcess { get; }
    }

    public class LaunchedProcessContextHelper : ProcessPairContextHelper
    {
        public override string Title
        {
            get
            {
                return "Launched Processes";
            }
        }

        public override Type GetUnderlyingRuleEntryType()
        {
            return typeof(Framework.LaunchedProcessRuleEntry);
        }

        public override BindingSource GetBindingSource(bool bForced)
        {
            BindingSource bindingSource = new BindingSource();
            // A new BindingSource is built on every call, so two callers never share a current
            // position; bForced goes to the facade unchanged.
            bindingSource.DataSource = Framework.Facade.Instance.GetRules<Framework.LaunchedProcessRuleEntry>(bForced);
            return bindingSource;
        }

        public override bool SubmitRules(IList rules, bool rehashAllRules)
        {
            System.Collections.Generic.List<Framework.LaunchedProcessRuleEntry> launchedProcessRules =
                new System.Collections.Generic.List<Framework.LaunchedProcessRuleEntry>();
            // Every element of rules must be a LaunchedProcessRuleEntry, because foreach casts
            // each one and any other type throws InvalidCastException. An empty list yields an
            // empty submission.
            foreach (Framework.LaunchedProcessRuleEntry rule in rules)
            {
                launchedProcessRules.Add(rule);
            }
            // The typed list lets the generic facade method infer LaunchedProcessRuleEntry as its
            // type argument, which the untyped IList could not supply.
            return Framework.Facade.Instance.SubmitRules(launchedProcessRules, rehashAllRules);
        }

        public override string HeaderTextForSubjectProcess
        {
            get
            {
                return "Process being launched";
            }
        }

        public override Framework.RuleEntry GetRuleEntryById(ulong id)
        {
            return Framework.Facade.Instance.GetRuleById<Framework.LaunchedProcessRuleEntry>(id);
        }

        public override void UpdateRuleInCache(Framework.RuleEntry ruleEntry, out bool bAdded)
        {
            Framework.Facade.Instance.UpdateRuleInCache<Framework.LaunchedProcessRuleEntry>(ruleEntry, out bAdded);
        }

        public override void RemoveRulesFromCache(object[] ids)
        {
            Framework.Facade.Instance.RemoveRulesFromCache<Framework.LaunchedProcessRuleEntry>(ids);
        }

        public override System.Collections.Generic.IList<Framework.RuleEntry> GetRulesFor(object[] args)
        {
            // args[0] is the launching process and args[1] the launched one. A value that is not a
            // ProcessItem becomes null through as, and fewer than two elements throws
            // IndexOutOfRangeException.
            Framework.ProcessItem launchingProcessItem = args[0] as Framework.ProcessItem;
            Framework.ProcessItem launchedProcessItem = args[1] as Framework.ProcessItem;
            return Framework.Facade.Instance.GetRulesForProcessPair<Framework.LaunchedProcessRuleEntry>(launchingProcessItem, launchedProcessItem);
        }

        public override EntryEditor CreateInstanceOfEntryEditor(Framework.RuleEntry ruleEntry)
        {
            // The editor receives this helper, tying its later cache and submit calls to
            // launched-process rules.
            return new LaunchedEntryEditor(ruleEntry, this);
        }
    }

    public class TerminatedProcessContextHelper : ProcessPairContextHelper
    {
        public override string Title
        {
            get
            {
                return "Terminated Processes";
            }
        }

        public override Type GetUnderlyingRuleEntryType()
        {
            return typeof(Framework.TerminatedProcessRuleEntry);
        }

        public override BindingSource GetBindingSource(bool bForced)
        {
            BindingSource bindingSource = new BindingSource();
            // Same pattern as the launched helper, bound to TerminatedProcessRuleEntry.
            bindingSource.DataSource = Framework.Facade.Instance.GetRules<Framework.TerminatedProcessRuleEntry>(bForced);
            return bindingSource;
        }

        public override bool SubmitRules(IList rules, bool rehashAllRules)
        {
            System.Collections.Generic.List<Framework.TerminatedProcessRuleEntry> terminatedProcessRules =
                new System.Collections.Generic.List<Framework.TerminatedProcessRuleEntry>();
            // Each element must be a TerminatedProcessRuleEntry, or the cast throws
            // InvalidCastException.
            foreach (Framework.TerminatedProcessRuleEntry rule in rules)
            {
                terminatedProcessRules.Add(rule);
            }
            return Framework.Facade.Instance.SubmitRules(terminatedProcessRules, rehashAllRules);
        }

        public override string HeaderTextForSubjectProcess
        {
            get
            {
                return "Process being terminated";
            }
        }

        public override Framework.RuleEntry GetRuleEntryById(ulong id)
        {
            return Framework.Facade.Instance.GetRuleById<Framework.TerminatedProcessRuleEntry>(id);
        }

        public override void UpdateRuleInCache(Framework.RuleEntry ruleEntry, out bool bAdded)
        {
            Framework.Facade.Instance.UpdateRuleInCache<Framework.TerminatedProcessRuleEntry>(ruleEntry, out bAdded);
        }

        public override void RemoveRulesFromCache(object[] ids)
        {
            Framework.Facade.Instance.RemoveRulesFromCache<Framework.TerminatedProcessRuleEntry>(ids);
        }

        public override System.Collections.Generic.IList<Framework.RuleEntry> GetRulesFor(object[] args)
        {
            // args[0] is the process doing the terminating and args[1] the one terminated. The
            // same null and length rules apply as for launched rules.
            Framework.ProcessItem terminatingProcessItem = args[0] as Framework.ProcessItem;
            Framework.ProcessItem terminatedProcessItem = args[1] as Framework.ProcessItem;
            return Framework.Facade.Instance.GetRulesForProcessPair<Framework.TerminatedProcessRuleEntry>(terminatingProcessItem, terminatedProcessItem);
        }

        public override EntryEditor CreateInstanceOfEntryEditor(Framework.RuleEntry ruleEntry)
        {
            return new TerminatedEntryEditor(ruleEntry, this);
        }
    }
}
