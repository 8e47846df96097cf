/*
 * Holds the workstation protection settings and stores them in Data\config.bin under the
 * application folder. The file holds encrypted BinaryFormatter bytes written as a Base64 string in
 * UTF-16. Save serialises the whole object, encrypts it through the lazily built helper, writes
 * the file, then copies the fast-bootup flag into a Winlogon registry value. Load reverses the
 * file steps through a binder that limits which types may load, copies the values it reads onto
 * the current instance, and then takes the fast-bootup flag from the registry. If reading fails,
 * the running and security modes are reset to Normal and Advanced, and every other setting is left
 * as it was.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using Microsoft.Win32;

using MinoNix.Hip.Globals;
using MinoNix.Security.Cryptography;
using MinoNix.Serialisation;

namespace MinoNix.Hip.Workstation.Framework {
	/// <summary>
	/// Settings are persisted with BinaryFormatter, so renaming or retyping a field breaks loading
	/// of files already written; Load then falls back to Normal/Advanced defaults.
	/// </summary>
	[Serializable()]
	public class DesktopRuntimeConfiguration {
		#region Fields #################################################################

		/// <summary>
		/// Winlogon notify subkey under HKEY_LOCAL_MACHINE that holds the fast-bootup flag; both
		/// the read and the write open it by this path and give up quietly when it is absent.
		/// </summary>
		private const string _logonMonitorKey = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Winlogon\Notify\LogonMonitor";
		private const string _optimisedForPerformancePropName = "OptimisedForPerformance";

		// Properties
		DesktopConsts.AntiHookRunningModes _runningMode;
		DesktopConsts.AntiHookSecurityModes _securityMode;
		bool _loggingEnabled;
		DetectedAreas _detectedAreas;
		bool _allowExplorerToStartAny;
		bool _optimisedForFastBootup;
		bool _doNotAskForMicrosoftAutomaticUpdates;

		bool _locked;
		string _lockingPassword;
		/// <summary>
		/// Set to the moment of construction and replaced by the stored value when Load succeeds.
		/// </summary>
		DateTime _installDate;

		// Not serialized...
		[NonSerialized()]
		CryptEncryptHelper _cryptEncryptHelper;

		#endregion

		// ================================================================================

		#region Constructor ############################################################

		public DesktopRuntimeConfiguration() {
			// These are the same running and security modes that Load falls back to; the other
			// values here stay in place whenever no file can be read.
			_runningMode = DesktopConsts.AntiHookRunningModes.Normal;
			_securityMode = DesktopConsts.AntiHookSecurityModes.Advanced;
			_loggingEnabled = true;
			_detectedAreas = DetectedAreas.All;
			_allowExplorerToStartAny = false;
			_optimisedForFastBootup = false;
			_doNotAskForMicrosoftAutomaticUpdates = true;
			_locked = false;
			_lockingPassword = string.Empty;
			_installDate = DateTime.Now;
		}

		#endregion

		// ================================================================================

		#region Properties #############################################################

		public CryptEncryptHelper CryptEncryptHelper
		{
			get {
				// Built on first use because the field is not serialised, so a deserialised copy
				// has it null; Load and Save reach it only through this property.
				if ( _cryptEncryptHelper == null )
				{
					_cryptEncryptHelper = new CryptEncryptHelper( true, HashAlgorithmString.SHA1, EncryptionKeySizeInBits.KeySize256 );
				}
				return _cryptEncryptHelper;
			}
		}

		public DesktopConsts.AntiHookRunningModes RunningMode {
			get { return _runningMode; }
			set { _runningMode = value; }
		}
		public DesktopConsts.AntiHookSecurityModes SecurityMode {
			get { return _securityMode; }
			set { _securityMode = value; }
		}
		public bool LoggingEnabled {
			get { return _loggingEnabled; }
			set { _loggingEnabled = value; }
		}
		public DetectedAreas DetectedAreas {
			get { return _detectedAreas; }
			set { _detectedAreas = value; }
		}
		public bool AllowExplorerToStartAny {
			get { return _allowExplorerToStartAny; }
			set { _allowExplorerToStartAny = value; }
		}
		public bool OptimisedForFastBootup {
			get { return _optimisedForFastBootup; }
			set { _optimisedForFastBootup = value; }
		}
		public bool DoNotAskForMicrosoftAutomaticUpdates {
			get { return _doNotAskForMicrosoftAutomaticUpdates; }
			set { _doNotAskForMicrosoftAutomaticUpdates = value; }
		}
		public bool Locked {
			get { return _locked; }
			set { _locked = value; }
		}
		public string LockingPassword {
			get { return _lockingPassword; }
			set { _lockingPassword = value; }
		}
		public DateTime InstallDate {
			get { return _installDate; }
			set { _installDate = value; }
		}

		#endregion

		// ================================================================================

		#region Methods ################################################################

		public void Load() {
			DesktopRuntimeConfiguration drc = null;

			string fileName = GetFileName();

			try {
				// A missing file, unreadable text or failed decryption throws out to the outer
				// catch, which only resets the two modes.
				using ( System.IO.StreamReader textReader = new System.IO.StreamReader( fileName, System.Text.Encoding.Unicode ) )
				{
					string toBeDecrypted = textReader.ReadToEnd();
					byte[] serialised = CryptEncryptHelper.DecryptBase64StringToByteArray( toBeDecrypted );

					using ( System.IO.MemoryStream memoryStream = new System.IO.MemoryStream( serialised ) )
					{
						System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf =
							new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
						// Any type name outside the binder's list makes Deserialize throw, and the
						// inner catch turns that into the Normal/Advanced reset.
						bf.Binder = new ConfigurationBinder();
						try
						{
							// Values are copied onto this instance rather than replacing it, so
							// callers already holding the object see the loaded settings; the
							// deserialised copy is then dropped.
							drc = (DesktopRuntimeConfiguration)bf.Deserialize( memoryStream );

							// Fields are copied one by one.
							this.RunningMode = drc.RunningMode;
							this.SecurityMode = drc.SecurityMode;
							this.LoggingEnabled = drc.LoggingEnabled;
							this.DetectedAreas = drc.DetectedAreas;
							this.AllowExplorerToStartAny = drc.AllowExplorerToStartAny;
							this.OptimisedForFastBootup = drc.OptimisedForFastBootup;
							this.DoNotAskForMicrosoftAutomaticUpdates = drc.DoNotAskForMicrosoftAutomaticUpdates;
							this.Locked = drc.Locked;
							this.LockingPassword = drc.LockingPassword;
							this.InstallDate = drc.InstallDate;
						}
						catch ( Exception )
						{
							// Only the two modes are reset; every other setting keeps the value it
							// had before Load was called.
							_runningMode = DesktopConsts.AntiHookRunningModes.Normal;
							_securityMode = DesktopConsts.AntiHookSecurityModes.Advanced;
						}
					}
				}
			}
			catch
			{
				_runningMode = DesktopConsts.AntiHookRunningModes.Normal;
				_securityMode = DesktopConsts.AntiHookSecurityModes.Advanced;
			}

			// Runs whether or not the file was read, so the registry value overrides any
			// OptimisedForFastBootup stored in the file.
			this.OptimisedForFastBootup = this.GetOptimisedForPerformance();

			// Beta check
			if ( ! ProductInformation.IsRtm && DateTime.Now.CompareTo( ProductInformation.BetaValidUntil ) > 0 )
			{
				// On a non-release build past its beta expiry, every detection area is switched
				// off. This runs after loading, so the file cannot restore the areas, and a later
				// Save writes None back to it.
				this._detectedAreas = DetectedAreas.None;
			}
		}

		// ================================================================================

		public void Save() {
			// Clone and store in file.

			byte[] serialised = SerialisationUtil.SerialiseToByteArrayUsingBinaryFormatter<DesktopRuntimeConfiguration>( this );
			// The Base64 text is what Load reads back with ReadToEnd and decrypts, so both sides
			// must use the same file and UTF-16 encoding.
			string toBeEncrypted = CryptEncryptHelper.EncryptByteArrayToBase64String( serialised );

			string fileName = GetFileName();

			try
			{
				// Passing false overwrites any existing file instead of appending; write errors
				// are swallowed, and the registry update below still runs.
				using ( StreamWriter textWriter = new StreamWriter( fileName, false, System.Text.Encoding.Unicode ) )
				{
					textWriter.WriteLine( toBeEncrypted );
				}
			}
			catch
			{
			}

			// Runs after the file write, whatever its outcome; because Load reads the registry
			// last, this registry value is the one a later Load keeps.
			this.SetOptimisedForPerformance( _optimisedForFastBootup );
		}

		// ================================================================================

		internal string GetFileName()
		{
			// CreateDirectory returns without error when Data already exists, so each Load and
			// Save can call this to make sure the folder is present before the file is opened.
			string fileName = System.AppDomain.CurrentDomain.BaseDirectory + @"Data\config.bin";
			Directory.CreateDirectory( System.AppDomain.CurrentDomain.BaseDirectory + "Data" );
			return fileName;
		}

		// --------------------------------------------------------------------------------

		// Due to curious effect of 500ms delays such a setting may have
		// on QAA, we won't provide a way to enable for the moment.
		private bool GetOptimisedForPerformance()
		{
			bool optimised = false;

			// The key is opened read-only; a missing key or a failed read returns false.
			RegistryKey rkHklm = Registry.LocalMachine;
			using ( RegistryKey rkWinLogon = rkHklm.OpenSubKey( _logonMonitorKey ) )
			{
				if ( rkWinLogon != null )
				{
					try
					{
						object valueObj = rkWinLogon.GetValue( _optimisedForPerformancePropName );
						if ( valueObj is string )
						{
							string property = (string)valueObj;
							optimised = property.Equals( "yes", StringComparison.InvariantCultureIgnoreCase ) ||
								property.Equals( "true", StringComparison.InvariantCultureIgnoreCase );
						}
					}
					catch ( Exception )
					{
						return optimised;
					}
				}
				else
				{
					return optimised;
				}
			}

			return false;
		}

		// --------------------------------------------------------------------------------

		private void SetOptimisedForPerformance( bool value )
		{
			RegistryKey rkHklm = Registry.LocalMachine;
			// The key is opened writable, which needs rights on HKEY_LOCAL_MACHINE; a missing key
			// or a failed write is ignored and nothing is created.
			using ( RegistryKey rkWinLogon = rkHklm.OpenSubKey( _logonMonitorKey, true ) )
			{
				if ( rkWinLogon != null )
				{
					try
					{
						// Stored as a string value "Yes" or "No", which the reader compares
						// without regard to case.
						rkWinLogon.SetValue( _optimisedForPerformancePropName, (value ? "Yes" : "No" ) );
					}
					catch ( Exception )
					{
					}
				}
			}
		}

		// --------------------------------------------------------------------------------

		// Restricts deserialisation to the types this configuration is made of.
		private sealed class ConfigurationBinder : SerializationBinder
		{
			/// <summary>
			/// Only the full type name is compared and assemblyName is ignored, so a listed type
			/// resolves to this program's own type whichever assembly the stream names.
			/// </summary>
			public override Type BindToType( string assemblyName, string typeName )
			{
				// Lists the class, its enums and its field types; a field of any new type must be
				// added here, or every file containing it fails to load.
				Type[] allowedTypes = {
					typeof( DesktopRuntimeConfiguration ),
					typeof( DetectedAreas ),
					typeof( DesktopConsts.AntiHookRunningModes ),
					typeof( DesktopConsts.AntiHookSecurityModes ),
					typeof( DateTime ),
					typeof( string ),
					typeof( bool )
				};

				foreach ( Type allowedType in allowedTypes )
				{
					if ( allowedType.FullName == typeName )
					{
						return allowedType;
					}
				}

				// Thrown out of Deserialize and caught in Load, which then resets the two modes to
				// their defaults.
				throw new SerializationException( "Unexpected type in configuration: " + typeName );
			}
		}

		#endregion
	}
}
