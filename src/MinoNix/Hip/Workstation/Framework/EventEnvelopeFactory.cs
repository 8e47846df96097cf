namespace MinoNix.Hip.Workstation.Framework
{
	using System;
	using System.Reflection;
	using System.Collections.Generic;
    using MinoNix.Hip.Workstation;

    /// <summary>
	/// Summary description for EventEnvelopeFactory.
	/// </summary>
	public class EventEnvelopeFactory
	{
        public static readonly EventEnvelopeFactory Instance = new EventEnvelopeFactory();
        private Dictionary<string, Type> _cacheTypes = new Dictionary<string, Type>();
        private object _myLock = new object();
		public EventEnvelopeFactory()
		{
		}

		public EventEnvelope CreateInstance(ExecutionContext context)
		{
			// The lock guards the shared type cache, since Dictionary is not safe for concurrent
			// writers.
			lock(_myLock)
			{
				Type classType = null;
				// The envelope type is found by name: the context's full type name with "Context"
				// replaced by "EventEnvelope". For example, a TerminateProcessContext maps to a
				// TerminateProcessEventEnvelope in the same namespace. Every "Context" in the name
				// is replaced, including any in the namespace.
				string lookupKey = context.GetType().ToString().Replace("Context", "EventEnvelope");
				if(_cacheTypes.ContainsKey(lookupKey))
				{
					classType = _cacheTypes[lookupKey];
				}
				else
				{
					// Look through all the exported tyupes in the current assembly to see 
					// which one matches the given context
					System.Type[] exportedTypes = System.Reflection.Assembly.GetExecutingAssembly().GetExportedTypes();
					// Only public types of this assembly are searched, so an envelope class must
					// be public here to be found.
					foreach(Type type in exportedTypes)
					{
						if(type.ToString().Equals(lookupKey))
						{ 
							classType = type;
							// Only hits are cached; an unmatched key scans the assembly again on
							// every call.
							_cacheTypes.Add(lookupKey, type);
							break;
						}
					}
				}

				// Instantiate the type
				if(null != classType)
				{
					// The envelope class needs a public constructor taking one ExecutionContext
					// argument, or Activator throws.
					return Activator.CreateInstance(classType, new System.Object[] {context}) as EventEnvelope;
				}

				// Null means no envelope class matches this context type; callers must handle it.
				return null;
			}
		}
	}
}
