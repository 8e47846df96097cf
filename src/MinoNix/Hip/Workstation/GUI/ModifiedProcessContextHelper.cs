/*
 * Adapts the generic process-pair rule editing to ModifiedProcessRuleEntry by forwarding every
 * data operation to Facade.Instance with that type argument and by creating a ModifiedEntryEditor
 * bound back to this helper. The rule grid binds through GetBindingSource, edits go back through
 * SubmitRules and the cache methods, and rule lookups use GetRulesFor with both a host and a
 * subject process.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MinoNix.Hip.Workstation.Framework;

namespace MinoNix.Hip.Workstation.GUI
{
    public class ModifiedProcessContextHelper : ProcessPairContextHelper
    {
        public override string Title
        {
            get { return "Modified Processes"; }
        }

        public override Type GetUnderlyingRuleEntryType()
        {
            return typeof(ModifiedProcessRuleEntry);
        }

        public override BindingSource GetBindingSource(bool bForced)
        {
            BindingSource bindingSource = new BindingSource();
            // bForced is passed through unchanged, and a new BindingSource is built on each call.
            bindingSource.DataSource = Facade.Instance.GetRules<ModifiedProcessRuleEntry>(bForced);
    
            return bindingSource;
        }

        public override bool SubmitRules(System.Collections.IList rules, bool rehashAllRules)
        {
            List<ModifiedProcessRuleEntry> ruleEntryList = new List<ModifiedProcessRuleEntry>();
            // The typed foreach casts each element, so an item that is not a
            // ModifiedProcessRuleEntry throws InvalidCastException before anything is submitted.
            foreach (ModifiedProcessRuleEntry current in rules)
            {
                ruleEntryList.Add(current);
            }
            return Facade.Instance.SubmitRules<ModifiedProcessRuleEntry>(ruleEntryList, rehashAllRules);
        }

        public override string HeaderTextForSubjectProcess
        {
            get { return "Process being modified"; }
        }


        public override RuleEntry GetRuleEntryById(ulong id)
        {
            return Facade.Instance.GetRuleById<ModifiedProcessRuleEntry>(id);
        }


        public override void UpdateRuleInCache(RuleEntry ruleEntry, out bool bAdded)
        {
            Facade.Instance.UpdateRuleInCache<ModifiedProcessRuleEntry>(ruleEntry, out bAdded);
        }

        public override void RemoveRulesFromCache(object[] ids)
        {
            Facade.Instance.RemoveRulesFromCache<ModifiedProcessRuleEntry>(ids);
        }

        public override IList<RuleEntry> GetRulesFor(object[] args)
        {
            // args must hold at least two elements, host first and subject second; an element that
            // is not a ProcessItem becomes null through the as cast.
            ProcessItem hostProcessItem = args[0] as ProcessItem;
            ProcessItem subjectProcessItem = args[1] as ProcessItem;
            return Facade.Instance.GetRulesForProcessPair<ModifiedProcessRuleEntry>(hostProcessItem, subjectProcessItem);
        }

        public override EntryEditor CreateInstanceOfEntryEditor(RuleEntry ruleEntry)
        {
            return new ModifiedEntryEditor(ruleEntry, this);
        }
    }
}
