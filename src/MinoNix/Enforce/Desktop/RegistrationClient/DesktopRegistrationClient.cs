/*
 * Registers and unregisters this desktop user-interface process with a registration service over
 * an authenticated .NET Remoting IPC channel, identifying it by its session id and process id. The
 * constructor must run first, because it registers the channel that the proxies in both methods
 * rely on.
 */
using System;

using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;

using System.Security.Principal;

using MinoNix.Hip.Workstation.Framework;
using MinoNix.Serialisation;

namespace MinoNix.Enforce.Desktop.RegistrationClient
{
    public class DesktopRegistrationClient
    {
        #region Constants...

        private const string _serverChannelUrl = "ipc://HipWkstDesktopRegistrationServiceChannel/DesktopRegistrationObject";

        #endregion

        #region Private Fields...

        private IpcClientChannel _clientChannel;

        #endregion

        #region Public Constructors...

        public DesktopRegistrationClient()
        {
            // Uses the same process-id naming scheme as DesktopDataClient but a different suffix,
            // so both clients can coexist in one process; a second instance of this class still
            // collides on the name.
            string channelName = string.Format("pid_{0}_0BA753E6-607A-436d-9A0D-B59EFBFFD499", Win32.NativeMethods.GetCurrentProcessId());
            System.Collections.IDictionary channelProperties = new System.Collections.Hashtable();
            channelProperties["name"] = channelName;
            // A secure channel authenticates the caller, and Impersonation allows the server to
            // act under the calling user's identity.
            channelProperties["secure"] = "true";
            channelProperties["tokenImpersonationLevel"] = "Impersonation";

            // A null sink provider leaves the channel on its default formatter.
            _clientChannel = new IpcClientChannel(channelProperties, null);
            ChannelServices.RegisterChannel(_clientChannel, false);
        }

        #endregion

        #region Public Methods...

        /// <summary>
        /// Looks up the Terminal Services session of the current process and sends the session id,
        /// process id and main window handle to the service.
        /// </summary>
        public void RegisterGUI(IntPtr hMainClientWindow)
        {
            // get a reference to our remote object
            DesktopRegistrationObject desktopRegObj = (DesktopRegistrationObject)Activator.GetObject(typeof(DesktopRegistrationObject), _serverChannelUrl);

            if (desktopRegObj.Equals(null) == false)
            {
                // get the id of our current session
                uint sessionId = 0;
                uint pid = Win32.NativeMethods.GetCurrentProcessId();
                Win32.NativeMethods.ProcessIdToSessionId(pid, out sessionId);

                // register the user interface executable so that the monitoring service can sent notifications...
                desktopRegObj.RegisterGUI(sessionId, pid, hMainClientWindow);
            }
        }

        /// <summary>
        /// Sends the same session id and process id pair that RegisterGUI sends, but without a
        /// window handle.
        /// </summary>
        public void UnregisterGUI()
        {
            // get a reference to our remote object
            DesktopRegistrationObject desktopRegObj = (DesktopRegistrationObject)Activator.GetObject(typeof(DesktopRegistrationObject), _serverChannelUrl);

            if (desktopRegObj.Equals(null) == false)
            {
                // get the id of our current session
                uint sessionId = 0;
                uint pid = Win32.NativeMethods.GetCurrentProcessId();
                Win32.NativeMethods.ProcessIdToSessionId(pid, out sessionId);

                desktopRegObj.UnregisterGUI(sessionId, pid);
            }
        }

        #endregion
    }
}
