/*
 * Connects this process to a GUI process in a given session over a .NET Remoting IPC client
 * channel, and forwards identity, message and prompt requests to the remote object that GUI
 * exposes. The constructor registers a client channel named after the session and process ids, and
 * Dispose unregisters it, so each instance owns exactly one registration for its lifetime. Every
 * interface call builds a new proxy from a URL holding the process id, calls through it, and turns
 * any exception into a default result: false, an empty string, or nothing. The object-based
 * PromptUser serialises its arguments to bytes, reuses the byte-array overload, then deserialises
 * the response back.
 */
namespace MinoNix.Enforce.Desktop.InteractiveClient
{
    using System;
    using System.Runtime.Remoting;
    using System.Runtime.Remoting.Channels;
    using System.Runtime.Remoting.Channels.Ipc;
    using MinoNix.General.DesignPatterns;
    using MinoNix.Hip.Desktop.ServerInterface;
    using MinoNix.Hip.Globals;
    using MinoNix.Hip.Workstation.Framework;
    using MinoNix.Serialisation;

    /// <summary>
    /// The desktop interactive client component.
    /// </summary>
    public class DesktopInteractiveClient : BaseResource, DesktopInteractiveInterface
    {
        /// <summary>
        /// The server pattern for accessing GUI server.
        /// </summary>
        private const string m_urlPattern = "ipc://HipWkstDesktopInteractiveServiceChannel{0}/DesktopInteractiveObject";

        /// <summary>
        /// The client channel
        /// </summary>
        private IpcClientChannel m_ClientChannel;

        /// <summary>
        /// GUI session id
        /// </summary>
        private uint m_GuiSessionId;

        /// <summary>
        /// GUI process id
        /// </summary>
        private uint m_GuiProcessId;

        /// <summary>
        /// The HWND to main account class.
        /// </summary>
        private IntPtr m_hMainClientWindow;

        /// <summary>
        /// Initializes a new instance of the <see cref="DesktopInteractiveClient"/> class.
        /// </summary>
        /// <param name="guiSessionId">The GUI session id.</param>
        /// <param name="guiProcessId">The GUI process id.</param>
        /// <param name="hMainClientWindow">The h main window.</param>
        public DesktopInteractiveClient(
            uint   guiSessionId,
            uint   guiProcessId,
            IntPtr hMainClientWindow)
        {
            //
            // Capture params.
            //
            m_GuiSessionId = guiSessionId;
            // The session and process ids are never changed after construction; both the channel
            // name and Key come from them, while the remote URL uses only the process id.
            m_GuiProcessId = guiProcessId;
            m_hMainClientWindow = hMainClientWindow;

            
            //
            // Create client channel.
            //
            string fullChannelName;
            // Session 1 and process 4200 give "sessionid_1_pid_4200_" followed by the fixed
            // suffix. RegisterChannel throws a RemotingException if a channel of the same name is
            // already registered, so a second live instance for the same pair fails here.
            fullChannelName = string.Format(
                    "sessionid_{0}_pid_{1}_EFEE5EE6-3636-49f2-95D9-EDAD226B57FC",
                    m_GuiSessionId,
                    m_GuiProcessId);
            // The binary formatter sink means calls made through this channel are sent in
            // binary-serialised form.
            m_ClientChannel = new IpcClientChannel(fullChannelName, new BinaryClientFormatterSinkProvider());
            // Passing false registers the channel without requesting channel security.
            ChannelServices.RegisterChannel(m_ClientChannel, false);
    
        }

        protected override void Dispose (bool disposing)
        {
            // The Disposed flag makes a second Dispose call do nothing.
            if (!Disposed)
            {
                // base.Dispose sits in the finally block so it runs even if unregistering throws;
                // in that case Disposed stays false and a later Dispose tries again.
                try
                {
                    // The channel is unregistered only on an explicit Dispose, not on the
                    // finaliser path.
                    if (disposing)
                    {
                        // Stop listening on the ports we used earlier.
                        ChannelServices.UnregisterChannel(m_ClientChannel);
                      
                    }

                    //
                    // Release unmanaged resources. If disposing is false,
                    // only the following code is executed.
                    //

                    // Disposal is done.
                    Disposed = true;

                    // Disposal completed.
                }
                finally
                {
                    //
                    // Call base class implementation.
                    //
                    base.Dispose(disposing);
                }
            }
        }

        /// <summary>
        /// Gets the key (rather than the process id) that servers as the suffix to
        /// the IPC channel name, which should be unique per GUI session.
        /// </summary>
        /// <value>The key.</value>
        public string Key
        {
            get
            {
                // This is the channel name without the fixed suffix, so session 1 and process 4200
                // give "sessionid_1_pid_4200".
                return string.Format(
                    "sessionid_{0}_pid_{1}",
                    m_GuiSessionId,
                    m_GuiProcessId);
            }
        }

        /// <summary>
        /// Gets the GUI session id.
        /// </summary>
        /// <value>The GUI session id.</value>
        public uint GuiSessionId
        {
            get { return m_GuiSessionId; }
        }

        /// <summary>
        /// Gets the GUI process id.
        /// </summary>
        /// <value>The GUI process id.</value>
        public uint GuiProcessId
        {
            get { return m_GuiProcessId; }
        }

        #region DesktopInteractiveInterface Members

        /// <summary>
        /// Determines whether GUI available the specified who am I.
        /// </summary>
        /// <param name="whoAmI">The who am I.</param>
        /// <returns>
        ///     <c>true</c> if GUI available; otherwise, <c>false</c>.
        /// </returns>
        public bool IsGuiAvailable(out string whoAmI)
        {
            bool guiAvailable = false;
            whoAmI = string.Empty;
            DesktopInteractiveObject rdi;            
            
            // Activator.GetObject only builds a proxy and does not contact the server, so the GUI
            // counts as available only once the WhoAmI call below returns.
            rdi = CreateInstanceOfRemoteObject();

            try
            {
                if (!(rdi.Equals(null)))
                {
                    whoAmI = rdi.WhoAmI();
                    // This is set only after the remote WhoAmI returns without throwing.
                    guiAvailable = true;
                }
            } 
            catch (RemotingException)
            {
                // Any failure, remoting or otherwise, reports the GUI as unavailable, and whoAmI
                // stays empty.
                guiAvailable = false;
            }
            catch (Exception)
            {
                guiAvailable = false;
            }

            return guiAvailable;
            

        }


        /// <summary>
        /// Creates a proxy to the remote object, using the url pattern with "{0}"
        /// substituted by the GUI process id.
        /// </summary>
        /// <returns></returns>
        private DesktopInteractiveObject CreateInstanceOfRemoteObject()
        {
            string urlForGlobalObject;
            urlForGlobalObject = string.Format(m_urlPattern, m_GuiProcessId);

            // The proxy is not cached, so each public call resolves the URL again and picks up a
            // GUI server that has been restarted under the same process id.
            return (DesktopInteractiveObject)Activator.GetObject(
                    typeof(DesktopInteractiveObject),
                    urlForGlobalObject);
        }

        public string WhoAmI()
        {
            // An empty string is returned both when the call fails and when the remote side
            // replies with an empty name.
            string whoAmI = string.Empty;

            DesktopInteractiveObject rdi;            
            
            rdi = CreateInstanceOfRemoteObject();

            try
            {
                if (!(rdi.Equals(null)))
                {
                    whoAmI = rdi.WhoAmI();
                }
            } 
            catch (RemotingException)
            {
            }
            catch (Exception)
            {
            }

            return whoAmI;
        }

        /// <summary>
        /// Delivery is one-way: failures are swallowed and the caller gets no indication that the
        /// message was lost.
        /// </summary>
        public void SendMessageToGui(byte[] message)
        {
            DesktopInteractiveObject rdi;
            
            rdi = CreateInstanceOfRemoteObject();

            try
            {
                if (!(rdi.Equals(null)))
                {
                    rdi.SendMessageToGui(message);
                    
                }
            } 
            catch (RemotingException)
            {
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Prompts the user.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="response">The response.</param>
        /// <param name="reason">The reason.</param>
        /// <returns>
        /// Reference:M:MinoNix.Hip.Desktop.ServerInterface.DesktopInteractiveInterface.PromptUser(System.Byte[],System.Byte[]@,System.String).
        /// </returns>
        public bool PromptUser(byte[] context, ref byte[] response, string reason)
        {
            bool promptedOk = false;

            DesktopInteractiveObject rdi;            
            
            rdi = CreateInstanceOfRemoteObject();

            try
            {
                if (!(rdi.Equals(null)))
                {
                    // The response travels by ref, so the remote side sees the caller's initial
                    // bytes and may replace them; if the call throws, response keeps its incoming
                    // value and promptedOk stays false.
                    promptedOk = rdi.PromptUser(
                                        context,
                                        ref response,
                                        reason);
                }
            } 
            catch (RemotingException)
            {
            }
            catch (Exception)
            {
            }

            return promptedOk;
        }

        /// <summary>
        /// Prompts the user.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="response">The response.</param>
        /// <param name="reason">The reason.</param>
        /// <returns>
        /// Reference:M:MinoNix.Hip.Workstation.Framework.ManagedObjects.DesktopInteractiveManagedObject.PromptUser(MinoNix.Hip.Workstation.Framework.ExecutionContext,MinoNix.Hip.Globals.DotNetUsermodeResponse@,System.String).
        /// </returns>
        public bool PromptUser(ExecutionContext context, ref DotNetUsermodeResponse response, string reason)
        {
            bool promptedOk = false;
            // Both objects are binary-serialised so they can pass through the byte-array overload,
            // which is the only form sent over the channel.
            byte[] contextBytes = SerialisationUtil.SerialiseToByteArrayUsingBinaryFormatter<ExecutionContext>(context);
            // The response is serialised on the way in so the remote prompt receives its initial
            // state, not just an empty slot.
            byte[] responseBytes = SerialisationUtil.SerialiseToByteArrayUsingBinaryFormatter<DotNetUsermodeResponse>(response);
            //
            // Note the result is being passed in as an [in] param on purpose. there exists
            // quite a lot of cases where we want the result to back the way we initialised it.
            //
            promptedOk = PromptUser(contextBytes, ref responseBytes, reason);

            // This runs even when the prompt failed, so response is then replaced by a
            // deserialised copy of the value passed in.
            response = SerialisationUtil.DeserialiseFromByteArrayUsingBinaryFormatter<DotNetUsermodeResponse>(responseBytes);    

            // A true result means only that the remote PromptUser returned true; any failure
            // surfaces as false.
            return promptedOk;
        }
        #endregion
    }
}
