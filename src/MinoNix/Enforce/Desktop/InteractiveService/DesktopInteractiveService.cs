/*
 * Starts a Remoting IPC server when constructed and publishes DesktopInteractiveObject on it as a
 * singleton, so another process can call into this one. The channel is named after the current
 * process id, and only the account group resolved from the LocalSystem SID may connect.
 */
using System.Runtime.InteropServices;
using System.Collections;
using System.Security.Principal;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using MinoNix.Security.Utilities;

namespace MinoNix.Enforce.Desktop.InteractiveService
{
	public class DesktopInteractiveService
	{
		/// <summary>
		/// Kept for the instance's lifetime; the constructor registers it and then asks it for the
		/// object's URLs.
		/// </summary>
		private IpcServerChannel	m_ServerChannel;

		[DllImport("kernel32.dll", SetLastError=false)]
		private static extern uint GetCurrentProcessId();

		/// <summary>
		/// The IpcServerChannel is listening on "HipWkstDesktopInteractiveServiceChannel[currentprocessid]".
		/// This avoids any possibility of a conflict with existing channels.
		/// </summary>
		public DesktopInteractiveService()
		{
			// For a process with id 4120 the name ends in 4120; the same string serves as both
			// channel name and pipe port name.
			string				channelName = string.Format("HipWkstDesktopInteractiveServiceChannel{0}", GetCurrentProcessId());

			//Configure Remoting for inter-process communication
			IDictionary			props = new Hashtable();
			props["name"] = channelName;
			props["portName"] = channelName;
			props["secure"] = "false";
			// Only the service, which runs as LocalSystem (S-1-5-18), calls the GUI on this channel.
			string				sid = SecurityUtils.GetName("S-1-5-18");
			props["authorizedGroup"] = sid;

			m_ServerChannel = new IpcServerChannel(props, null);
			// Mono names every IPC server channel "unix", so only the first one of a process can be
			// registered; this one listens all the same.
			if (ChannelServices.GetChannel(m_ServerChannel.ChannelName) == null)
				ChannelServices.RegisterChannel(m_ServerChannel, false);
			// Register as an available service with the name DesktopInteractiveObject   
			RemotingConfiguration.RegisterWellKnownServiceType(typeof(DesktopInteractiveObject), "DesktopInteractiveObject", WellKnownObjectMode.Singleton);  

			// Get the object's channel's URIs
			string[]			channelURLs = m_ServerChannel.GetUrlsForUri("DesktopInteractiveObject");
			// Only the first URL is used; when there is none, the URI parsing step is skipped.
			if (channelURLs.Length > 0)
			{
				string				channelURI = channelURLs[0];
				string				objectURI;
				m_ServerChannel.Parse(channelURI, out objectURI);
			}
		}
	}
}
