/*
 * Represents rules that allow or disallow a host process an action on a subject process:
 * modifying, launching or terminating it. RuleEntry holds the fields every rule has (id, the
 * active and allowed flags, a flag for all subjects, the host ProcessItem, notes and the creation
 * and modification times). BaseProcessPairRuleEntry adds the subject ProcessItem and the
 * null-guarded display, refresh, copy and rehash logic for both processes. The three concrete
 * classes differ only in the verb their RuleDescription uses. Each has one constructor that takes
 * an explicit id and one that draws the id from RuleEntryNextId for its own type and then chains
 * to the first. Clone goes through the explicit-id constructor so the copy keeps the original Id,
 * while CopyFrom overwrites every field of an existing instance, base fields first.
 */
using System;
using MinoNix.Tools;

namespace MinoNix.Hip.Workstation.Framework
{
    /// <summary>
    /// Marked Serializable, so every field below, the ProcessItem references included, belongs to
    /// the serialized state. The attribute is not inherited, so each derived class repeats it.
    /// </summary>
    [Serializable]
    public abstract class RuleEntry
    {
        // These fields are common across all instances of RuleEntry-derived classes:
        private ulong _id;
        private bool _ruleActive;
        private bool _ruleAllowed;
        /// <summary>
        /// True when the rule applies whatever the subject; derived constructors pass it in under
        /// the name ruleAllowedForAllSubjects.
        /// </summary>
        private bool _ruleValidForAllSubjects;
        /// <summary>
        /// May be null; every member in this file that dereferences it checks for null first,
        /// except BaseProcessPairRuleEntry.Rehash.
        /// </summary>
        private ProcessItem _hostProcessItem;
        private string _ruleNotes;
        /// <summary>
        /// Both timestamps are stored as given; nothing here updates ModifiedOn when other
        /// properties change, so callers set it themselves through the setter or CopyFrom.
        /// </summary>
        private DateTime _createdOn;
        private DateTime _modifiedOn;


        #region Methods
        // Composite: override in derivatives
        public abstract RuleEntry Clone();

        /// <summary>
        /// Human-readable sentence for the rule; each concrete class builds it from VerbAllow,
        /// HostShortFileDescription and its own verb.
        /// </summary>
        public abstract String RuleDescription
        {
            get;
        }

        // Composite: override in derivatives
        public abstract void Rehash();
        #endregion


        #region Constructor
        /// <summary>
        /// Copies each argument into its field without validation, so a null host process or null
        /// notes are accepted as they are.
        /// </summary>
        public RuleEntry(
                            ulong id,
                            bool ruleActive,
                            bool ruleAllowed,
                            bool ruleValidForAllSubjects,
                            ProcessItem hostProcessItem,
                            string ruleNotes,
                            DateTime dtCreatedOn,
                            DateTime dtModifiedOn)
        {
            _id = id;
            _ruleActive = ruleActive;
            _ruleAllowed = ruleAllowed;
            _ruleValidForAllSubjects = ruleValidForAllSubjects;
            _hostProcessItem = hostProcessItem;
            _ruleNotes = ruleNotes;
            _createdOn = dtCreatedOn;
            _modifiedOn = dtModifiedOn;
        }
        #endregion


        #region Properties
        /// <summary>
        /// Read-only to callers; only the constructor and CopyFrom set it, and the concrete
        /// classes' id-less constructors take it from RuleEntryNextId.
        /// </summary>
        public ulong Id
        {
            get { return _id; }
        }


        public bool RuleActive
        {
            get { return _ruleActive; }
            set { _ruleActive = value; }
        }


        public bool RuleAllowed
        {
            get { return _ruleAllowed; }
            set { _ruleAllowed = value; }
        }


        public bool RuleValidForAllSubjects
        {
            get { return _ruleValidForAllSubjects; }
            set { _ruleValidForAllSubjects = value; }
        }


        public ProcessItem HostProcessItem
        {
            get { return _hostProcessItem; }
            set { _hostProcessItem = value; }
        }


        /// <summary>
        /// Returns the empty string, not null, when there is no host process, so callers can use
        /// the result directly.
        /// </summary>
        public string HostDriveProcessName
        {
            get
            {
                if (_hostProcessItem != null)
                {
                    return _hostProcessItem.DriveBasedProcessName;
                }
                else
                {
                    return String.Empty;
                }
            }
        }


        /// <summary>
        /// Falls back to a fixed placeholder text only when the host process is null; unlike the
        /// subject version it does not check IsEmpty.
        /// </summary>
        public string HostShortFileDescription
        {
            get
            {
                if (_hostProcessItem != null) 
                {
                    return _hostProcessItem.ShortFileDescription;
                }
                else
                {
                    return "Not avaialable";
                }
            }
        }


        /// <summary>
        /// Virtual, so a derived class can change how notes are read or stored; the constructor and
        /// CopyFrom write the field directly and bypass any override.
        /// </summary>
        public virtual string RuleNotes
        {
            get { return _ruleNotes; }
            set { _ruleNotes = value; }
        }


        public DateTime CreatedOn
        {
            get { return _createdOn; }
            set { _createdOn = value; }
        }


        public DateTime ModifiedOn
        {
            get { return _modifiedOn; }
            set { _modifiedOn = value; }
        }


        /// <summary>
        /// Supplies the first word of every RuleDescription: RuleAllowed true gives Allow, false
        /// gives Disallow.
        /// </summary>
        public string VerbAllow
        {
            get
            {
                if ( _ruleAllowed )
                {
                    return "Allow";
                }
                else
                {
                    return "Disallow";
                }
            }
        }
        #endregion


        #region Composite: override in derivatives
        /// <summary>
        /// Passes the refresh on to the host process when there is one; the override in
        /// BaseProcessPairRuleEntry also refreshes the subject.
        /// </summary>
        public virtual void RefreshVersionInfo()
        {
            if (_hostProcessItem != null)
            {
                _hostProcessItem.RefreshVersionInfo();
            }
        }
        #endregion


        /// <summary>
        /// Overwrites every base field with the one from copy, Id included, so afterwards this
        /// entry has the same identity as copy; copy must not be null. Overrides call this first
        /// and then copy their own fields.
        /// </summary>
        public virtual void CopyFrom(RuleEntry copy)
        {
                // RULEENTRY-SPECIFICS: Copy from the derivative
            this._id                        = copy._id;
            this._ruleActive                = copy._ruleActive;
            this._ruleAllowed               = copy._ruleAllowed;
            this._ruleValidForAllSubjects   = copy._ruleValidForAllSubjects;
            this._hostProcessItem           = copy._hostProcessItem;
            this._ruleNotes                 = copy._ruleNotes;
            this._createdOn                 = copy._createdOn;
            this._modifiedOn                = copy._modifiedOn;
        }
    }    // class RuleEntry
    

    /// <summary>
    /// Adds a second process, the subject the host acts on; the three concrete rule classes all
    /// derive from here and add only their description and Clone.
    /// </summary>
    [Serializable]
    public abstract class BaseProcessPairRuleEntry : RuleEntry
    {
        // This field is common across all instances of BaseProcessPairRuleEntry-derived classes:
        private ProcessItem _subjectProcessItem;


        #region Constructor
        /// <summary>
        /// Forwards the shared values to RuleEntry and stores the subject process; a null or empty
        /// subject is shown as any program in the concrete descriptions.
        /// </summary>
        public BaseProcessPairRuleEntry(
                                        ulong id,
                                        bool ruleActive,
                                        bool ruleAllowed,
                                        bool ruleAllowedForAllSubjects,
                                        ProcessItem hostProcessItem,
                                        string ruleNotes,
                                        DateTime dtCreatedOn,
                                        DateTime dtModifiedOn,
                                        ProcessItem subjectProcessItem
                                        )
            : base(
                        id,
                        ruleActive,
                        ruleAllowed,
                        ruleAllowedForAllSubjects,
                        hostProcessItem,
                        ruleNotes,
                        dtCreatedOn,
                        dtModifiedOn
                    )
        {
            _subjectProcessItem = subjectProcessItem;
        }
        #endregion


        #region Properties
        /// <summary>
        /// False when there is no host process; otherwise the host item's IsNtServiceParent value.
        /// </summary>
        public bool IsSubjectProcessNtService
        {
            get { return HostProcessItem != null && HostProcessItem.IsNtServiceParent; }
        }


        public ProcessItem SubjectProcessItem
        {
            get { return _subjectProcessItem; }
            set { _subjectProcessItem = value; }
        }


        /// <summary>
        /// Empty string when there is no subject; a subject item that is present but empty still
        /// returns its own DriveBasedProcessName.
        /// </summary>
        public string SubjectDriveProcessName
        {
            get
            {
                if (_subjectProcessItem != null) 
                {
                    return _subjectProcessItem.DriveBasedProcessName;
                }
                else
                {
                    return String.Empty;
                }
            }
        }


        /// <summary>
        /// Checks IsEmpty as well as null, so a present but empty subject also gets the Not
        /// available text. The concrete RuleDescription getters test the same condition first and
        /// show any program instead.
        /// </summary>
        public string SubjectShortFileDescription
        {
            get
            {
                if    (
                        _subjectProcessItem != null 
                        && !_subjectProcessItem.IsEmpty
                        )
                {
                    return _subjectProcessItem.ShortFileDescription;
                }
                else
                {
                    return "Not available";
                }
            }
        }
        #endregion


        #region Overriden methods
        /// <summary>
        /// Host first through the base call, then the subject; each one is skipped when null.
        /// </summary>
        public override void RefreshVersionInfo()
        {
            base.RefreshVersionInfo();     // always do this

            if (_subjectProcessItem != null)
            {
                _subjectProcessItem.RefreshVersionInfo();
            }
        }


        /// <summary>
        /// The subject is read only if copy is a BaseProcessPairRuleEntry. Any concrete pair type
        /// qualifies, so for example a launch rule can take over a modify rule's values, Id
        /// included.
        /// </summary>
        public override void CopyFrom(RuleEntry copy)
        {
            base.CopyFrom(copy);    // Copy from the parent

                // RULEENTRY-SPECIFICS: Copy also from this; ok to cast because this ensured in our cillers
            BaseProcessPairRuleEntry baseCopy = copy as BaseProcessPairRuleEntry;
            this._subjectProcessItem = baseCopy._subjectProcessItem;
        }


        /// <summary>
        /// Recomputes the stored content hash of both processes from the files at their
        /// DriveBasedProcessName paths through Md5ManagedHelper.EncodeFileContent. Neither item is
        /// null-checked, so the host and the subject must both be set before calling. The host is
        /// updated before the subject is read, so a failure on the subject leaves the host already
        /// rehashed.
        /// </summary>
        public override void Rehash()
        {
            this.HostProcessItem.HashOfProcessFileContent = Md5ManagedHelper.EncodeFileContent(HostProcessItem.DriveBasedProcessName);
            this.SubjectProcessItem.HashOfProcessFileContent = Md5ManagedHelper.EncodeFileContent(this.SubjectProcessItem.DriveBasedProcessName);
        }
        #endregion
    }    // class BaseProcessPairRuleEntry


    /// <summary>
    /// Rule about a host process modifying a subject process; the description uses the verb modify.
    /// </summary>
    [Serializable]
    public class ModifiedProcessRuleEntry : BaseProcessPairRuleEntry
    {
        #region Constructor
        /// <summary>
        /// Draws a fresh id from RuleEntryNextId&lt;ModifiedProcessRuleEntry&gt;, a closed generic
        /// type separate from those of the launch and terminate rules, and then chains to the
        /// explicit-id constructor. Use it for new rules, and the other constructor when the id
        /// already exists, as Clone does.
        /// </summary>
        public ModifiedProcessRuleEntry(
                                        bool ruleActive,
										bool ruleAllowed,
										bool ruleAllowedForAllSubjects,
                                        ProcessItem hostProcessItem,
										string ruleNotes,
										DateTime dtCreatedOn,
										DateTime dtModifiedOn,
                                        ProcessItem subjectProcessItem
                                        )
            : this(
                    RuleEntryNextId<ModifiedProcessRuleEntry>.Instance.GetNextId(),
                        ruleActive,
                        ruleAllowed,
                        ruleAllowedForAllSubjects,
                        hostProcessItem,
                        ruleNotes,
                        dtCreatedOn,
                        dtModifiedOn,
                        subjectProcessItem
                    )
        {
        }
        
        
        /// <summary>
        /// Takes the id as given without drawing from RuleEntryNextId; Clone relies on this to keep
        /// the original id.
        /// </summary>
        public ModifiedProcessRuleEntry(
                                        ulong id,
                                        bool ruleActive,
										bool ruleAllowed,
										bool ruleAllowedForAllSubjects,
                                        ProcessItem hostProcessItem,
										string ruleNotes,
										DateTime dtCreatedOn,
										DateTime dtModifiedOn,
                                        ProcessItem subjectProcessItem
                                        )
            : base(
                        id,
                        ruleActive,
                        ruleAllowed,
                        ruleAllowedForAllSubjects,
                        hostProcessItem,
                        ruleNotes,
                        dtCreatedOn,
                        dtModifiedOn,
                        subjectProcessItem
                    )
        {
        }
        #endregion


        #region Overriden methods
        /// <summary>
        /// Example: RuleAllowed false, host description Editor and no subject give Disallow Editor
        /// to modify any program.
        /// </summary>
        public override String RuleDescription
        {
            get
            {
                String reportedSubject;
                if (    this.SubjectProcessItem != null
                        && !this.SubjectProcessItem.IsEmpty )
                {
                    reportedSubject = this.SubjectShortFileDescription ;
                }
                else
                {
                    reportedSubject = "any program";
                }
                return String.Format(
                                                        "{0} {1} to modify {2}", 
                                                        this.VerbAllow,
                                                        HostShortFileDescription, 
                                                        reportedSubject 
                                                        );
            }
        }


        /// <summary>
        /// Builds a new entry through the explicit-id constructor from this entry's values. The
        /// clone therefore has the same Id and draws nothing from RuleEntryNextId, and the host and
        /// subject ProcessItem values are passed on as they are.
        /// </summary>
        public override RuleEntry Clone()
        {
            return new ModifiedProcessRuleEntry(
                                             this.Id,
                                             this.RuleActive,
                                             this.RuleAllowed,
                                             this.RuleValidForAllSubjects,
                                             this.HostProcessItem,
                                             this.RuleNotes,
                                             this.CreatedOn,
                                             this.ModifiedOn,
                                             this.SubjectProcessItem
                                             );
        }
        #endregion
    }    // class ModifiedProcessRuleEntry


    /// <summary>
    /// Same shape as the modify rule, but the description uses the verb launch.
    /// </summary>
    [Serializable]
    public class LaunchedProcessRuleEntry : BaseProcessPairRuleEntry
    {
        #region Constructor
        /// <summary>
        /// The id comes from RuleEntryNextId closed over this class, not over the other rule types,
        /// before chaining to the explicit-id constructor.
        /// </summary>
        public LaunchedProcessRuleEntry(
                                        bool ruleActive,
										bool ruleAllowed,
										bool ruleAllowedForAllSubjects,
                                        ProcessItem hostProcessItem,
										string ruleNotes,
										DateTime dtCreatedOn,
										DateTime dtModifiedOn,
                                        ProcessItem subjectProcessItem
                                        )
            : this(
                    RuleEntryNextId<LaunchedProcessRuleEntry>.Instance.GetNextId(),
                        ruleActive,
                        ruleAllowed,
                        ruleAllowedForAllSubjects,
                        hostProcessItem,
                        ruleNotes,
                        dtCreatedOn,
                        dtModifiedOn,
                        subjectProcessItem
                    )
        {
        }


        /// <summary>
        /// Keeps the given id; Clone relies on this.
        /// </summary>
        public LaunchedProcessRuleEntry(
                                        ulong id,
                                        bool ruleActive,
                                        bool ruleAllowed,
                                        bool ruleAllowedForAllSubjects,
                                        ProcessItem hostProcessItem,
										string ruleNotes,
										DateTime dtCreatedOn,
										DateTime dtModifiedOn,
                                        ProcessItem subjectProcessItem
                                        )
            : base(
                        id,
                        ruleActive,
                        ruleAllowed,
                        ruleAllowedForAllSubjects,
                        hostProcessItem,
                        ruleNotes,
                        dtCreatedOn,
                        dtModifiedOn,
                        subjectProcessItem
                    )
        {
        }
        #endregion


        #region Overriden methods
        /// <summary>
        /// Example: RuleAllowed true, host description Editor and a subject described as Helper
        /// give Allow Editor to launch Helper.
        /// </summary>
        public override String RuleDescription
        {
            get
            {
                String reportedSubject;
                if (    this.SubjectProcessItem != null
                        && !this.SubjectProcessItem.IsEmpty )
                {
                    reportedSubject = this.SubjectShortFileDescription;
                }
                else
                {
                    reportedSubject = "any program";
                }
                return String.Format(
                                                        "{0} {1} to launch {2}", 
                                                        this.VerbAllow,
                                                        HostShortFileDescription, 
                                                        reportedSubject 
                                                        );
            }
        }


        /// <summary>
        /// Like the other Clone overrides, it keeps Id and passes the ProcessItem values on as they
        /// are.
        /// </summary>
        public override RuleEntry Clone()
        {
            return new LaunchedProcessRuleEntry(
                                             this.Id,
                                             this.RuleActive,
                                             this.RuleAllowed,
                                             this.RuleValidForAllSubjects,
                                             this.HostProcessItem,
                                             this.RuleNotes,
                                             this.CreatedOn,
                                             this.ModifiedOn,
                                             this.SubjectProcessItem
                                             );
        }
        #endregion
    }    // class LaunchedProcessRuleEntry


    /// <summary>
    /// Rule about a host process terminating a subject process.
    /// </summary>
    [Serializable]
    public class TerminatedProcessRuleEntry : BaseProcessPairRuleEntry
    {
        #region Constructor
        /// <summary>
        /// New id from RuleEntryNextId closed over TerminatedProcessRuleEntry, then the explicit-id
        /// constructor.
        /// </summary>
        public TerminatedProcessRuleEntry(
                                            bool ruleActive,
                                            bool ruleAllowed,
                                            bool ruleAllowedForAllSubjects,
                                            ProcessItem hostProcessItem,
										    string ruleNotes,
										    DateTime dtCreatedOn,
										    DateTime dtModifiedOn,
                                            ProcessItem subjectProcessItem
                                            )
            : this(
                    RuleEntryNextId<TerminatedProcessRuleEntry>.Instance.GetNextId(),
                        ruleActive,
                        ruleAllowed,
                        ruleAllowedForAllSubjects,
                        hostProcessItem,
                        ruleNotes,
                        dtCreatedOn,
                        dtModifiedOn,
                        subjectProcessItem
                    )
        {
        }
        
        
        /// <summary>
        /// Explicit id, with no draw from RuleEntryNextId.
        /// </summary>
        public TerminatedProcessRuleEntry(
                                            ulong id,
                                            bool ruleActive,
                                            bool ruleAllowed,
                                            bool ruleAllowedForAllSubjects,
                                            ProcessItem hostProcessItem,
										    string ruleNotes,
										    DateTime dtCreatedOn,
										    DateTime dtModifiedOn,
                                            ProcessItem subjectProcessItem
                                            )
            : base(
                        id,
                        ruleActive,
                        ruleAllowed,
                        ruleAllowedForAllSubjects,
                        hostProcessItem,
                        ruleNotes,
                        dtCreatedOn,
                        dtModifiedOn,
                        subjectProcessItem
                    )
        {
        }
        #endregion


        #region Overriden methods
        /// <summary>
        /// A null or empty subject gives the text any program, for example Allow Editor to
        /// terminate any program when RuleAllowed is true.
        /// </summary>
        public override String RuleDescription
        {
            get
            {
                String reportedSubject;
                if (    this.SubjectProcessItem != null
                        && !this.SubjectProcessItem.IsEmpty )
                {
                    reportedSubject = this.SubjectShortFileDescription;
                }
                else
                {
                    reportedSubject = "any program";
                }
                return String.Format(
                                                        "{0} {1} to terminate {2}", 
                                                        this.VerbAllow,
                                                        HostShortFileDescription, 
                                                        reportedSubject 
                                                        );
            }
        }


        /// <summary>
        /// The copy keeps Id and all other values; a new id would need the id-less constructor.
        /// </summary>
        public override RuleEntry Clone()
        {
            return new TerminatedProcessRuleEntry(
                                               this.Id,
                                               this.RuleActive,
                                               this.RuleAllowed,
                                               this.RuleValidForAllSubjects,
                                               this.HostProcessItem,
                                               this.RuleNotes,
                                               this.CreatedOn,
                                               this.ModifiedOn,
                                               this.SubjectProcessItem
                                               );
        }
        #endregion
    }    // class TerminatedProcessRuleEntry
}
