/*
 * Describes one executable by its path, version, company, description and content hash, and rule
 * entries use it to identify their host process. The constructor normalizes the path, derives a
 * special-folder form used for equality and hashing, and flags services.exe. ShortFileDescription
 * builds its display text on first read from the description and base file name.
 * RefreshVersionInfo can later replace the version data with values read from the file itself.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using MinoNix.Tools;

namespace MinoNix.Hip.Workstation.Framework
{
    [Serializable]
    public class ProcessItem
    {
        private readonly string _driveBasedProcessName;
        private readonly string _formattedProcessName;
        private readonly bool _isNtServiceParent;
        private string _hashOfProcessFileContent;
        /// <summary>
        /// Null means not yet computed. ShortFileDescription fills this once and keeps it, so later
        /// changes to Description do not alter the text.
        /// </summary>
        private string _shortFileDescription;

        private string _version;
        private string _company;
        private string _description;
        private string _baseFileName;

        public ProcessItem(
            string driveBasedProcessName,
            string version,
            string company,
            string description,
            string hashOfProcessFileContent)
        {
            // Removes every \??\ occurrence, so "\??\C:\Tools\app.exe" becomes "C:\Tools\app.exe".
            _driveBasedProcessName = driveBasedProcessName.Replace(@"\??\", string.Empty);

            _version = version;
            _company = company;
            _description = description;

            // Order matters: CheckIfNtService reads _formattedProcessName, so this must be set
            // before the next line.
            _formattedProcessName = SpecialFolders.Instance.ToFormatted(_driveBasedProcessName);
            _isNtServiceParent = this.CheckIfNtService();

            _shortFileDescription = null;
            // Split always returns at least one element, so the base name is always assigned. For
            // example, "C:\Tools\app.exe" and "/opt/tools/app.exe" give "app.exe".
            string[] parts = _driveBasedProcessName.Split('\\', '/');
            if (parts.Length > 0)
            {
                _baseFileName = parts[parts.Length - 1].Trim();
            }
            _hashOfProcessFileContent = hashOfProcessFileContent;
        }

        /// <summary>
        /// Items are equal when their formatted paths match ignoring case. Version, company,
        /// description and hash are not compared, so two items for the same path with different
        /// hashes are still equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            ProcessItem other = obj as ProcessItem;
            if (other == null)
            {
                return false;
            }

            return _formattedProcessName.Equals(other._formattedProcessName, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Uses the same case-insensitive comparer as Equals, so equal items always hash alike, as
        /// hashed collections require.
        /// </summary>
        public override int GetHashCode()
        {
            return StringComparer.InvariantCultureIgnoreCase.GetHashCode(_formattedProcessName);
        }

        public string DriveBasedProcessName
        {
            get { return _driveBasedProcessName; }
        }

        public string FormattedProcessName
        {
            get { return _formattedProcessName; }
        }

        public bool IsNtServiceParent
        {
            get { return _isNtServiceParent; }
        }

        public string ShortFileDescription
        {
            get
            {
                if (_shortFileDescription == null)
                {
                    _shortFileDescription = this.GetDescription(_driveBasedProcessName);
                }
                return _shortFileDescription;
            }
        }

        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        public string Company
        {
            get { return _company; }
            set { _company = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// A path made only of whitespace also counts as empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return this.DriveBasedProcessName.Trim() == string.Empty;
            }
        }

        public string HashOfProcessFileContent
        {
            get
            {
                return _hashOfProcessFileContent;
            }
            set { _hashOfProcessFileContent = value; }
        }

        /// <summary>
        /// Each field is replaced only when the file yields a non-empty value; otherwise the
        /// existing value stays.
        /// </summary>
        public void RefreshVersionInfo()
        {
            FileVersionRetriever retriever = new FileVersionRetriever(_driveBasedProcessName);
            if (retriever.Version != string.Empty)
            {
                _version = retriever.Version;
            }
            if (retriever.Company != string.Empty)
            {
                _company = retriever.Company;
            }
            if (retriever.Description != string.Empty)
            {
                _description = retriever.Description;
            }
        }

        private bool CheckIfNtService()
        {
            if (string.IsNullOrEmpty(_formattedProcessName))
            {
                return false;
            }
            // True only when SpecialFolders has formatted the path to exactly this text, ignoring
            // case.
            return _formattedProcessName.Equals(@"*System*\services.exe", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Description " Notepad " with base name "notepad.exe" gives "Notepad [notepad.exe]". An
        /// empty description gives "[notepad.exe]", and both empty give "[Not available]".
        /// </summary>
        private string GetDescription(string fileName)
        {
            StringBuilder result = new StringBuilder();
            if (_description.Trim() != string.Empty)
            {
                result.Append(_description.Trim());
            }

            if (_baseFileName != string.Empty)
            {
                if (result.Length > 0)
                {
                    result.Append(" ");
                }
                result.Append("[" + _baseFileName + "]");

            }
            if (result.Length == 0)
            {
                result.Append(string.Format("[{0}]", "Not available"));
            }
            return result.ToString();

        }
    }
}
