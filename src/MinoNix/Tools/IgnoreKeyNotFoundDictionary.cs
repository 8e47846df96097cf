/*
 * A Dictionary whose indexer returns default(TValue) for a missing key instead of throwing, and
 * whose setter adds or replaces.
 */
using System.Collections.Generic;

namespace MinoNix.Tools
{
    public class IgnoreKeyNotFoundDictionary<TKey, TValue> 
        : Dictionary<TKey, TValue>
    {
        /// <summary>
        /// Declared with new, so it only applies when the object is used through this type; through
        /// a Dictionary&lt;TKey, TValue&gt; reference the base indexer runs and throws on a missing
        /// key.
        /// </summary>
        new public TValue this[TKey key]
        {
            get
            {
                if (!ContainsKey(key))
                {
                    // Missing keys are not added on read, so reading never changes Count; the
                    // default is null for reference types and zero for int.
                    return default(TValue);
                }

                return base[key];
            }
            set
            {
                if (!ContainsKey(key))
                {
                    Add(key, value);
                }
                else
                {
                    base[key] = value;
                }
            }
        }
    }
}
