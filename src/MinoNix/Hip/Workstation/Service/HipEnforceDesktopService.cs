using System;
using System.IO;
using System.ServiceProcess;

using MinoNix.Diagnostics;
using MinoNix.Hip.Workstation.Framework;

namespace MinoNix.Hip.Workstation.Service
{
    /// <summary>
    /// The Windows service: the remoting servers for the GUI and the work behind them.
    /// </summary>
    public class HipEnforceDesktopService : ServiceBase
    {
        private AppDomain _domain;
        private ServiceRunner _runner;

        public HipEnforceDesktopService()
        {
            ServiceName = "HipEnforceDesktop";
        }

        protected override void OnStart(string[] args)
        {
            // The product keeps its files under "<base folder>Data\", so the base folder must end
            // with a separator, as it does for an installed service; mono-service's does not.
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = Path.GetDirectoryName(typeof(ServiceRunner).Assembly.Location) + Path.DirectorySeparatorChar;
            _domain = AppDomain.CreateDomain(ServiceName, null, setup);
            _runner = (ServiceRunner)_domain.CreateInstanceAndUnwrap(typeof(ServiceRunner).Assembly.FullName, typeof(ServiceRunner).FullName);
            _runner.Start();
        }

        protected override void OnStop()
        {
            _runner.Stop();
            AppDomain.Unload(_domain);
        }

        public static void Main()
        {
            ServiceBase.Run(new HipEnforceDesktopService());
        }
    }

    /// <summary>
    /// Starts and stops the service's work in the service's domain.
    /// </summary>
    public class ServiceRunner : MarshalByRefObject
    {
        private DesktopServiceHelper _desktopServiceHelper;
        private LoadFramework _loadFramework;

        public override object InitializeLifetimeService()
        {
            return null;
        }

        public void Start()
        {
            ServiceHouseKeeper.Instance = new ServiceHouseKeeper();
            EventLoggerFacade.Instance.Initialise();
            _desktopServiceHelper = new DesktopServiceHelper();
            _desktopServiceHelper.StartListening();
            _loadFramework = new LoadFramework();
            _loadFramework.Start();
        }

        public void Stop()
        {
            _loadFramework.Stop();
            _desktopServiceHelper.Finalise();
            ServiceHouseKeeper.Instance.Close();
            EventLoggerFacade.Instance.Finalise();
        }
    }
}
