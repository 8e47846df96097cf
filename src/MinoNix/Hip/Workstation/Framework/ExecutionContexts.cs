/*
 * Models intercepted events as serializable context objects whose text is shown to the user. The
 * base constructor stores the caller's process, thread, request, API and times, then derives in a
 * fixed order a drive-letter path, a short description, a hash of the file's content and a
 * formatted name, and finally creates a default built-in rule descriptor. Subclasses add the
 * fields of one kind of event and supply target text and wording for the allowed and the blocked
 * case, and their short names are split from paths on first use and cached. A factory turns the
 * tagged text of a hook event into a WindowsHookContext through XmlValueReader.
 */
using System;
using MinoNix.Tools;

namespace MinoNix.Hip.Workstation.Framework
{
    #region Base classes
    /// <summary>
    /// Base for one intercepted event: the calling process and thread, the API it called, and its
    /// times. The constructor also works out the names and the file hash shown to the user.
    /// </summary>
    [Serializable]
    public  abstract    class ExecutionContext
    {
        /// <summary>
        /// Process id of the caller as reported with the event, kept as given and never checked
        /// against a running process.
        /// </summary>
        private ulong   _hostProcessId;
        private String  _hostProcessName;
        /// <summary>
        /// Chooses which of the two conversions the constructor uses to build the drive-based name.
        /// </summary>
        private bool    _pebBasedHostProcessName;
        private ulong   _hostThreadId;
        private ulong   _requestId;
        private String  _apiBeingCalled;
        /// <summary>
        /// Both times are stored exactly as passed in; neither is derived from the other, so they
        /// can disagree if the sender supplies inconsistent values.
        /// </summary>
        private DateTime    _gmtSystemTime;
        private DateTime    _presentLocalTime;
        /// <summary>
        /// Set once in the constructor, and the short description, the content hash and the
        /// formatted name are all derived from it.
        /// </summary>
        private String  _driveBasedHostProcessName;
                
        // Version-dependent members
        private String  _shortDescOfHostProcess ;
        /// <summary>
        /// Computed once during construction, so it reflects the file as it was when the context
        /// was built, not when it is later shown.
        /// </summary>
        private String  _hashOfHostProcessFileContent;
        /// <summary>
        /// Stays null until ShortHostProcessName is first read, which fills it from HostProcessName
        /// rather than from the drive-based name.
        /// </summary>
        private String  _shortHostProcessName;
        /// <summary>
        /// Derived from the drive-based name by SpecialFolders, and fixed from then on.
        /// </summary>
        private String  _formattedHostProcessName;

        /// <summary>
        /// The property has no setter, so anything that marks the event as built-in changes the
        /// members of this one instance in place.
        /// </summary>
        private BuiltInRuleDescriptor _builtInRuleDescriptor;
        
        #region Method stubs
        // Composite
        public abstract String GetTarget(bool allowed);
        /// <summary>
        /// Each subclass returns one wording for the allowed case and another for the blocked case,
        /// chosen by the flag.
        /// </summary>
        public abstract String GetEventDescription(bool allowed);
        #endregion

        // Fields added in resonse to CR#00030
        private String _userName = String.Empty;
        /// <summary>
        /// Starts empty rather than null, so both names can be read and formatted before anything
        /// sets them.
        /// </summary>
        private String _computerName = String.Empty;


        #region Constructor
        /// <summary>
        /// Constructing a context reads the file at the drive-based path in order to hash it, so
        /// the cost of creating an event includes that file read.
        /// </summary>
        public ExecutionContext(
									ulong hostProcessId,
									String hostProcessName,
                                    bool pebBasedHostProcessName,
									ulong hostThreadId,
									ulong requestId,
									String apiBeingCalled,
									DateTime gmtSystemTime,
									DateTime presentLocalTime
									)
        {
            _hostProcessId              = hostProcessId;
            _hostProcessName            = hostProcessName;
            _pebBasedHostProcessName    = pebBasedHostProcessName;
            _hostThreadId               = hostThreadId;
            _requestId                  = requestId;
            _apiBeingCalled             = apiBeingCalled;
            _gmtSystemTime              = gmtSystemTime;
            _presentLocalTime           = presentLocalTime;

            // A name read from the PEB carries the "\??\" prefix, and removing it leaves a drive
            // path. Any other name is treated as a device path and mapped to a drive name.
            if (this.PebBasedHostProcessName)
            {
                // For example, "\??\C:\Dir\a.exe" becomes "C:\Dir\a.exe". Replace removes every
                // occurrence of the prefix, not only a leading one.
                _driveBasedHostProcessName = this.HostProcessName.Replace(@"\??\", String.Empty);
            }
            else
            {
                // The shared DeviceNameUtility instance does the mapping, and HostProcessName
                // keeps the raw form for callers that need it.
                _driveBasedHostProcessName  = DeviceNameUtility.Instance.ToDriveName(this.HostProcessName);
            }


            // Must run after the drive-based name is set, because it reads
            // DriveBasedHostProcessName.
            InitialiseVersionDependentFields();

            // Hashes the drive-based name, so the file is found by the same path whichever form
            // the name arrived in.
            _hashOfHostProcessFileContent	= Md5ManagedHelper.EncodeFileContent(this.DriveBasedHostProcessName);
            // Reads the field directly; it holds the same value that DriveBasedHostProcessName
            // returns.
            _formattedHostProcessName		= SpecialFolders.Instance.ToFormatted(_driveBasedHostProcessName);
            
                // At the time of context creation, the built-in rule is presumed non-existent
            _builtInRuleDescriptor                      = new BuiltInRuleDescriptor();
            // Defaults to not built-in and allowed, with empty text, until something else fills
            // the descriptor.
            _builtInRuleDescriptor.IsBuiltinRule        = false;
            // Allowed by default, so a descriptor that is never filled in does not mark the event
            // as blocked.
            _builtInRuleDescriptor.BuiltInAllowed       = true;         
            _builtInRuleDescriptor.RuleDescription      = String.Empty; 
            _builtInRuleDescriptor.Reason               = String.Empty;
        }
        #endregion


        #region Read-only properties
        public ulong   HostProcessId
        {
            get { return _hostProcessId; }
        }


        public String  HostProcessName
        {
            get { return _hostProcessName; }
        }
        

        public bool PebBasedHostProcessName
        {
            get { return _pebBasedHostProcessName; }
        }


        public ulong   HostThreadId
        {
            get { return _hostThreadId; }
        }


        public ulong   RequestId
        {
            get { return _requestId; }
        }
        
        
        public String  ApiBeingCalled
        {
            get { return _apiBeingCalled; }
        }


        public DateTime    GmtSystemTime
        {
            get { return _gmtSystemTime; }
        }


        public DateTime    PresentLocalTime
        {
            get { return _presentLocalTime; }
        }


        /// <summary>
        /// Never null when the PEB branch ran on a non-null name, since Replace returns a new
        /// string; it is otherwise whatever ToDriveName returns.
        /// </summary>
        public String  DriveBasedHostProcessName
        {
            get { return _driveBasedHostProcessName; }
        }
        

        /// <summary>
        /// Filled by InitialiseVersionDependentFields from the drive-based name, not on demand.
        /// </summary>
        public String	ShortDescOfHostProcess
        {
            get {return _shortDescOfHostProcess; }
        }


        public String   HashOfHostProcessFileContent
        {
            get { return _hashOfHostProcessFileContent; }
        }


        /// <summary>
        /// Takes the last part after a backslash or slash and caches it. For example, "C:\\Dir\\a.exe"
        /// and "/usr/bin/a.exe" give "a.exe". A name with neither is returned whole. An empty name is
        /// worked out again on every call, and a null HostProcessName throws.
        /// </summary>
        public String   ShortHostProcessName
        {
            get
            {
                if (String.IsNullOrEmpty(_shortHostProcessName))
                {
                    // A name ending in a separator, such as "C:\Dir\", leaves an empty last
                    // segment, so the result is empty and the split runs again on each read.
                    String[] components = this.HostProcessName.Split('\\', '/');
                    if (components.Length > 0)
                    {
                        _shortHostProcessName = components[components.Length - 1];
                    }
                    else
                    {
                        _shortHostProcessName = String.Empty;
                    }
                }
                return _shortHostProcessName;
            }
        }


        public String FormattedHostProcessName
        {
            get { return _formattedHostProcessName; }
        }
		#endregion


        #region // (CR#00030) Fields added in resonse to CR#00030
        /// <summary>
        /// Not set by the constructor; it stays empty unless whoever builds the context assigns it
        /// afterwards.
        /// </summary>
        public String UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }


        public String ComputerName
        {
            get { return _computerName; }
            set { _computerName = value; }
        }
        #endregion
        
        
        /// <summary>
        /// Always the instance created in the constructor; callers change its members instead of
        /// replacing it.
        /// </summary>
        public BuiltInRuleDescriptor BuiltInRuleDescriptor
        {
            get { return _builtInRuleDescriptor; }
        }

        /// <summary>
        /// Reads DriveBasedHostProcessName, so it depends on the constructor having set that field
        /// first.
        /// </summary>
        private void InitialiseVersionDependentFields()
        {
            _shortDescOfHostProcess = MinoNix.Tools.FileNameParser.GetShortFileName(this.DriveBasedHostProcessName);
        }
    }
    #endregion


    #region Windows Hook context
    /// <summary>
    /// A system-wide hook being set. The hook id stays text, and the module is the library that
    /// holds the hook.
    /// </summary>
    [Serializable]
    public class WindowsHookContext : ExecutionContext
    {
        private String	_hookIdAsString;
        private String	_moduleName;
        /// <summary>
        /// Signed, unlike the ulong ids of the base class; the factory reads it with Int32.Parse,
        /// so a negative value is accepted.
        /// </summary>
        private Int32	_associatedThreadId;
        /// <summary>
        /// Cache for ShortModuleName, null until the first read.
        /// </summary>
        private String	_shortModuleName;

        /// <summary>
        /// The base constructor, with its file hashing, runs completely before the three hook
        /// fields are stored.
        /// </summary>
        public WindowsHookContext(
									ulong hostProcessId,
									String hostProcessName,
                                    bool pebBasedHostProcessName,

									ulong hostThreadId,
									ulong requestId,
									String apiBeingCalled,
									DateTime gmtSystemTime,
									DateTime presentLocalTime,

									String hookIdAsString,
									String moduleName,
									Int32 associatedThreadId
                                    )
            :   base(
						hostProcessId,
						hostProcessName,
                        pebBasedHostProcessName,    

						hostThreadId,
						requestId,
						apiBeingCalled,
						gmtSystemTime,
						presentLocalTime
						)
        {
            _hookIdAsString = hookIdAsString;
            _moduleName     = moduleName;
            _associatedThreadId = associatedThreadId;
        }		
		
		
		public String	HookIdAsString
		{
		    get { return _hookIdAsString; }
		}
		

		public String	ModuleName
		{
		    get { return _moduleName; }
		}
		

		public Int32	AssociatedThreadId
		{
		    get { return _associatedThreadId; }
		}
        

        /// <summary>
        /// Same last-segment rule as ShortHostProcessName: the value is cached once it is
        /// non-empty, and a null ModuleName throws.
        /// </summary>
        public String   ShortModuleName
		{
            get
            {
                if (String.IsNullOrEmpty(_shortModuleName))
                {
                    // For example, "C:\Windows\System32\hook.dll" gives "hook.dll"; a name without
                    // any separator is returned unchanged.
                    String[] components = this.ModuleName.Split('\\', '/');
                    if (components.Length > 0)
                    {
                        _shortModuleName = components[components.Length - 1];
                    }
                    else
                    {
                        _shortModuleName = String.Empty;
                    }
                }
                return _shortModuleName;
            }
		}

		
        #region // Composite
        /// <summary>
        /// The same text is returned whether the hook was allowed or blocked.
        /// </summary>
        public override String GetTarget(bool allowed)
        {
            // Fixed text, since a system-wide hook is not aimed at one program.
            return "All GUI applications";
        }


        /// <summary>
        /// The format strings hold no placeholders, so each branch returns its literal text
        /// unchanged.
        /// </summary>
        public override String GetEventDescription(bool allowed)
        {
            String description;
            if (allowed)
            {
                description = String.Format(
                                                "A system-wide Windows hook has been installed"
                                            );
            }
            else
            {
                description = String.Format(
                                                "A system-wide Windows hook has been blocked"
                                            );
            }
            return description;
        }
		#endregion
    }


    #region Execution context factory
    /// <summary>
    /// Builds a context from the tagged text of one event. Each event kind has its own factory.
    /// </summary>
    public abstract class ExecutionContextFactory
    {
        // Precedes context creation, hence does not require a context instance
        public abstract ExecutionContext  CreateInstance(String context);        
    }


    /// <summary>
    /// Holds no state, so one instance can build contexts for any number of events.
    /// </summary>
    public class WindowsHookContextFactory : ExecutionContextFactory
    {
        // This is what ensures implementation of the Abstract Factory Pattern:
        public override ExecutionContext CreateInstance(String context)
        {
            // The tag names use "Suspicious..." for the host fields. A missing numeric or date tag
            // throws a parse exception, and a missing bool tag reads as true.
            return new WindowsHookContext(
                                    XmlValueReader<ulong>.GetXmlValue( context, "SuspiciousProcessId" ),
                                    XmlValueReader<String>.GetXmlValue( context, "SuspiciousProcessName" ),
                                    XmlValueReader<bool>.GetXmlValue( context, "PebBasedSuspiciousProcessName" ),

                                    XmlValueReader<ulong>.GetXmlValue( context, "SuspiciousThreadId" ),
                                    XmlValueReader<ulong>.GetXmlValue( context, "RequestId" ),
                                    XmlValueReader<String>.GetXmlValue( context, "ApiBeingCalled" ),
                                    XmlValueReader<DateTime>.GetXmlValue( context, "GMTSystemTime" ),
                                    XmlValueReader<DateTime>.GetXmlValue( context, "PresentLocalTime" ),

                                    XmlValueReader<String>.GetXmlValue( context, "HookIdAsString" ),
                                    XmlValueReader<String>.GetXmlValue( context, "ModuleName" ),
                                    XmlValueReader<Int32>.GetXmlValue( context, "AssociatedThreadId" )
                                    );
        }
    }
	#endregion
    #endregion


    #region Registry Event Context
    /// <summary>
    /// Base for registry events; it adds only a description of the operation.
    /// </summary>
    [Serializable]
    public abstract class RegistryContext : ExecutionContext
    {
        // Composite
        public abstract String RegistryOperationDescription
        {
            // Each subclass returns a fixed category text that does not depend on the event's
            // fields.
            get;
        }


        #region Constructor
        /// <summary>
        /// Passes everything through to the base, so all the derived names and the hash are ready
        /// before a subclass constructor body runs.
        /// </summary>
        public RegistryContext(
								ulong hostProcessId,
								String hostProcessName,
                                bool pebBasedHostProcessName,

								ulong hostThreadId,
								ulong requestId,
								String apiBeingCalled,
								DateTime gmtSystemTime,
								DateTime presentLocalTime
                                )
            :   base(
						hostProcessId,
						hostProcessName,
                        pebBasedHostProcessName,    

						hostThreadId,
						requestId,
						apiBeingCalled,
						gmtSystemTime,
						presentLocalTime
						)
        {
            // Nothing to add on top of ExecutionContext
        }
        #endregion
    }
	#endregion


    #region Driver-related Registry Event Context
    /// <summary>
    /// A driver service entry being written to the registry: a flag, the path of the service key
    /// and the driver's image path.
    /// </summary>
    [Serializable]
    public class DriverIsBeingInstalledRegistryContext : RegistryContext
    {
        /// <summary>
        /// The event wording below does not read this flag, so installs and disables produce the
        /// same text.
        /// </summary>
        private bool    _isDriverBeingInstalledOrServiceDisabled;
        private String  _fullPathToDriverService;
        private String  _driverImageName;
        /// <summary>
        /// Empty until DriverLogicalName is first read, which derives it from the service path.
        /// </summary>
        private String  _driverLogicalName;
        /// <summary>
        /// Cache for ShortDriverImageName, filled on first read.
        /// </summary>
        private String  _shortDriverImageName;


        #region Constructor
        public DriverIsBeingInstalledRegistryContext(
													ulong hostProcessId,
													String hostProcessName,
                                                    bool pebBasedHostProcessName,

													ulong hostThreadId,
													ulong requestId,
													String apiBeingCalled,
													DateTime gmtSystemTime,
													DateTime presentLocalTime,

													bool isDriverBeingInstalledOrServiceDisabled,
													String fullPathToDriverService,
													String driverImageName
													)
            :   base(
						hostProcessId,
						hostProcessName,
                        pebBasedHostProcessName,

						hostThreadId,
						requestId,
						apiBeingCalled,
						gmtSystemTime,
						presentLocalTime
						)
        {
            _isDriverBeingInstalledOrServiceDisabled = isDriverBeingInstalledOrServiceDisabled;
            _fullPathToDriverService = fullPathToDriverService;
            
                // Empty driver image name may squeeze through when a route driver is being disabled 
            if (driverImageName == String.Empty)
            {
                // The comparison is only with String.Empty, so a null image name is stored as null
                // and ShortDriverImageName then throws.
                _driverImageName = "Not available";
            }
            else
            {
                _driverImageName = driverImageName;
            }
            
            // Left empty so that DriverLogicalName works it out on first use.
            _driverLogicalName = String.Empty;
        }
        #endregion


        #region Properties
        public bool IsDriverBeingInstalledOrServiceDisabled
        {
            get { return _isDriverBeingInstalledOrServiceDisabled; }
        }
        

        public String FullPathToDriverService
        {
            get { return _fullPathToDriverService; }
        }


        public String DriverImageName
        {
            get { return _driverImageName; }
        }


        /// <summary>
        /// Gives the last key segment of the service path. For example, "...\\Services\\abc" gives
        /// "abc". A null FullPathToDriverService throws.
        /// </summary>
        public String DriverLogicalName
        {
            get
            {
                if (String.IsNullOrEmpty(_driverLogicalName))
                {
                    // A path ending in a separator leaves an empty last segment, so the value
                    // stays empty and the split is repeated on each read.
                    String[] components = this.FullPathToDriverService.Split('\\', '/');
                    if (components.Length > 0)
                    {
                        _driverLogicalName = components[components.Length - 1];
                    }
                }
                return _driverLogicalName;
            }
        }


        /// <summary>
        /// When the image name was empty this returns "Not available", taken from the placeholder.
        /// </summary>
        public String   ShortDriverImageName
        {
            get
            {
                if (String.IsNullOrEmpty(_shortDriverImageName))
                {
                    // The placeholder "Not available" contains no separator, so the split returns
                    // it whole.
                    String[] components = this.DriverImageName.Split('\\', '/');
                    if (components.Length > 0)
                    {
                        _shortDriverImageName = components[components.Length - 1];
                    }
                    else
                    {
                        _shortDriverImageName = String.Empty;
                    }
                }
                return _shortDriverImageName;
            }
        }
        #endregion


        #region Composite methods
        public override String RegistryOperationDescription
        {
            // Fixed category text shared by every driver event.
            get { return "Install kernel drivers and rootkits"; }
        }



        public override String GetTarget(bool allowed)
        {
            // Same text whatever the outcome, because a kernel driver affects the whole system.
            return "All programs and the entire OS";
        }
        

        /// <summary>
        /// The format strings hold no placeholders, so each branch returns its literal text
        /// unchanged.
        /// </summary>
        public override String GetEventDescription(bool allowed)
        {
            String description;
            if (allowed)
            {
                description = String.Format(
                                                "A kernel driver or rootkit has been installed"
                                            );
            }
            else
            {
                description = String.Format(
                                                "Installation of a kernel driver or rootkit has been blocked"
                                            );
            }
            return description;
        }
        #endregion
    }


    /// <summary>
    /// A program being registered to run at startup under the given key and value.
    /// </summary>
    [Serializable]
    public class LoadAtStartupAppIsBeingInstalledRegistryContext : RegistryContext
    {
        /// <summary>
        /// Registry key under which the startup entry is written, stored as given.
        /// </summary>
        private String _keyPath;
        private String _valueName;
        /// <summary>
        /// The raw value data, which may carry more than a bare path.
        /// </summary>
        private String _programBeingInstalledToRunAtStartup;
        /// <summary>
        /// Cache for the short program name, null until first read.
        /// </summary>
        private String _shortProgramBeingInstalledToRunAtStartup;


        #region Constructor
        /// <summary>
        /// No argument is checked; a null program value only fails later, when the short name is
        /// computed.
        /// </summary>
        public LoadAtStartupAppIsBeingInstalledRegistryContext(
															ulong hostProcessId,
															String hostProcessName,
                                                            bool pebBasedHostProcessName,

															ulong hostThreadId,
															ulong requestId,
															String apiBeingCalled,
															DateTime gmtSystemTime,
															DateTime presentLocalTime,

															String keyPath,
															String valueName,
															String programBeingInstalledToRunAtStartup
															)

            :   base(
						hostProcessId,
						hostProcessName,
                        pebBasedHostProcessName,

						hostThreadId,
						requestId,
						apiBeingCalled,
						gmtSystemTime,
						presentLocalTime
						)
        {
            _keyPath                            = keyPath;
            _valueName                          = valueName;
            _programBeingInstalledToRunAtStartup = programBeingInstalledToRunAtStartup;
        }
        #endregion


        #region Properties
        public String KeyPath
        {
            get { return _keyPath; }
        }
        

        public String ValueName
        {
            get { return _valueName; }
        }

        
        public String ProgramBeingInstalledToRunAtStartup
        {
            get { return _programBeingInstalledToRunAtStartup; }
        }


        /// <summary>
        /// Gives the last path segment, cached once it is non-empty. Used in the event description.
        /// </summary>
        public String ShortProgramBeingInstalledToRunAtStartup
        {
            get
            {
                if (String.IsNullOrEmpty(_shortProgramBeingInstalledToRunAtStartup))
                {
                    // The whole value is split, so "C:\App\app.exe" gives "app.exe", while a value
                    // with a switch such as "C:\App\app.exe /s" gives "s".
                    String[] components = this.ProgramBeingInstalledToRunAtStartup.Split('\\', '/');
                    if (components.Length > 0)
                    {
                        _shortProgramBeingInstalledToRunAtStartup = components[components.Length - 1];
                    }
                    else
                    {
                        _shortProgramBeingInstalledToRunAtStartup = String.Empty;
                    }
                }
                return _shortProgramBeingInstalledToRunAtStartup;
            }
        }
        #endregion


        #region Composite methods
        public override String RegistryOperationDescription
        {
            get { return "Install startup programs"; }
        }


        /// <summary>
        /// Same text for both outcomes, since a startup entry affects every later session.
        /// </summary>
        public override String GetTarget(bool allowed)
        {
            return "All applications and services";
        }

        
        public override String GetEventDescription(bool allowed)
        {
            String description;
            if (allowed)
            {
                // For example, a program "C:\App\app.exe" gives "A startup application app.exe has
                // been installed".
                description = String.Format(
                                                "A startup application {0} has been installed", 
                                                this.ShortProgramBeingInstalledToRunAtStartup
                                            );
            }
            else
            {
                description = String.Format(
                                                "Installation of a startup application {0} has been blocked", 
                                                this.ShortProgramBeingInstalledToRunAtStartup
                                            );
            }
            return description;
        }
        #endregion
    }


    /// <summary>
    /// A library being registered to load at startup under the given key and value.
    /// </summary>
    [Serializable]
    public class AppInitDLLIsBeingInstalledRegistryContext : RegistryContext
    {
        /// <summary>
        /// Registry key under which the library entry is written, stored as given.
        /// </summary>
        private String _keyPath;
        private String _valueName;
        /// <summary>
        /// The raw value data naming the library, which may list more than one path.
        /// </summary>
        private String _dllBeingInstalledToLoadAtStartup;
        /// <summary>
        /// Cache for the short library name, null until first read.
        /// </summary>
        private String _shortNameOfDllBeingInstalledToLoadAtStartup;


        #region Constructor
        /// <summary>
        /// No argument is checked; a null library value only fails later, when the short name is
        /// computed.
        /// </summary>
        public AppInitDLLIsBeingInstalledRegistryContext(
														ulong hostProcessId,
														String hostProcessName,
                                                        bool pebBasedHostProcessName,

														ulong hostThreadId,
														ulong requestId,
														String apiBeingCalled,
														DateTime gmtSystemTime,
														DateTime presentLocalTime,

														String keyPath,
														String valueName,
														String dllBeingInstalledToLoadAtStartup
														)

            :   base(
						hostProcessId,
						hostProcessName,
                        pebBasedHostProcessName,

						hostThreadId,
						requestId,
						apiBeingCalled,
						gmtSystemTime,
						presentLocalTime
						)
        {
            _keyPath                        = keyPath;
            _valueName                      = valueName;
            _dllBeingInstalledToLoadAtStartup    = dllBeingInstalledToLoadAtStartup;
        }
        #endregion


        #region Properties
        public String KeyPath
        {
            get { return _keyPath; }
        }
        

        public String ValueName
        {
            get { return _valueName; }
        }

        
        public String DllBeingInstalledToLoadAtStartup
        {
            get { return _dllBeingInstalledToLoadAtStartup; }
        }


        /// <summary>
        /// Gives the last path segment, cached once it is non-empty. A null library path throws.
        /// </summary>
        public String ShortNameOfDllBeingInstalledToLoadAtStartup
        {
            get
            {
                if (String.IsNullOrEmpty(_shortNameOfDllBeingInstalledToLoadAtStartup))
                {
                    // For example, "C:\Libs\hook.dll" gives "hook.dll"; a value with several
                    // entries yields only the text after the final separator.
                    String[] components = this.DllBeingInstalledToLoadAtStartup.Split('\\', '/');
                    if (components.Length > 0)
                    {
                        _shortNameOfDllBeingInstalledToLoadAtStartup = components[components.Length - 1];
                    }
                    else
                    {
                        _shortNameOfDllBeingInstalledToLoadAtStartup = String.Empty;
                    }
                }
                return _shortNameOfDllBeingInstalledToLoadAtStartup;
            }
        }
        #endregion


        #region Composite methods
        public override String RegistryOperationDescription
        {
            // Fixed category text shared by every startup library event.
            get { return "Install startup Dynamic Link Libraries (DLLs)"; }
        }



        public override String GetTarget(bool allowed)
        {
            return "All applications and services";
        }
        

        public override String GetEventDescription(bool allowed)
        {
            String description;
            if (allowed)
            {
                // For example, "C:\Libs\hook.dll" gives "A startup DLL hook.dll has been
                // installed".
                description = String.Format(
                                                "A startup DLL {0} has been installed", 
                                                this.ShortNameOfDllBeingInstalledToLoadAtStartup
                                            );
            }
            else
            {
                description = String.Format(
                                                "Installation of a startup DLL {0} has been blocked", 
                                                this.ShortNameOfDllBeingInstalledToLoadAtStartup
                                            );
            }
            return description;
        }
        #endregion
    }
	#endregion
}
