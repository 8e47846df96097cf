/*
 * Per-type id counter: each closed RuleEntryNextId<T> has its own static Instance, so every rule
 * entry class numbers its entries separately.
 */
namespace MinoNix.Hip.Workstation.Framework
{
    public class RuleEntryNextId<T> where T : RuleEntry
    {
        public static readonly RuleEntryNextId<T> Instance = new RuleEntryNextId<T>();
        private ulong _currId;
        private readonly object _sync = new object();

        private RuleEntryNextId()
        {
            _currId = 0;
        }

        /// <summary>
        /// Increments before reading, so the first id is 1, and after SetLastId(5) the next id is
        /// 6.
        /// </summary>
        public ulong GetNextId()
        {
            ulong result;
            lock (_sync)
            {
                _currId++;
                result = _currId;
            }
            return result;
        }

        public void SetLastId(ulong id)
        {
            lock (_sync)
            {
                _currId = id;
            }
        }
    }
}
