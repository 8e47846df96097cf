/*
 * Swaps the leading part of a path between a well-known Windows folder and a placeholder token
 * such as "*ProgramFiles*", so paths can be stored without machine-specific folders and expanded
 * again later. The singleton's constructor resolves each special folder once and fills two
 * dictionaries, one from folder path to token and one from token back to folder path. ToFormatted
 * and FromFormatted each scan one dictionary, replace the first prefix that matches
 * case-insensitively and keep the rest of the path. Both scans take the same lock.
 */
using System;
using System.Collections.Generic;
using System.Security;

namespace MinoNix.Tools
{
    /// <summary>
    /// Summary description for SpecialFolders.
    /// </summary>
    public sealed class SpecialFolders
    {
        #region Public static readonly members

        public static readonly SpecialFolders Instance = new SpecialFolders();

        /// <summary>
        /// Every token begins with '*', which FromFormatted uses as a cheap check before scanning,
        /// and ends with '*', which keeps it from matching the start of another token.
        /// </summary>
        public const string _applicationData = "*ApplicationData*";
        public const string _commonApplicationData = "*CommonApplicationData*";
        public const string _commonProgramFiles = "*CommonProgramFiles*";
        public const string _localApplicationData = "*LocalApplicationData*";
        public const string _programFiles = "*ProgramFiles*";
        public const string _startup = "*Startup*";
        public const string _system = "*System*";

        #endregion Public static readonly members

        #region Private fields

        /// <summary>
        /// Keyed by resolved folder path; a path already present keeps its first token, so two
        /// folders resolving to the same path both format to whichever token was added first.
        /// </summary>
        private Dictionary<string, string> _normalToFormatted;
        /// <summary>
        /// Keyed by token; values are folder paths as resolved in the constructor and may be empty
        /// when a folder is not defined on this machine.
        /// </summary>
        private Dictionary<string, string> _formattedToNormal;
        private object _myLock = new object();
        #endregion

        #region Constructors

        private SpecialFolders()
        {
            _normalToFormatted = new Dictionary<string, string>();
            _formattedToNormal = new Dictionary<string, string>();

            // Empty paths are skipped because an empty key would match the start of every path.
            string applicationData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // The ContainsKey check avoids the ArgumentException that Add throws on a duplicate
            // key when two special folders resolve to the same path.
            if (!string.IsNullOrEmpty(applicationData)
                && applicationData.Trim() != string.Empty
                && !_normalToFormatted.ContainsKey(applicationData))
                _normalToFormatted.Add(applicationData.Trim(), _applicationData);

            string commonApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            if (!string.IsNullOrEmpty(commonApplicationData)
                && commonApplicationData.Trim() != string.Empty
                && !_normalToFormatted.ContainsKey(commonApplicationData))
                _normalToFormatted.Add(commonApplicationData, _commonApplicationData);

            string commonProgramFiles = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
            if (!string.IsNullOrEmpty(commonProgramFiles)
                && commonProgramFiles.Trim() != string.Empty
                && !_normalToFormatted.ContainsKey(commonProgramFiles))
                _normalToFormatted.Add(commonProgramFiles, _commonProgramFiles);

            string localApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            if (!string.IsNullOrEmpty(localApplicationData)
                && localApplicationData.Trim() != string.Empty
                && !_normalToFormatted.ContainsKey(localApplicationData))
                _normalToFormatted.Add(localApplicationData, _localApplicationData);

            string programFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            if (!string.IsNullOrEmpty(programFiles)
                && programFiles.Trim() != string.Empty
                && !_normalToFormatted.ContainsKey(programFiles))
                _normalToFormatted.Add(programFiles, _programFiles);

            string startup = Environment.GetFolderPath(Environment.SpecialFolder.Startup);
            if (!string.IsNullOrEmpty(startup)
                && startup.Trim() != string.Empty
                && !_normalToFormatted.ContainsKey(startup))
                _normalToFormatted.Add(startup, _startup);

            string system = Environment.GetFolderPath(Environment.SpecialFolder.System);
            if (!string.IsNullOrEmpty(system)
                && system.Trim() != string.Empty
                && !_normalToFormatted.ContainsKey(system))
                _normalToFormatted.Add(system, _system);

            // The token constants are never empty, so all seven reverse entries are always added;
            // only the resolved value can be empty, and FromFormatted skips such entries.
            applicationData = _applicationData;
            if (!string.IsNullOrEmpty(applicationData)
                && applicationData.Trim() != string.Empty
                && !_formattedToNormal.ContainsKey(applicationData))
                _formattedToNormal.Add(applicationData.Trim(), Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));

            commonApplicationData = _commonApplicationData;
            if (!string.IsNullOrEmpty(commonApplicationData)
                && commonApplicationData.Trim() != string.Empty
                && !_formattedToNormal.ContainsKey(commonApplicationData))
                _formattedToNormal.Add(commonApplicationData, Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));

            commonProgramFiles = _commonProgramFiles;
            if (!string.IsNullOrEmpty(commonProgramFiles)
                && commonProgramFiles.Trim() != string.Empty
                && !_formattedToNormal.ContainsKey(commonProgramFiles))
                _formattedToNormal.Add(commonProgramFiles, Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles));

            localApplicationData = _localApplicationData;
            if (!string.IsNullOrEmpty(localApplicationData)
                && localApplicationData.Trim() != string.Empty
                && !_formattedToNormal.ContainsKey(localApplicationData))
                _formattedToNormal.Add(localApplicationData, Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));

            programFiles = _programFiles;
            if (!string.IsNullOrEmpty(programFiles)
                && programFiles.Trim() != string.Empty
                && !_formattedToNormal.ContainsKey(programFiles))
                _formattedToNormal.Add(programFiles, Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles));

            startup = _startup;
            if (!string.IsNullOrEmpty(startup)
                && startup.Trim() != string.Empty
                && !_formattedToNormal.ContainsKey(startup))
                _formattedToNormal.Add(startup, Environment.GetFolderPath(Environment.SpecialFolder.Startup));

            system = _system;
            if (!string.IsNullOrEmpty(system)
                && system.Trim() != string.Empty
                && !_formattedToNormal.ContainsKey(system))
                _formattedToNormal.Add(system, Environment.GetFolderPath(Environment.SpecialFolder.System));

        }

        #endregion Constructors

        #region Public members

        /// <summary>
        /// If the start chars are equal to *, we will replace them to the 
        /// special folders names
        /// </summary>
        public string FromFormatted(string formattedFileName)
        {
            string returnValue = formattedFileName;
            // A null input throws here; input that does not start with '*' is returned unchanged
            // without taking the lock.
            if (formattedFileName.StartsWith(@"*"))
            {
                lock (_myLock)
                {
                    foreach (KeyValuePair<string, string> kv in _formattedToNormal)
                    {
                        // Entries with an empty folder path are skipped, so a token is never
                        // replaced by nothing.
                        if (!string.IsNullOrEmpty(kv.Key)
                            && kv.Key.Trim() != string.Empty
                            && !string.IsNullOrEmpty(kv.Value)
                            && kv.Value.Trim() != string.Empty)
                        {
                            // Example: "*programfiles*\App\a.exe" matches "*ProgramFiles*"
                            // case-insensitively and, if Program Files resolves to "C:\Program
                            // Files", becomes "C:\Program Files\App\a.exe".
                            bool replaced = formattedFileName.StartsWith(kv.Key, StringComparison.InvariantCultureIgnoreCase);
                            if (replaced)
                            {
                                returnValue = kv.Value;
                                // A bare token such as "*System*" expands to the folder path
                                // alone.
                                if (formattedFileName.Length > kv.Key.Length)
                                {
                                    returnValue = returnValue + formattedFileName.Substring(kv.Key.Length);
                                }
                                // The first match wins; which entry is tried first follows the
                                // dictionary's enumeration order.
                                break;
                            }
                        }
                    }    
                }
            }
            return returnValue;
        }

        /// <summary>
        /// If the start chars are equal to a special folder path then we will
        /// replace them to the special folders placeholders
        /// </summary>
        public string ToFormatted(string normalFileName)
        {
            string returnValue = normalFileName;
            lock (_myLock)
            {

                // Unlike FromFormatted there is no quick filter, so every input scans all entries;
                // a null input throws once there is at least one entry.
                foreach (KeyValuePair<string, string> kv in _normalToFormatted)
                {
                    if (!string.IsNullOrEmpty(kv.Key)
                        && kv.Key.Trim() != string.Empty
                        && !string.IsNullOrEmpty(kv.Value)
                        && kv.Value.Trim() != string.Empty)
                    {
                        // Example: with System resolving to "C:\Windows\System32",
                        // "C:\Windows\System32\x.dll" becomes "*System*\x.dll"; when one folder
                        // lies inside another, the token used depends on which entry the
                        // enumeration reaches first.
                        bool replaced = normalFileName.StartsWith(kv.Key, StringComparison.InvariantCultureIgnoreCase);
                        if (replaced)
                        {
                            returnValue = kv.Value;
                            if (normalFileName.Length > kv.Key.Length)
                            {
                                returnValue = returnValue + normalFileName.Substring(kv.Key.Length);
                            }
                            break;
                        }
                    }
                }
            }
            return returnValue;
        }

        #endregion Public members
    }
}
