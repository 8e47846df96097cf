/*
 * Connects the generic rule editor to WindowsHookRuleEntry by forwarding listing, submit, lookup
 * and cache calls to Facade.Instance with that type, and by creating a WindowsHookEntryEditor tied
 * to this helper for editing. As with registry rules, lookups for a rule use the host process
 * only.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using MinoNix.Hip.Workstation.Framework;

namespace MinoNix.Hip.Workstation.GUI
{
    public class WindowsHookContextHelper : ContextHelper
    {
        public override string Title
        {
            get { return "Editor for system wide Windows hooks"; }
        }

        public override Type GetUnderlyingRuleEntryType()
        {
            return typeof(WindowsHookRuleEntry);
        }

        public override BindingSource GetBindingSource(bool bForced)
        {
            BindingSource bindingSource = new BindingSource();
            // bForced is forwarded unchanged, and each call builds a new BindingSource over the
            // facade's result.
            bindingSource.DataSource = Facade.Instance.GetRules<WindowsHookRuleEntry>(bForced);
      
            return bindingSource;
        }

        public override bool SubmitRules(System.Collections.IList rules, bool rehashAllRules)
        {
            List<WindowsHookRuleEntry> ruleEntryList = new List<WindowsHookRuleEntry>();
            // The typed foreach casts each element, so an item of any other type throws
            // InvalidCastException before submission.
            foreach (WindowsHookRuleEntry current in rules)
            {
                ruleEntryList.Add(current);
            }
            return Facade.Instance.SubmitRules<WindowsHookRuleEntry>(ruleEntryList, rehashAllRules);
        }

        public override RuleEntry GetRuleEntryById(ulong id)
        {
            return Facade.Instance.GetRuleById<WindowsHookRuleEntry>(id);
        }

        public override void UpdateRuleInCache(RuleEntry ruleEntry, out bool bAdded)
        {
            Facade.Instance.UpdateRuleInCache<WindowsHookRuleEntry>(ruleEntry, out bAdded);
        }

        public override void RemoveRulesFromCache(object[] ids)
        {
            Facade.Instance.RemoveRulesFromCache<WindowsHookRuleEntry>(ids);
        }

        public override IList<RuleEntry> GetRulesFor(object[] args)
        {
            // Only args[0] is read; a value there that is not a ProcessItem becomes null through
            // the as cast.
            ProcessItem process = args[0] as ProcessItem;
            return Facade.Instance.GetRulesForHost<WindowsHookRuleEntry>(process);
        }

        public override EntryEditor CreateInstanceOfEntryEditor(RuleEntry ruleEntry)
        {
            return new WindowsHookEntryEditor(ruleEntry, this);
        }
    }
}
