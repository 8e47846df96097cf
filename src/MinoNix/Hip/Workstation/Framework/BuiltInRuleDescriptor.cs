/*
 * A mutable, serializable record of whether a rule is built in, whether that built-in rule allows
 * the action, and the text shown for it.
 */
using System;

namespace MinoNix.Hip.Workstation.Framework
{
    [Serializable]
    public class BuiltInRuleDescriptor
    {
        private bool _isBuiltinRule;
        /// <summary>
        /// Defaults to true, so a new descriptor allows unless a caller sets it otherwise. The two
        /// strings start empty rather than null.
        /// </summary>
        private bool _builtInAllowed = true;
        private string _ruleDescription = string.Empty;
        private string _reason = string.Empty;

        public BuiltInRuleDescriptor()
        {
        }

        public bool IsBuiltinRule
        {
            get
            {
                return this._isBuiltinRule;
            }
            set
            {
                this._isBuiltinRule = value;
            }
        }

        public bool BuiltInAllowed
        {
            get
            {
                return this._builtInAllowed;
            }
            set
            {
                this._builtInAllowed = value;
            }
        }

        public string RuleDescription
        {
            get
            {
                return this._ruleDescription;
            }
            set
            {
                this._ruleDescription = value;
            }
        }

        public string Reason
        {
            get
            {
                return this._reason;
            }
            set
            {
                this._reason = value;
            }
        }
    }
}
