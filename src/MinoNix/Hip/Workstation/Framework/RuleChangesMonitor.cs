/*
 * Tracks, per rule type, whether that type's rule file has changed on disk. StartSinkingFor puts a
 * FileSystemWatcher on the file named by FileNameRuleEntry. The watcher's handlers run on watcher
 * threads and set a per-type flag, which RulesChangedFor reads and clears. StopFilterFor and
 * StartFilterFor pause and resume a watcher that already exists. Both dictionaries are shared with
 * the event handlers and are guarded by _sync.
 */
using System;
using System.IO;
using System.Collections.Generic;



namespace MinoNix.Hip.Workstation.Framework
{
    public class RuleChangesMonitor
    {
        /// <summary>
        /// Keys are added to this and _state together and never removed, so a type is in one
        /// exactly when it is in the other.
        /// </summary>
        private Dictionary<Type, FileSystemWatcher> _monitoredTypes;
        private Dictionary<Type, bool> _state;
        private readonly object _sync = new object();
        private readonly object _syncProps = new object();

        public RuleChangesMonitor()
        {
            _monitoredTypes = new Dictionary<Type, FileSystemWatcher>();
            _state = new Dictionary<Type, bool>();
        }

        public void StartSinkingFor(Type type)
        {
            lock (_sync)
            {
                // A second call for the same type does nothing, so one file never gets two
                // watchers.
                if (_monitoredTypes.ContainsKey(type))
                {
                    return;
                }

                string fileName = FileNameRuleEntry.GetFileName(type);
                FileInfo info = new FileInfo(fileName);
                // Watches only this file name in its folder, so events for other files there are
                // not raised.
                FileSystemWatcher watcher = new FileSystemWatcher(info.DirectoryName, info.Name);
                _monitoredTypes.Add(type, watcher);
                _state.Add(type, false);

                // Watch for changes in LastAccess and LastWrite times, and the renaming of files.
                watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite | NotifyFilters.LastAccess;

                // Add event handlers.
                watcher.Changed += new FileSystemEventHandler(OnChanged);
                watcher.Created += new FileSystemEventHandler(OnChanged);
                watcher.Deleted += new FileSystemEventHandler(OnChanged);
                watcher.Renamed += new RenamedEventHandler(OnRenamed);

                // Begin watching.
                watcher.EnableRaisingEvents = true;
            }
        }

        public bool RulesChangedFor(Type type)
        {
            lock (_sync)
            {
                if (_state.ContainsKey(type))
                {
                    // Read-and-clear: a true result is reported once, and later calls return false
                    // until another file event arrives. A type that was never started returns
                    // false.
                    bool result = _state[type];
                    if (result)
                    {
                        _state[type] = false;
                    }
                    return result;
                }

                return false;
            }
        }

        public void StopFilterFor(Type type)
        {
            lock (_sync)
            {
                if (_monitoredTypes.ContainsKey(type))
                {
                    FileSystemWatcher watcher = _monitoredTypes[type];
                    // Events are not raised while the watcher is disabled, so changes made before
                    // StartFilterFor do not set the flag.
                    watcher.EnableRaisingEvents = false;
                }
            }
        }

        public void StartFilterFor(Type type)
        {
            lock (_sync)
            {
                if (_monitoredTypes.ContainsKey(type))
                {
                    FileSystemWatcher watcher = _monitoredTypes[type];
                    watcher.EnableRaisingEvents = true;
                }
            }
        }

        private void OnChanged(object source, FileSystemEventArgs e)
        {
            // Specify what is done when a file is changed, created, or deleted.
            Type typeFound = null;
            bool found = false;
            lock (_sync)
            {
                // Recomputes each type's file name and compares it with the event path by exact,
                // case-sensitive match to find which type the event is for.
                foreach (Type type in _monitoredTypes.Keys)
                {
                    string fileName = FileNameRuleEntry.GetFileName(type);
                    if (e.FullPath == fileName)
                    {
                        found = true;
                        typeFound = type;
                        break;
                    }
                }
            }

            if (found && typeFound != null)
            {
                lock (_sync)
                {
                    if (_state.ContainsKey(typeFound))
                    {
                        _state[typeFound] = true;
                    }
                }
            }
        }

        private void OnRenamed(object source, RenamedEventArgs e)
        {
            // Specify what is done when a file is renamed.
            Type typeFound = null;
            bool found = false;
            lock (_sync)
            {
                foreach (Type type in _monitoredTypes.Keys)
                {
                    string fileName = FileNameRuleEntry.GetFileName(type);
                    // Matches on the name before the rename, so renaming the watched file away
                    // marks it changed.
                    if (e.OldFullPath == fileName)
                    {
                        found = true;
                        typeFound = type;
                        break;
                    }
                }
            }

            if (found && typeFound != null)
            {
                lock (_sync)
                {
                    if (_state.ContainsKey(typeFound))
                    {
                        _state[typeFound] = true;
                    }
                }
            }

        }
    }
}
