/*
 * Binds the generic rule editor to RegistryRuleEntry by forwarding listing, submit, lookup and
 * cache calls to Facade.Instance with that type and by creating a RegistryEntryEditor tied to this
 * helper. Unlike the process-pair helpers, rules here are looked up by a host process alone.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using MinoNix.Hip.Workstation.Framework;
using MinoNix.Tools;

namespace MinoNix.Hip.Workstation.GUI
{
    public class RegistryContextHelper : ContextHelper
    {
        public override string Title
        {
            get { return "Editor for registry modifications and driver installers"; }
        }

        public override Type GetUnderlyingRuleEntryType()
        {
            return typeof(RegistryRuleEntry);
        }

        public override BindingSource GetBindingSource(bool bForced)
        {
            BindingSource bindingSource = new BindingSource();
            // bForced is forwarded to the facade unchanged, and a new BindingSource is built on
            // each call.
            bindingSource.DataSource = Facade.Instance.GetRules<RegistryRuleEntry>(bForced);

            return bindingSource;
        }

        public override bool SubmitRules(System.Collections.IList rules, bool rehashAllRules)
        {
            List<RegistryRuleEntry> ruleEntryList = new List<RegistryRuleEntry>();
            // Each element is cast to RegistryRuleEntry; any other type throws
            // InvalidCastException and nothing is submitted.
            foreach (RegistryRuleEntry current in rules)
            {
                ruleEntryList.Add(current);
            }
            return Facade.Instance.SubmitRules<RegistryRuleEntry>(ruleEntryList, rehashAllRules);
        }

        public override RuleEntry GetRuleEntryById(ulong id)
        {
            return Facade.Instance.GetRuleById<RegistryRuleEntry>(id);
        }

        public override void UpdateRuleInCache(RuleEntry ruleEntry, out bool bAdded)
        {
            Facade.Instance.UpdateRuleInCache<RegistryRuleEntry>(ruleEntry, out bAdded);
        }

        public override void RemoveRulesFromCache(object[] ids)
        {
            Facade.Instance.RemoveRulesFromCache<RegistryRuleEntry>(ids);
        }

        public override IList<RuleEntry> GetRulesFor(object[] args)
        {
            // Only args[0] is read, so callers such as RegistryEntryEditor.CheckForDuplicates pass
            // a one-element array; a value that is not a ProcessItem becomes null.
            ProcessItem process = args[0] as ProcessItem;
            return Facade.Instance.GetRulesForHost<RegistryRuleEntry>(process);
        }

        public override EntryEditor CreateInstanceOfEntryEditor(RuleEntry ruleEntry)
        {
            return new RegistryEntryEditor(ruleEntry, this);
        }
    }
}
