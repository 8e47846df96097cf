/*
 * Serves every data and registration request from the desktop GUIs on the service side. Most
 * requests turn BinaryFormatter byte arrays into objects and hand them to Facade.Instance, or the
 * reverse. The class owns the runtime configuration and the map of registered GUIs, both guarded
 * by one lock. It works out the licence state from the saved install date, the trial length and an
 * encrypted licence file. The constructor must finish before RuntimeConfiguration is read, because
 * it creates, loads and monitors the configuration and reads the licence; Close then disposes the
 * GUIs and closes the monitor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

using ActivationWSTest.au.com.minonix.www;
using MinoNix.Enforce.Desktop.InteractiveClient;
using MinoNix.Hip.Globals;
using MinoNix.Security.Cryptography;
using MinoNix.Serialisation;
using MinoNix.Tools;
using MinoNix.Utilities;

namespace MinoNix.Hip.Workstation.Framework
{
    /// <summary>
    /// The service's side of every remote call of the GUI: the runtime configuration, the rules,
    /// the event log, the process snapshot, the licence and the registered GUIs.
    /// </summary>
    public class ServiceHouseKeeper : IDesktopDataInterface, IDesktopRegistrationInterface
    {
        /// <summary>
        /// Set by the service when it starts; the remoting objects read it by reflection.
        /// </summary>
        public static ServiceHouseKeeper Instance;

        /// <summary>
        /// Held while _config is read or swapped and while _guis changes. Serialising a returned
        /// configuration happens outside it, so a caller may hold an object that has since been
        /// replaced.
        /// </summary>
        private readonly object _sync = new object();
        private DesktopRuntimeConfiguration _config;
        private readonly ConfigChangesMonitor _configChangesMonitor;
        /// <summary>
        /// Keyed by DesktopInteractiveClient.Key. UnregisterGUI builds its key with its own format
        /// string, so it finds an entry only if Key uses that same format.
        /// </summary>
        private readonly Dictionary<string, DesktopInteractiveClient> _guis = new Dictionary<string, DesktopInteractiveClient>();
        /// <summary>
        /// The same instance both encrypts in SaveLicence and decrypts in LoadLicence, so a file
        /// written here reads back with the same settings.
        /// </summary>
        private readonly CryptEncryptHelper _licenceEncryption = new CryptEncryptHelper(true, HashAlgorithmString.SHA1, EncryptionKeySizeInBits.KeySize256);
        /// <summary>
        /// Read from the licence file once in the constructor and set again only by a successful
        /// SetLicensingDetails; GetLicensingType trusts this flag instead of rereading the file.
        /// </summary>
        private bool _registered;

        public ServiceHouseKeeper()
        {
            _config = new DesktopRuntimeConfiguration();
            // A fresh install keeps the install date of the service's first start.
            if (!File.Exists(_config.GetFileName()))
                _config.Save();
            // Load always runs, so _config holds the file's values, including an install date
            // saved just above on a first start.
            _config.Load();
            // Any failure reading the licence leaves a new LicensingInfo in its place, so only a
            // decrypted licence of type Registered sets the flag.
            _registered = LoadLicence().LicensingType == LicensingType.Registered;
            // Created after the configuration exists; SetRuntimeConfiguration calls Update on it
            // after each swap.
            _configChangesMonitor = new ConfigChangesMonitor(ConfigModifiers.Service);
        }

        /// <summary>
        /// The configuration the service decides with.
        /// </summary>
        public DesktopRuntimeConfiguration RuntimeConfiguration
        {
            // Returns the shared object itself, not a copy; the lock covers only the read of the
            // reference.
            get { lock (_sync) { return _config; } }
        }

        /// <summary>
        /// The driver's spool folder (the driver stand-in): HIP_DRIVER_SPOOL, by default
        /// /var/tmp/hipdriver.
        /// </summary>
        public static string DriverSpoolFolder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("HIP_DRIVER_SPOOL");
                return string.IsNullOrEmpty(folder) ? "/var/tmp/hipdriver" : folder;
            }
        }

        public void Close()
        {
            lock (_sync)
            {
                foreach (DesktopInteractiveClient gui in _guis.Values)
                    gui.Dispose();
                _guis.Clear();
            }
            // The GUIs are disposed and cleared under the lock; the monitor is closed after it is
            // released.
            _configChangesMonitor.Close();
        }

        #region IDesktopDataInterface

        public bool GetRuntimeConfiguration(out byte[] configInBytes)
        {
            // Returns false when the serialiser yields null.
            configInBytes = SerialisationUtil.SerialiseToByteArrayUsingBinaryFormatter(RuntimeConfiguration);
            return configInBytes != null;
        }

        public bool SetRuntimeConfiguration(byte[] configInBytes)
        {
            // Bytes that do not deserialise give null, which rejects the call and leaves the
            // current configuration untouched.
            DesktopRuntimeConfiguration config = SerialisationUtil.DeserialiseFromByteArrayUsingBinaryFormatter<DesktopRuntimeConfiguration>(configInBytes);
            if (config == null)
                return false;

            lock (_sync)
            {
                // The trial runs from the service's own install date, whatever a client sends.
                config.InstallDate = _config.InstallDate;
                // Saving and then reloading puts the received configuration on disk and makes the
                // kept object hold what the file now holds before it replaces _config.
                config.Save();
                config.Load();
                _config = config;
            }
            // Runs after the lock is released, once the new configuration is already saved and in
            // use.
            _configChangesMonitor.Update();
            return true;
        }

        public bool GetEventLog(out byte[] logEntriesInBytes)
        {
            logEntriesInBytes = SerialisationUtil.SerialiseToByteArrayUsingBinaryFormatter(Facade.Instance.GetEventLog());
            return logEntriesInBytes != null;
        }

        public bool DeleteLog()
        {
            return Facade.Instance.DeleteLog();
        }

        public bool GetListOfRulesFor<T>(out byte[] listOfRulesInBytes) where T : RuleEntry
        {
            // Serialises a new List copied from what GetRules(true) returns.
            IList<T> rules = new List<T>(Facade.Instance.GetRules<T>(true));
            listOfRulesInBytes = SerialisationUtil.SerialiseToByteArrayUsingBinaryFormatter(rules);
            return listOfRulesInBytes != null;
        }

        public bool SubmitListOfRulesFor<T>(byte[] listOfRulesInBytes, bool rehashAllRules) where T : RuleEntry
        {
            IList<T> rules = SerialisationUtil.DeserialiseFromByteArrayUsingBinaryFormatter<IList<T>>(listOfRulesInBytes);
            // A byte array that does not deserialise, or a failed submit, returns false and skips
            // the GetRules call below.
            if (rules == null || !Facade.Instance.SubmitRules(rules, rehashAllRules))
                return false;
            // The result is discarded; the call itself follows every successful submit.
            Facade.Instance.GetRules<T>(true);
            return true;
        }

        public bool GetProcessSnapshot(out byte[] itemsInBytes)
        {
            itemsInBytes = SerialisationUtil.SerialiseToByteArrayUsingBinaryFormatter(Facade.Instance.GetProcessSnapshot());
            return itemsInBytes != null;
        }

        public bool SubmitProcessSnapshot(byte[] itemsInBytes)
        {
            SortableBindingList<AnalysedProcessItem> snapshot = SerialisationUtil.DeserialiseFromByteArrayUsingBinaryFormatter<SortableBindingList<AnalysedProcessItem>>(itemsInBytes);
            // Short-circuits, so a snapshot that fails to deserialise is never submitted.
            return snapshot != null && Facade.Instance.SubmitProcessSnapshot(snapshot);
        }

        public bool TakeAProcessSnapshot()
        {
            // Submits the processes running now as the snapshot; its result is the method's
            // result.
            return Facade.Instance.SubmitProcessSnapshot(new ProcessSnapshot().GetRunningProcesses());
        }

        /// <summary>
        /// Adds a program file to the stored snapshot; false when the file is missing or listed.
        /// </summary>
        public bool SubmitApplication(string fileName)
        {
            if (!File.Exists(fileName))
                return false;

            AnalysedProcessItem item = new ProcessSnapshot().CreateItemFromFileName(fileName);
            SortableBindingList<AnalysedProcessItem> snapshot = Facade.Instance.GetProcessSnapshot();
            // Duplicates are whatever AnalysedProcessItem equality treats as equal; a null item
            // built from the file also returns false.
            if (item == null || snapshot.Contains(item))
                return false;

            // The whole stored snapshot, with the new item appended, is submitted back.
            snapshot.Add(item);
            return Facade.Instance.SubmitProcessSnapshot(snapshot);
        }

        /// <summary>
        /// The running processes, each marked when its program is in the stored snapshot.
        /// </summary>
        public bool GetListOfRunningProcessesBeingAnalysed(out byte[] itemsInBytes)
        {
            SortableBindingList<AnalysedProcessItem> snapshot = Facade.Instance.GetProcessSnapshot();
            SortableBindingList<AnalysedProcessItem> running = new ProcessSnapshot().GetRunningProcesses();
            // Every running item gets InSnapshotList set, true only when the stored snapshot
            // contains an equal item.
            foreach (AnalysedProcessItem item in running)
                item.InSnapshotList = snapshot.Contains(item);

            itemsInBytes = SerialisationUtil.SerialiseToByteArrayUsingBinaryFormatter(running);
            return itemsInBytes != null;
        }

        /// <summary>
        /// Ends the given processes: the user's selection (requestType 0) or all the unrecognised
        /// ones (1). True when every one of them was ended.
        /// </summary>
        public bool TerminateApplications(int requestType, int[] processList)
        {
            // Stays true for an empty list. Any exception for one pid, such as a pid that no
            // longer exists or a kill that is refused, sets it to false, and the loop carries on
            // with the rest.
            bool result = true;
            foreach (int pid in processList)
            {
                try
                {
                    using (Process process = Process.GetProcessById(pid))
                    {
                        process.Kill();
                        // Waits at most 5000 ms and the return value is not read, so only
                        // exceptions affect the result.
                        process.WaitForExit(5000);
                    }
                }
                catch (Exception)
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// The driver is loaded while the process that created its spool folder's "loaded" file runs.
        /// </summary>
        public bool IsDriverLoaded()
        {
            try
            {
                // The file holds a process id as text. A missing file, non-numeric text, a pid
                // that is not running or any other exception all give false.
                int pid = int.Parse(File.ReadAllText(Path.Combine(DriverSpoolFolder, "loaded")).Trim());
                using (Process driver = Process.GetProcessById(pid))
                {
                    return !driver.HasExited;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// True while in trial or registered, with the licence type's text (and the days left in
        /// trial).
        /// </summary>
        public bool GetProductRegistrationStatus(out string desc)
        {
            int daysLeft;
            // For example, InTrial with 12 days left sets desc to the type's text followed by "
            // (12 days left)"; ExpiredTrial gives the bare text and returns false.
            LicensingType type = GetLicensingType(out daysLeft);
            desc = LicensingTypeConverter.ToString(type);
            if (type == LicensingType.InTrial)
                desc = string.Format("{0} ({1} days left)", desc, daysLeft);
            return type == LicensingType.InTrial || type == LicensingType.Registered;
        }

        public bool GetLicensingDetails(out byte[] licensingDetailsInBytes)
        {
            LicensingInfo licence = LoadLicence();
            int daysLeft;
            // The type stored in the file is replaced by the one computed now, so the details
            // always report the current state, such as an expired trial.
            licence.LicensingType = GetLicensingType(out daysLeft);
            licensingDetailsInBytes = SerialisationUtil.SerialiseToByteArrayUsingBinaryFormatter(licence);
            return licensingDetailsInBytes != null;
        }

        /// <summary>
        /// Registers the product with the details given, only when the activation server accepts
        /// them and returns an activation code.
        /// </summary>
        public bool SetLicensingDetails(byte[] licensingDetails)
        {
            LicensingInfo licence = SerialisationUtil.DeserialiseFromByteArrayUsingBinaryFormatter<LicensingInfo>(licensingDetails);
            if (licence == null)
                return false;

            string activationCode, reason;
            // Any exception from the web call, a false result or an empty code returns false; then
            // nothing is saved and _registered keeps its value.
            try
            {
                ActivationService activation = new ActivationService();
                activation.Url = ActivationServiceUrl;
                // The serial key goes as hex text, together with MacAddressRetriever.Instance.Mac,
                // VolumeSerialOfCDrive, the product version and the machine name.
                if (!activation.Activate(licence.Name, licence.Email, ConvertUtils.GetHexStringFromBytes(licence.RegistrationKey.RawSerialKey),
                    MacAddressRetriever.Instance.Mac, VolumeSerialReader.VolumeSerialOfCDrive, ProductInformation.FullVersion,
                    Environment.MachineName, ProductInformation.ShortProductName, out activationCode, out reason) ||
                    string.IsNullOrEmpty(activationCode))
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }

            // This is reached only after a successful activation. SaveLicence is outside the try,
            // so a failed write throws to the caller before _registered is set.
            licence.ActivationCode = new SerialKey(activationCode);
            licence.LicensingType = LicensingType.Registered;
            SaveLicence(licence);
            _registered = true;
            return true;
        }

        public bool CheckVersion(out int status, out int daysLeft)
        {
            // status is the LicensingType value cast to int; the method always returns true.
            status = (int)GetLicensingType(out daysLeft);
            return true;
        }

        /// <summary>
        /// The activation web service: HIP_ACTIVATION_URL, by default the stand-in on this machine.
        /// </summary>
        public static string ActivationServiceUrl
        {
            get
            {
                string url = Environment.GetEnvironmentVariable("HIP_ACTIVATION_URL");
                return string.IsNullOrEmpty(url) ? "http://localhost:8731/activation/2/service.asmx" : url;
            }
        }

        /// <summary>
        /// Registered once activated; otherwise in trial for ProductInformation.TrialDays from the
        /// install date; a clock before the install date leaves no trial days.
        /// </summary>
        private LicensingType GetLicensingType(out int daysLeft)
        {
            // If TrialDays were 30, an install 10.6 days ago floors to 10 days used and leaves 20.
            // A clock 2 days before the install date gives -2 used and 0 left, and past the trial
            // Max keeps daysLeft at 0.
            int daysUsed = (int)Math.Floor((DateTime.Now - RuntimeConfiguration.InstallDate).TotalDays);
            daysLeft = daysUsed < 0 ? 0 : Math.Max(0, ProductInformation.TrialDays - daysUsed);
            // Registered takes priority over the trial, but daysLeft is still computed and
            // returned.
            if (_registered)
                return LicensingType.Registered;
            return daysLeft > 0 ? LicensingType.InTrial : LicensingType.ExpiredTrial;
        }

        private static string LicenceFileName
        {
            // The licence file sits directly in the app domain's base directory.
            get { return AppDomain.CurrentDomain.BaseDirectory + "license.bin"; }
        }

        private LicensingInfo LoadLicence()
        {
            try
            {
                // The file is Unicode text holding Base64 of the encrypted serialised licence. A
                // missing file, a decryption error or failed deserialisation all fall through to a
                // new LicensingInfo.
                string encrypted = File.ReadAllText(LicenceFileName, Encoding.Unicode);
                LicensingInfo licence = SerialisationUtil.DeserialiseFromByteArrayUsingBinaryFormatter<LicensingInfo>(
                    _licenceEncryption.DecryptBase64StringToByteArray(encrypted));
                if (licence != null)
                    return licence;
            }
            catch (Exception)
            {
            }
            return new LicensingInfo();
        }

        private void SaveLicence(LicensingInfo licence)
        {
            byte[] serialised = SerialisationUtil.SerialiseToByteArrayUsingBinaryFormatter(licence);
            // Written in the same Unicode Base64 form that LoadLicence reads, replacing any
            // earlier file.
            File.WriteAllText(LicenceFileName, _licenceEncryption.EncryptByteArrayToBase64String(serialised), Encoding.Unicode);
        }

        #endregion

        #region IDesktopRegistrationInterface

        public void RegisterGUI(uint sessionId, uint processId, IntPtr hMainClientWindow)
        {
            // The client is built before the lock is taken. A GUI registering again under the same
            // key has its previous client disposed and replaced.
            DesktopInteractiveClient gui = new DesktopInteractiveClient(sessionId, processId, hMainClientWindow);
            lock (_sync)
            {
                DesktopInteractiveClient previous;
                if (_guis.TryGetValue(gui.Key, out previous))
                    previous.Dispose();
                _guis[gui.Key] = gui;
            }
        }

        public void UnregisterGUI(uint sessionId, uint processId)
        {
            // Must match the format of DesktopInteractiveClient.Key; a key that is not registered
            // is ignored.
            string key = string.Format("sessionid_{0}_pid_{1}", sessionId, processId);
            lock (_sync)
            {
                DesktopInteractiveClient gui;
                if (_guis.TryGetValue(key, out gui))
                {
                    gui.Dispose();
                    _guis.Remove(key);
                }
            }
        }

        /// <summary>
        /// The GUIs registered now.
        /// </summary>
        public List<DesktopInteractiveClient> RegisteredGuis
        {
            // A copy taken under the lock, so callers can iterate while GUIs register or leave;
            // the client objects themselves are shared.
            get { lock (_sync) { return new List<DesktopInteractiveClient>(_guis.Values); } }
        }

        #endregion
    }
}
