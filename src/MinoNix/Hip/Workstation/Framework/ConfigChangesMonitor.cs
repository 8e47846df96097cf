/*
 * Signals configuration changes between the Service, Desktop and Editor instances through named
 * Win32 events, one per modifier. The constructor creates or opens the events of all other
 * modifiers, this instance's own event and a private shutdown event. Update sets the other
 * modifiers' events. Start runs a thread that waits on the own event and raises
 * OnConfigChangedEventHandler each time it is set. Stop, Close and the finalizer end that thread,
 * and Close and the finalizer also close every handle.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using MinoNix.General.DesignPatterns;
using MinoNix.Win32;

using mssec = Microsoft.Win32.Security;

namespace MinoNix.Hip.Workstation.Framework
{
	/// <summary>
	/// This class manages the monitoring of the application
	/// configuration messaging for the Workstation application.
	/// </summary>
	/// <remarks>
	/// # Overview #
	/// Each instance of this class is created for one
	/// configuration modifier (service, desktop or editor).
	/// 
	/// The instance creates a named event for its own modifier,
	/// which it listens to, and opens the named events of all
	/// other modifiers.
	/// 
	/// This class offers 'event triggering' facilities that 
	/// will trigger the events of the other modifiers, so that
	/// they can update their configuration.
	/// 
	/// This class offers a 'startListening' facility that
	/// starts a thread listening to the instance's own event.
	/// </remarks>
	public class ConfigChangesMonitor : BaseResource
	{
		/// <summary>
		/// Backing delegate; it is changed only under _sync through the accessors below, and
		/// ListeningHandler reads it once per signal.
		/// </summary>
		private event EventHandler<ConfigChangedEventArgs> _onConfigChangedEventHandler;
        public event EventHandler<ConfigChangedEventArgs> OnConfigChangedEventHandler
        {
            add
            {
                lock (_sync)
                {
                    _onConfigChangedEventHandler += value;
                }
            }

            remove
            {
                lock (_sync)
                {
                    _onConfigChangedEventHandler -= value;
                }
            }
        }

		private readonly object _sync = new object();
		private ConfigModifiers _modifier;
		/// <summary>
		/// Holds the events of the other modifiers. A modifier whose CreateEvent failed is left
		/// out, so Update never signals it.
		/// </summary>
		private List<EventSecurityDescriptor> _externalListeners;
		private IntPtr _hEventListener;
		private mssec.SecurityDescriptor _sdListener;
		private readonly string _eventListenerName;
		private IntPtr _hShutdownEvent;
		private Thread _listener;
        
		/// <summary>
		/// A single, parameter-based constructor which is publically
		/// exposed
		/// 
		/// A method will execute to create events which act as listeners
		/// or as transceivers
		/// </summary>
		public ConfigChangesMonitor(ConfigModifiers modifier)
		{
			this._modifier = modifier;
			this._externalListeners = new List<EventSecurityDescriptor>();
			// Uses the same prefix as the names built in Initialise, so the event this instance
			// waits on is the one that other modifiers' instances open and set.
			this._eventListenerName = string.Format("C95220B7-8CB5-404b-A5D6-9F9B55F3CBEF-{0}", modifier.ToString());
			Initialise();
		}

		~ConfigChangesMonitor()
		{
			Dispose(false);
		}

		#region Methods

		/// <summary>
		/// Runs the same cleanup whether it is called from Close or from the finalizer. The
		/// Disposed flag makes repeated calls do nothing, and base.Dispose runs even if a close
		/// throws.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!Disposed)
			{
				try
				{
					// A listener still running is told to end before its handles close.
					Stop();
                    // Each external event owns its security descriptor, so both are released here
                    // before the list is cleared.
                    foreach (var event_sd in _externalListeners)
                    {
                        NativeMethods.CloseHandle(event_sd.Event);
                        event_sd.Sd.Dispose();
                    }
                    _externalListeners.Clear();
					this._sdListener.Dispose();				
					if (this._hEventListener != IntPtr.Zero)
					{
						NativeMethods.CloseHandle(this._hEventListener);
					}
					if (this._hShutdownEvent != IntPtr.Zero)
					{
						NativeMethods.CloseHandle(this._hShutdownEvent);
					}
					Disposed = true;
				}
				finally
				{
					base.Dispose(disposing);
				}
			}
		}
        
		public void Close()
		{
			Dispose(true);
		}

		/// <summary>
		/// This method triggers an update to the interested
		/// parties that the Workstation configuration has changed.
		/// </summary>
		public void Update()
		{
			lock (_sync)
			{
                // For example, a Desktop instance sets the Service and Editor events. Each is
                // auto-reset, so one waiter wakes and the event clears again.
                foreach (var external in _externalListeners)
                {
                    NativeMethods.SetEvent(external.Event);
                }
			}
		}

		/// <summary>
		/// This method is used to start monitoring of the external 
		/// event. This response trigger execution of the method
		/// on a thread that perpetually waits for numerous
		/// monitored resources.
		/// </summary>
		/// <remarks>
		/// ## Start ##
		/// The start method starts a thread that perpetually loops
		/// listening to the event of this instance. It does nothing
		/// if the thread is already running.
		/// 
		/// ## Stop ##
		/// The stop method signals the thread that is listening to the
		/// configuration change event to end, so that a new thread can
		/// be started afterwards.
		/// 
		/// ## Close ##
		/// The close method closes any resources that the class manages
		/// (rendering this instance of the class ineffective).
		/// </remarks>
		public void Start()
		{
			lock (_sync)
			{
				// While a thread is recorded, a second Start returns here, so only one listener is
				// started between Stops.
				if (this._listener != null)
				{
					return;
				}
				this._listener = new Thread(new ParameterizedThreadStart(ListeningHandler));
				this._listener.Start(this);
			}
		}

        public void Stop()
		{
			lock (_sync)
			{
				if (this._listener == null)
				{
					return;
				}
				// Wakes the listener at wait index 0. The reference is cleared without waiting for
				// the thread to exit, which lets a later Start create a new thread.
				NativeMethods.SetEvent(this._hShutdownEvent);
				this._listener = null;
			}
		}

		/// <summary>
		/// This method creates the named events of all other
		/// modifiers, the named event that this instance
		/// listens to, and an unnamed event used to shut down
		/// the listening thread.
		/// </summary>
		private void Initialise()
		{
			mssec.SecurityAttributes sa = null;

			// Every modifier value is visited and the current one is skipped, so with three
			// modifiers two external events are created or opened.
			ConfigModifiers[] modifiers = (ConfigModifiers[])Enum.GetValues(typeof(ConfigModifiers));

			// Create the event listeners
			foreach (ConfigModifiers modifier in modifiers)
			{
				if (modifier == this._modifier)
				{
					// Do not create an event for the current instance
					continue;
				}
				mssec.SecurityDescriptor sd = new mssec.SecurityDescriptor();
				sd.SetNullDacl(false);
				sa = new mssec.SecurityAttributes();
				sa.SecurityDescriptor = sd;

				string eventName = string.Format("C95220B7-8CB5-404b-A5D6-9F9B55F3CBEF-{0}", modifier.ToString());
				// The arguments make the event auto-reset and initially unsignalled. If another
				// process already created an event with this name, CreateEvent opens that existing
				// event.
				IntPtr hEvent = NativeMethods.CreateEvent(
					sa, 
					false,
					false, 
					eventName);
				// On failure the descriptor is disposed at once, because no list entry will hold
				// it.
				if (hEvent == IntPtr.Zero)
				{
					sd.Dispose();
					continue;
				}
				EventSecurityDescriptor event_sd = new EventSecurityDescriptor(
					hEvent, 
					sd,
					modifier);
				this._externalListeners.Add(event_sd);
			}

			// Create the event for this instance.
			this._sdListener = new mssec.SecurityDescriptor();
			_sdListener.SetNullDacl(false);
			sa = new mssec.SecurityAttributes();
			sa.SecurityDescriptor = this._sdListener;
			this._hEventListener = NativeMethods.CreateEvent(
				sa,
				false, 
				false, 
				this._eventListenerName);

			// Create an unnamed event for shutting down the listening thread
			this._hShutdownEvent = NativeMethods.CreateEvent(null, false, false, null);
        }

		private void ListeningHandler(object sender)
		{
			// nWaits  - the number of wait objects to check
			// lpHandles - an array of wait event objects

			IntPtr[] handles = new IntPtr[]{ this._hShutdownEvent, this._hEventListener };
			while (true)
			{
				// Waits with no timeout (uint.MaxValue) until either handle is signalled and
				// returns its index.
				uint result = NativeMethods.WaitForMultipleObjects(
					(uint)handles.Length, handles, false, uint.MaxValue);
				if (result == 0 || result == uint.MaxValue)
				{
					return;  // this._hShutdownEvent signalled, or the handles closed (WAIT_FAILED), exit!
				}
				if (result== 1)
				{
					// Copying the delegate first stops a concurrent unsubscribe from nulling it
					// between the check and the call. Handlers run on this listener thread.
					EventHandler<ConfigChangedEventArgs> handler = _onConfigChangedEventHandler;
					if (handler != null)
					{
						handler(this, new ConfigChangedEventArgs());
					}
				}
            } // while
        }

		#endregion
	}
}
