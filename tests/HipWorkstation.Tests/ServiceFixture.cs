using System;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using MinoNix.Enforce.Desktop.RegistrationClient;
using MinoNix.Hip.Workstation.Framework;

namespace HipWorkstation.Tests
{
    /// <summary>
    /// The service's objects started in the test process once, as the service starts them, and a
    /// client proxy to them over ipc://.
    /// </summary>
    static class ServiceFixture
    {
        static readonly object _sync = new object();
        static DesktopDataObject _data;
        static DesktopRegistrationObject _registration;
        static DesktopDataClient _client;

        static void Start()
        {
            lock (_sync)
            {
                if (_data != null)
                    return;
                // A fresh install, in trial from now.
                new DesktopRuntimeConfiguration().Save();
                ServiceHouseKeeper.Instance = new ServiceHouseKeeper();
                new DesktopServiceHelper().StartListening();
                ChannelServices.RegisterChannel(new IpcClientChannel("tests_" + Guid.NewGuid(), new BinaryClientFormatterSinkProvider()), false);
                _data = (DesktopDataObject)Activator.GetObject(typeof(DesktopDataObject), "ipc://HipWkstDesktopDataServiceChannel/DesktopDataObject");
                _registration = (DesktopRegistrationObject)Activator.GetObject(typeof(DesktopRegistrationObject), "ipc://HipWkstDesktopRegistrationServiceChannel/DesktopRegistrationObject");
            }
        }

        public static DesktopDataObject Data
        {
            get { Start(); return _data; }
        }

        public static DesktopRegistrationObject Registration
        {
            get { Start(); return _registration; }
        }

        /// <summary>
        /// The GUI's client; its channel name is fixed per process, so there is one.
        /// </summary>
        public static DesktopDataClient Client
        {
            get
            {
                Start();
                lock (_sync)
                {
                    if (_client == null)
                        _client = new DesktopDataClient();
                    return _client;
                }
            }
        }
    }
}
