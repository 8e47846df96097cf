/*
 * Abstract base for alert text: it holds the ExecutionContext given at construction and declares
 * the strings each event kind must supply. It also provides shared values read from the context
 * and from global product information.
 */
namespace MinoNix.Hip.Workstation.Framework {
    using System;
    using MinoNix.Hip.Workstation;

    /// <summary>
    /// Summary description for EventEnvelope.
    /// </summary>
    public abstract class EventEnvelope {
        private ExecutionContext _context;

        public abstract string EventType { get; }

        public abstract string Description {get;}

        public abstract bool HasAllowOrBlockForHost {get;}

        public abstract string SearchInGoogleFor {get;}

        public abstract string NonTechnicalDetails {get;}

        public abstract string TechnicalDetails { get;}

        public abstract string HelpTopicFileName { get;}

        public EventEnvelope(MinoNix.Hip.Workstation.Framework.ExecutionContext context) {
            _context = context;
        }

        public ExecutionContext Context{ get { return _context;}}

        /// <summary>
        /// Shortcut to the context's descriptor; it throws NullReferenceException if the context
        /// passed to the constructor was null.
        /// </summary>
        public BuiltInRuleDescriptor BuiltInRuleDescriptor { 
            get { 
                return _context.BuiltInRuleDescriptor;
            }
        } 

        /// <summary>
        /// The title has a different suffix when the product build is not marked as released (IsRtm
        /// false).
        /// </summary>
        public string WindowTitle {
            get {
                if(global::MinoNix.Hip.Globals.ProductInformation.IsRtm)
                    return String.Format("MinoNix {0} Alert", global::MinoNix.Hip.Globals.ProductInformation.DesktopTitle);
                else
                    return String.Format("MinoNix {0} Alert. Beta expires on 31 December 2006", global::MinoNix.Hip.Globals.ProductInformation.DesktopTitle);
            }
        }

        public string HelpFileName {
            get {
                return global::MinoNix.Hip.Globals.ProductInformation.HelpFileName;
            }
        }


        /// <summary>
        /// Empty by default; subclasses whose HasAllowOrBlockForHost is true override this with the
        /// choice's label.
        /// </summary>
        public virtual string AllowOrBlockForHost {
            get {
                return string.Empty;
            }
        }
    }
}
