using System;
using System.Collections.Generic;
using System.Collections;

namespace MinoNix.Hip.Workstation.Framework
{
	#region Facade

	/// <summary>
	/// Facade
	/// </summary>
	public class Facade
	{
		#region static readonly instance of class

		/// <summary>
		/// singleton instance to the DataAccessAdapter
		/// </summary>
		public static readonly Facade Instance = new Facade();

		#endregion

		#region private Attributes

		/// <summary>
		/// instance to the DataAccessAdapter
		/// </summary>
		private DataAccessAdapter _dataAccessAdapter;

		/// <summary>
		/// Cache-dictionary stores all cached data by Type. The value is a sorted list with the Database id as the key and the RuleEntry as the value
		/// </summary>
		private Dictionary<System.Type, SortedList<UInt64, RuleEntry>> _cache;

		/// <summary>
		/// object that monitors all changes to rules made in the database
		/// </summary>
		private RuleChangesMonitor _ruleChangesMonitor;

		/// <summary>
		/// locking-object used for synchronizing read- and write access to the cache
		/// </summary>
		private object _sync = new object();

		#endregion

		#region Constructor/Destructor

		/// <summary>
		/// Created once through the static Instance field, so every caller shares one cache and one
		/// change monitor.
		/// </summary>
		private Facade()
		{
			_dataAccessAdapter = new DataAccessAdapter();
			_cache = new Dictionary<Type, SortedList<ulong, RuleEntry>>();
			_ruleChangesMonitor = new RuleChangesMonitor();
		}

		#endregion

		#region public Methods

		/// <summary>
		/// clears the cache
		/// </summary>
		private void ClearCache()
		{
			lock (_sync)
			{
				this._cache.Clear();
			}
		}

		/// <summary>
		/// gets all rules of the given type, from the cache or, if forced or changed, from the database
		/// </summary>
		/// <param name="bForced">true to re-read the rules from the database</param>
		public IList<T> GetRules<T>(bool bForced) where T : RuleEntry
		{
			Type type = typeof(T);

			// for this type start tracking changes to rules
			this._ruleChangesMonitor.StartSinkingFor(type);

			// check if the rules for this type have changed
			if (this._ruleChangesMonitor.RulesChangedFor(type))
			{
				// A change reported by the monitor is handled the same as a caller-forced reload,
				// so the stale cache entry for this type is dropped.
				bForced = true;
			}

			SortedList<UInt64, T> rules = new SortedList<ulong, T>();

			bool needToReadDB = false;

			lock (_sync)
			{
				if (bForced)
				{
					if (this._cache.ContainsKey(type))
					{
						this._cache.Remove(type);
					}

					needToReadDB = true;
				}
				else
				{
					if (!this._cache.ContainsKey(type))
					{
						needToReadDB = true;
					}
					else
					{
						SortedList<UInt64, RuleEntry> cachedEntries = this._cache[type];

						// Cached entries were stored under typeof(T), so casting them back to T
						// holds for every entry of this list.
						foreach (RuleEntry rule in cachedEntries.Values)
						{
							rules.Add(rule.Id, (T)rule);
						}
					}
				}

				if (needToReadDB)
				{
					// Replaces the empty list built above. The cache gets its own list holding the
					// same rule objects, so later cache edits do not change the list returned
					// here.
					rules = this._dataAccessAdapter.GetRules<T>();

					SortedList<UInt64, RuleEntry> ruleEntries = new SortedList<ulong, RuleEntry>();

					foreach (T rule in rules.Values)
					{
						ruleEntries.Add(rule.Id, rule);
					}
					// Add cannot hit a duplicate key: the forced path removed the type, and the
					// other path only gets here when the type was missing. Both checks happen
					// under the same lock.
					this._cache.Add(type, ruleEntries);
				}
			}

			return rules.Values;
		}

		/// <summary>
		/// saves the rules to the database
		/// </summary>
		/// <param name="rules"></param>
		/// <param name="rehashAllRules"></param>
		public bool SubmitRules<T>(IList<T> rules, bool rehashAllRules) where T : RuleEntry
		{
			bool result = false;
			Type type = typeof(T);

			try
			{
				// monitor all changes that will be made to rules in the database on this machine
				//  this prevents this client from re-reading all rules when he made changes to the rules by himself
				_ruleChangesMonitor.StopFilterFor(type);

				result = this._dataAccessAdapter.SubmitRules<T>(rules, rehashAllRules);
			}
			finally
			{
				// monitor all changes that will be made to rules in the database on this machine
				_ruleChangesMonitor.StartFilterFor(type);
			}

			return result;
		}

		/// <summary>
		/// Gets one rule identified by its id
		/// </summary>
		/// <param name="id"></param>
		public T GetRuleById<T>(UInt64 id) where T : RuleEntry
		{
			// Loads the cache for this type first, so the indexer below finds an entry for the
			// type.
			this.GetRules<T>(false);

			lock (_sync)
			{
				Type type = typeof(T);
				SortedList<UInt64, RuleEntry> ruleList = this._cache[type];

				if (ruleList == null || ruleList.Count == 0)
				{
					return default(T);
				}
				// An id that is not cached gives default(T), which is null for rule classes.
				if (ruleList.ContainsKey(id))
				{
					return (T)ruleList[id];
				}
			}

			return default(T);
		}

		public void UpdateRuleInCache<T>(RuleEntry ruleEntry, out bool bAdded) where T : RuleEntry
		{
			// Loads the cache for this type first; an existing id is overwritten and a new id is
			// added.
			this.GetRules<T>(false);

			lock (_sync)
			{
				bAdded = true;

				Type type = typeof(T);
				SortedList<UInt64, RuleEntry> ruleList = this._cache[type];
				if (ruleList.ContainsKey(ruleEntry.Id))
				{
					ruleList[ruleEntry.Id] = ruleEntry;
					bAdded = false;
				}
				else
				{
					ruleList.Add(ruleEntry.Id, ruleEntry);
				}
			}

		}

		/// <summary>
		/// Removes a given set of rules identified by the Db id from the cache
		/// </summary>
		/// <param name="ids"></param>
		public void RemoveRulesFromCache<T>(object[] ids) where T : RuleEntry
		{
			this.GetRules<T>(false);

			lock (_sync)
			{
				Type type = typeof(T);
				SortedList<UInt64, RuleEntry> ruleList = this._cache[type];
				foreach (object idAsObj in ids)
				{
					// Each id must be a boxed UInt64. Unboxing any other numeric type, such as a
					// boxed Int64, throws InvalidCastException.
					UInt64 id = (UInt64)idAsObj;

					if (ruleList.ContainsKey(id))
					{
						ruleList.Remove(id);
					}

				}
			}
		}

		/// <summary>
		/// Gets the rules that fit the given process pair
		/// </summary>
		/// <param name="hostProcessItem"></param>
		/// <param name="subjectProcessItem"></param>
		public IList<RuleEntry> GetRulesForProcessPair<T>(ProcessItem hostProcessItem, ProcessItem subjectProcessItem) where T : BaseProcessPairRuleEntry
		{

			List<RuleEntry> rules = new List<RuleEntry>();

			// With neither process given, nothing can match, so the cache is not loaded.
			if (hostProcessItem == null && subjectProcessItem == null)
			{
				return rules;
			}

			this.GetRules<T>(false);

			lock (this._sync)
			{

				Type type = typeof(T);
				SortedList<UInt64, RuleEntry> allRules = this._cache[type];

				bool hostFound = false;
				bool subjectFound = false;

				// The constraint on T means entries cached under typeof(T) derive from
				// BaseProcessPairRuleEntry, so this cast holds.
				foreach (BaseProcessPairRuleEntry rule in allRules.Values)
				{
					if (hostProcessItem != null && hostProcessItem.Equals(rule.HostProcessItem))
					{
						hostFound = true;
					}
					if (subjectProcessItem != null && subjectProcessItem.Equals(rule.SubjectProcessItem))
					{
						subjectFound = true;
					}

					// Every clause needs hostFound, so a null host never matches even when a
					// subject is given. When the subject is null, the third clause is true and
					// short-circuits the fourth, so IsEmpty is only read on a non-null subject.
					if ((//both must be found:
						 (hostFound && subjectFound) ||
						 //OR the host must be found and the rule's RuleValidForAllSubjects flag must be true
						 (hostFound && rule.RuleValidForAllSubjects) ||
						 //OR the host must be found and the subjectProcessItem is null
						 ( hostFound && subjectProcessItem == null) ||
						 //OR the host must be found and the subjectProcessItem is empty
						 ( hostFound && subjectProcessItem.IsEmpty)
						)
					)
					{
						rules.Add (rule);
					}

					// The flags are reset so a match on one rule does not carry over to the next.
					hostFound = false;
					subjectFound = false;
				}
			}

			return rules;
		}

		/// <summary>
		/// Gets the rules that fit the given host process
		/// </summary>
		/// <param name="hostProcessItem"></param>
		public IList<RuleEntry> GetRulesForHost<T>(ProcessItem hostProcessItem) where T : RuleEntry
		{

			List<RuleEntry> rules = new List<RuleEntry>();

			// A null host cannot match any rule, so the cache is not loaded.
			if (hostProcessItem == null)
			{
				return rules;
			}

			this.GetRules<T>(false);

			lock (this._sync)
			{

				Type type = typeof(T);
				SortedList<UInt64, RuleEntry> allRules = this._cache[type];

				bool hostFound = false;

				foreach (RuleEntry rule in allRules.Values)
				{
					if (hostProcessItem != null && hostProcessItem.Equals(rule.HostProcessItem))
					{
						hostFound = true;
					}

					if (hostFound)
					{
						rules.Add(rule);
					}

					hostFound = false;
				}
			}

			return rules;
		}

		/// <summary>
		/// Gets the eventlog for the local machine
		/// </summary>
		/// <returns>the list of eventlog entries or null in case of any error</returns>
		public List<EventEntry> GetEventLog()
		{
			// Only entries for this machine's name are requested.
			return this._dataAccessAdapter.GetEventLogForMachine(Environment.MachineName);
		}

		/// <summary>
		/// Deletes all entries from the event log
		/// </summary>
		/// <returns>true if successful</returns>
		public bool DeleteLog()
		{
			return this._dataAccessAdapter.DeleteLog();
		}


		/// <summary>
		/// reads the last process snapshot
		/// </summary>
		public SortableBindingList<AnalysedProcessItem> GetProcessSnapshot()
		{
			return this._dataAccessAdapter.GetProcessSnapshot();
		}

		/// <summary>
		/// writes the list of processes to the database and marks it as last snapshot
		/// </summary>
		/// <param name="snapshot"></param>
		public bool SubmitProcessSnapshot(SortableBindingList<AnalysedProcessItem> snapshot)
		{
			return this._dataAccessAdapter.SubmitProcessSnapshot(snapshot);
		}

		#endregion
	}

	#endregion
}
