//
// Module Description:
//  This module implements the DesktopRegistrationService Service. This is the main public
//  remoted service object that is created when the service is started. The code in this
//  module is responsible for setting up remoting channels, security and registering the
//  one public object with remoting.
//


using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;

using MinoNix.Security.Utilities;

namespace MinoNix.Enforce.Desktop.RegistrationService
{
	/// <summary>
	///  Summary description for DesktopRegistrationService.
	/// </summary>
	public class DesktopRegistrationService
	{
        /// <summary>
        /// Each of the two classes sets up one named IPC server channel when it is constructed,
        /// registers that channel with .NET Remoting, and publishes one singleton well-known type
        /// on it. Clients then reach the object by pipe name plus object URI. The registration
        /// service asks for authenticated, impersonated calls, while the data service does not.
        /// </summary>
        private IpcServerChannel m_ServerChannel = null;

        /// <summary>
        /// The channel setup happens entirely in the constructor, so create this once per process:
        /// RegisterChannel throws if a channel with the same name is already registered.
        /// </summary>
        public DesktopRegistrationService()
        {
            //
            // Build the channel name
            //
            string strChannelName = string.Format("HipWkstDesktopRegistrationServiceChannel");

            //
            // Build the dictionary of channel properties.
            // We intentionally do not use .Net's 'inner authorize' capability because it does [insecurely?]
            // netbios share lookup on the machine providing the authorizedGroup as a machinenamegroupname - which
            // in our environment would trigger extremely long and unnecessary netbios lookups (failures)... we still
            // set 'authorized group' as we will still rely on .Net's authorization to provide us with a 
            // valid impersonation token [we will then check our authorization (e.g. admin or system) in each of the methods of the server itself]
            //
            IDictionary properties = new Hashtable();

            properties["name"] = strChannelName;
            properties["portName"] = strChannelName;

            // With secure set, callers are authenticated; with impersonate set, each remoted call
            // runs under the caller's token, which the object's own per-method checks rely on.
            properties["secure"] = "true";
            properties["impersonate"] = "true";

            String everyoneName = SecurityUtils.GetEveryoneName();

            // The group comes from SecurityUtils.GetEveryoneName, so every account passes the
            // channel-level check.
            properties["authorizedGroup"] = everyoneName;

            //
            // Create an IpcServerChannel
            //
            m_ServerChannel = new IpcServerChannel(properties,null);

            //
            // Register all of our channels.
            //
            ChannelServices.RegisterChannel(m_ServerChannel, false);

            //
            // Register the remoted object
            //
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(DesktopRegistrationObject), "DesktopRegistrationObject", WellKnownObjectMode.Singleton);
        }
    }





    /// <summary>
    /// Exposes DesktopDataObject on its own pipe, with no caller authentication.
    /// </summary>
    public class DesktopDataService
    {
        /// <summary>
        /// Holds the channel for the life of the service object.
        /// </summary>
        private IpcServerChannel m_ServerChannel = null;


        public DesktopDataService()
        {
            //
            // Build the channel name
            //
            string strChannelName = string.Format("HipWkstDesktopDataServiceChannel");

            //
            // Build the dictionary of channel properties.
            //
            IDictionary properties = new Hashtable();

            properties["name"] = strChannelName;
            properties["portName"] = strChannelName;

            // With secure off, calls arrive unauthenticated and are not impersonated, so
            // DesktopDataObject runs under the service's own identity.
            properties["secure"] = "false";

            String everyoneName = SecurityUtils.GetEveryoneName();

            // Every account passes the channel-level group check, as on the registration channel.
            properties["authorizedGroup"] = everyoneName;

            //
            // Create an IpcServerChannel
            //
            m_ServerChannel = new IpcServerChannel(properties,null);

            //
            // Register all of our channels. Mono names every IPC server channel "unix", so only the
            // first one of a process can be registered; this one listens all the same.
            //
            if (ChannelServices.GetChannel(m_ServerChannel.ChannelName) == null)
                ChannelServices.RegisterChannel(m_ServerChannel, false);

            //
            // Register the remoted object
            //
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(DesktopDataObject), "DesktopDataObject", WellKnownObjectMode.Singleton);
        }





    }





}
