/*
 * Acts as this process's client for a desktop data service reached over .NET Remoting IPC. The
 * constructor registers one client channel for the process, and each public method then builds a
 * proxy to the fixed server URL, calls the remote method of the same name and hands back its
 * result. Structured data crosses the process boundary as byte arrays: outgoing objects are
 * serialised with the binary formatter before the call, and returned arrays are deserialised after
 * it. Out parameters are preset to empty or sentinel values, so callers always receive a defined
 * value even when the remote call is skipped.
 */
using System;
using System.Collections.Generic;

using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;

using System.Security.Principal;

using MinoNix.Hip.Workstation.Framework;
using MinoNix.Serialisation;

namespace MinoNix.Enforce.Desktop.RegistrationClient
{
    /// <summary>
    /// Keeps no per-call state; the registered channel is the only thing shared between method
    /// calls.
    /// </summary>
    public class DesktopDataClient
    {
        #region Constants...

        /// <summary>
        /// The ipc URL names the server's port name followed by the object URI, and both must match
        /// what the service exposes, or the first remote call fails.
        /// </summary>
        private const string _serverChannelUrl = "ipc://HipWkstDesktopDataServiceChannel/DesktopDataObject";

        #endregion

        #region Private Fields...

        /// <summary>
        /// Held for the lifetime of the instance; it stays registered with ChannelServices for the
        /// whole process once the constructor has run.
        /// </summary>
        private IpcClientChannel _clientChannel;

        #endregion

        #region Public Constructors...

        public DesktopDataClient()
        {
            // The process id makes the channel name unique per process, e.g. pid 4120 gives
            // "pid_4120_" followed by the fixed suffix. A second instance in the same process
            // builds the same name, and RegisterChannel then throws because a channel with that
            // name is already registered.
            string channelName = string.Format("pid_{0}_FE21BA58-8788-454a-AFEE-0E738F4ABF34", Win32.NativeMethods.GetCurrentProcessId());
            // Messages are encoded with the binary formatter, so the server side must use a
            // matching binary formatter.
            _clientChannel = new IpcClientChannel(channelName, new BinaryClientFormatterSinkProvider());
            // Passing false for ensureSecurity means this registration does not request
            // authentication or encryption for the channel.
            ChannelServices.RegisterChannel(_clientChannel, false);
        }

        #endregion

        #region Public Methods...

        /// <summary>
        /// Returns the service's own success flag, and objConfig is rebuilt from the bytes the
        /// service returns.
        /// </summary>
        public bool GetRuntimeConfiguration(out DesktopRuntimeConfiguration objConfig)
        {
            bool result = false;
            // Preset so the out value is a usable empty configuration when the remote call is
            // skipped.
            objConfig = new DesktopRuntimeConfiguration();

            // get a reference to our remote object
            DesktopDataObject desktopDataObj = (DesktopDataObject)Activator.GetObject(typeof(DesktopDataObject), _serverChannelUrl);

            // Activator.GetObject builds a transparent proxy locally, so the server is first
            // contacted by the call inside this block, and communication failures surface there as
            // exceptions.
            if (desktopDataObj.Equals(null) == false)
            {
                // invoke our remote method and get the results...
                byte[] objConfigInBytes;  // out parameter
                // The byte array is filled by the service, and it is deserialised whatever the
                // returned flag says, so a false result still replaces the preset configuration.
                result = desktopDataObj.GetRuntimeConfiguration(out objConfigInBytes);

                // convert our raw byte array data back to our data (object) type... 
                objConfig = SerialisationUtil.DeserialiseFromByteArrayUsingBinaryFormatter<DesktopRuntimeConfiguration>(objConfigInBytes);
            }

            return result;
        }

        /// <summary>
        /// Serialises the configuration only after the proxy is obtained, and returns false without
        /// sending anything when the block is skipped.
        /// </summary>
        public bool SetRuntimeConfiguration(DesktopRuntimeConfiguration objConfig)
        {
            bool result = false;

            // get a reference to our remote object
            DesktopDataObject desktopDataObj = (DesktopDataObject)Activator.GetObject(typeof(DesktopDataObject), _serverChannelUrl);

            if (desktopDataObj.Equals(null) == false)
            {
                // convert our data (object) to a raw byte array type so that the data can cross app domain and process boundaries...
                byte[] objConfigInBytes = SerialisationUtil.SerialiseToByteArrayUsingBinaryFormatter<DesktopRuntimeConfiguration>(objConfig);

                // invoke our remote method and get the results...
                result = desktopDataObj.SetRuntimeConfiguration(objConfigInBytes);
            }

            return result;
        }

        /// <summary>
        /// Same pattern as GetRuntimeConfiguration, but the payload is a serialised List of
        /// EventEntry rather than a single object.
        /// </summary>
        public bool GetEventLog(out List<EventEntry> objEventEntries)
        {
            // The empty list is what callers see if the remote call is skipped.
            objEventEntries = new List<EventEntry>();
            bool result = false;

            // get a reference to our remote object
            DesktopDataObject desktopDataObj = (DesktopDataObject)Activator.GetObject(typeof(DesktopDataObject), _serverChannelUrl);

            if (desktopDataObj.Equals(null) == false)
            {
                // invoke our remote method and get the results...
                byte[] objEventEntriesInBytes;  // out parameter
                result = desktopDataObj.GetEventLog(out objEventEntriesInBytes);

                // convert our raw byte array data back to our data (object) type... 
                objEventEntries = SerialisationUtil.DeserialiseFromByteArrayUsingBinaryFormatter<List<EventEntry>>(objEventEntriesInBytes);
            }

            return result;
        }

        /// <summary>
        /// Carries no payload, so the result is simply the flag returned by the service.
        /// </summary>
        public bool DeleteLog()
        {
            bool result = false;

            // get a reference to our remote object
            DesktopDataObject desktopDataObj = (DesktopDataObject)Activator.GetObject(typeof(DesktopDataObject), _serverChannelUrl);

            if (desktopDataObj.Equals(null) == false)
            {
                // invoke our remote method and get the results...
                result = desktopDataObj.DeleteLog();
            }

            return result;
        }

        /// <summary>
        /// Unlike the other getters, this hands back the raw serialised bytes without deserialising
        /// them, and it discards the remote method's return value. It returns null when the remote
        /// call is skipped, so callers must handle a null array. The type argument T, limited to
        /// RuleEntry, is passed through to the remote generic method.
        /// </summary>
        public byte[] GetListOfRulesFor<T>() where T : RuleEntry
        {
            byte[] listOfRulesInBytes = null;

            // get a reference to our remote object
            DesktopDataObject desktopDataObj = (DesktopDataObject)Activator.GetObject(typeof(DesktopDataObject), _serverChannelUrl);

            if (desktopDataObj.Equals(null) == false)
            {
                // invoke our remote method and get the results...
                desktopDataObj.GetListOfRulesFor<T>(out listOfRulesInBytes);
            }

            return listOfRulesInBytes;
        }

        /// <summary>
        /// Forwards the already serialised rule bytes and the rehashAllRules flag unchanged; no
        /// serialisation happens here, so the caller supplies the byte form.
        /// </summary>
        public bool SubmitListOfRulesFor<T>(byte[] listOfRulesInBytes, bool rehashAllRules) where T : RuleEntry
        {
            bool result = false;

            // get a reference to our remote object
            DesktopDataObject desktopDataObj = (DesktopDataObject)Activator.GetObject(typeof(DesktopDataObject), _serverChannelUrl);

            if (desktopDataObj.Equals(null) == false)
            {
                // invoke our remote method and get the results...
                result = desktopDataObj.SubmitListOfRulesFor<T>(listOfRulesInBytes, rehashAllRules);
            }

            return result;
        }

        /// <summary>
        /// Deserialises the returned bytes into a SortableBindingList of AnalysedProcessItem. The
        /// preset empty list remains only when the remote call is skipped.
        /// </summary>
        public bool GetProcessSnapshot(out SortableBindingList<AnalysedProcessItem> objProcessItems)
        {
            objProcessItems = new SortableBindingList<AnalysedProcessItem>();
            bool result = false;

            // get a reference to our remote object
            DesktopDataObject desktopDataObj = (DesktopDataObject)Activator.GetObject(typeof(DesktopDataObject), _serverChannelUrl);

            if (desktopDataObj.Equals(null) == false)
            {
                // invoke our remote method and get the results...
                byte[] objProcessItemsInBytes;  // out parameter
                result = desktopDataObj.GetProcessSnapshot(out objProcessItemsInBytes);

                // convert our raw byte array data back to our data (object) type... 
                objProcessItems = SerialisationUtil.DeserialiseFromByteArrayUsingBinaryFormatter<SortableBindingList<AnalysedProcessItem>>(objProcessItemsInBytes);
            }

            return result;
        }

        /// <summary>
        /// The generic type of the serialiser is inferred from the argument here, producing the
        /// same byte form that GetProcessSnapshot deserialises.
        /// </summary>
        public bool SubmitProcessSnapshot(SortableBindingList<AnalysedProcessItem> objProcessItems)
        {
            bool result = false;

            // get a reference to our remote object
            DesktopDataObject desktopDataObj = (DesktopDataObject)Activator.GetObject(typeof(DesktopDataObject), _serverChannelUrl);

            if (desktopDataObj.Equals(null) == false)
            {
                // convert our data (object) to a raw byte array type so that the data can cross app domain and process boundaries...
                byte[] objProcessItemsInBytes = SerialisationUtil.SerialiseToByteArrayUsingBinaryFormatter(objProcessItems);

                // invoke our remote method and get the results...
                result = desktopDataObj.SubmitProcessSnapshot(objProcessItemsInBytes);
            }

            return result;
        }

        /// <summary>
        /// Asks the service to take a snapshot and returns only its flag; the snapshot data itself
        /// is read separately through GetProcessSnapshot.
        /// </summary>
        public bool TakeAProcessSnapshot()
        {
            bool result = false;

            // get a reference to our remote object
            DesktopDataObject desktopDataObj = (DesktopDataObject)Activator.GetObject(typeof(DesktopDataObject), _serverChannelUrl);

            if (desktopDataObj.Equals(null) == false)
            {
                // invoke our remote method and get the results...
                result = desktopDataObj.TakeAProcessSnapshot();
            }

            return result;
        }

        /// <summary>
        /// The file name is forwarded as given, with no checks made in this client.
        /// </summary>
        public bool SubmitApplication(string fileName)
        {
            bool result = false;

            // get a reference to our remote object
            DesktopDataObject desktopDataObj = (DesktopDataObject)Activator.GetObject(typeof(DesktopDataObject), _serverChannelUrl);

            if (desktopDataObj.Equals(null) == false)
            {
                // invoke our remote method and get the results...
                result = desktopDataObj.SubmitApplication(fileName);
            }

            return result;
        }

        /// <summary>
        /// Uses the same list type and deserialisation step as GetProcessSnapshot, but calls a
        /// different remote method.
        /// </summary>
        public bool GetListOfRunningProcessesBeingAnalysed(out SortableBindingList<AnalysedProcessItem> objProcessItems)
        {
            objProcessItems = new SortableBindingList<AnalysedProcessItem>();
            bool result = false;

            // get a reference to our remote object
            DesktopDataObject desktopDataObj = (DesktopDataObject)Activator.GetObject(typeof(DesktopDataObject), _serverChannelUrl);

            if (desktopDataObj.Equals(null) == false)
            {
                // invoke our remote method and get the results...
                byte[] objProcessItemsInBytes;  // out parameter
                result = desktopDataObj.GetListOfRunningProcessesBeingAnalysed(out objProcessItemsInBytes);

                // convert our raw byte array data back to our data (object) type... 
                objProcessItems = SerialisationUtil.DeserialiseFromByteArrayUsingBinaryFormatter<SortableBindingList<AnalysedProcessItem>>(objProcessItemsInBytes);
            }

            return result;
        }

        /// <summary>
        /// Both arguments, including a null or empty processList, are forwarded unchanged, and
        /// requestType is passed through uninterpreted.
        /// </summary>
        public bool TerminateApplications(int requestType, int[] processList)
        {
            bool result = false;

            // get a reference to our remote object
            DesktopDataObject desktopDataObj = (DesktopDataObject)Activator.GetObject(typeof(DesktopDataObject), _serverChannelUrl);

            if (desktopDataObj.Equals(null) == false)
            {
                // invoke our remote method and get the results...
                result = desktopDataObj.TerminateApplications(requestType, processList);
            }

            return result;
        }

        /// <summary>
        /// A false result can mean either that the service reported false or that the remote call
        /// was skipped; the two cases look the same to the caller.
        /// </summary>
        public bool IsDriverLoaded()
        {
            bool result = false;

            // get a reference to our remote object
            DesktopDataObject desktopDataObj = (DesktopDataObject)Activator.GetObject(typeof(DesktopDataObject), _serverChannelUrl);

            if (desktopDataObj.Equals(null) == false)
            {
                // invoke our remote method and get the results...
                result = desktopDataObj.IsDriverLoaded();
            }

            return result;
        }

        public bool GetProductRegistrationStatus(out string desc)
        {
            bool result = false;
            // This message is what callers receive when the remote call is skipped; otherwise the
            // service's out value overwrites it.
            desc = "Cannot invoke the service.";

            // get a reference to our remote object
            DesktopDataObject desktopDataObj = (DesktopDataObject)Activator.GetObject(typeof(DesktopDataObject), _serverChannelUrl);

            if (desktopDataObj.Equals(null) == false)
            {
                // invoke our remote method and get the results...
                result = desktopDataObj.GetProductRegistrationStatus(out desc);
            }

            return result;
        }

        public bool GetLicensingDetails(out LicensingInfo objLicensingInfo)
        {
            bool result = false;
            // Preset to an empty LicensingInfo, which is replaced by the deserialised service
            // result whenever the remote call runs.
            objLicensingInfo = new LicensingInfo();

            // get a reference to our remote object
            DesktopDataObject desktopDataObj = (DesktopDataObject)Activator.GetObject(typeof(DesktopDataObject), _serverChannelUrl);

            if (desktopDataObj.Equals(null) == false)
            {
                // invoke our remote method and get the results...
                byte[] objLicensingInfoInBytes;  // out parameter
                result = desktopDataObj.GetLicensingDetails(out objLicensingInfoInBytes);

                // convert our raw byte array data back to our data (object) type... 
                objLicensingInfo = SerialisationUtil.DeserialiseFromByteArrayUsingBinaryFormatter<LicensingInfo>(objLicensingInfoInBytes);
            }

            return result;
        }

        /// <summary>
        /// Serialises the licensing details to bytes and sends them, mirroring
        /// SetRuntimeConfiguration.
        /// </summary>
        public bool SetLicensingDetails(LicensingInfo objLicensingInfo)
        {
            bool result = false;

            // get a reference to our remote object
            DesktopDataObject desktopDataObj = (DesktopDataObject)Activator.GetObject(typeof(DesktopDataObject), _serverChannelUrl);

            if (desktopDataObj.Equals(null) == false)
            {
                // convert our data (object) to a raw byte array type so that the data can cross app domain and process boundaries...
                byte[] objLicensingInfoInBytes = SerialisationUtil.SerialiseToByteArrayUsingBinaryFormatter(objLicensingInfo);

                // invoke our remote method and get the results...
                result = desktopDataObj.SetLicensingDetails(objLicensingInfoInBytes);
            }

            return result;
        }

        public bool CheckVersion(out int status, out int daysLeft)
        {
            bool result = false;
            // Both outputs default to -1 as sentinels and are overwritten by the service's out
            // values when the remote call runs.
            status = -1;
            daysLeft = -1;

            // get a reference to our remote object
            DesktopDataObject desktopDataObj = (DesktopDataObject)Activator.GetObject(typeof(DesktopDataObject), _serverChannelUrl);

            if (desktopDataObj.Equals(null) == false)
            {
                // invoke our remote method and get the results...
                result = desktopDataObj.CheckVersion(out status, out daysLeft);
            }

            return result;
        }

        #endregion

    }
}
