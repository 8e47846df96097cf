/*
 * Builds the alert text shown when one program tries to start another, as RTF strings read from an
 * ExecutionContext that must be a CreateProcessContext. Description, TechnicalDetails and
 * NonTechnicalDetails each wrap their body between RTFEncoding.RTFHeader() and RTF_DOCUMENT_POST,
 * so each one is a complete RTF document on its own. Paths and version strings go through
 * EncodePathString before they are put into a format string. The whole result is then passed
 * through EncodeString, which turns each \n into an RTF paragraph break.
 */
namespace MinoNix.Hip.Workstation.Framework
{
	using System.Text;
	using MinoNix.Hip.Workstation;

	/// <summary>
	/// Summary description for CreateProcessEventEnvelope.
	/// </summary>
	public class CreateProcessEventEnvelope : EventEnvelope
	{
		/// <summary>
		/// Typed view of the base context; it holds the subject (launched) process members that
		/// ExecutionContext lacks.
		/// </summary>
		private CreateProcessContext _currentContext;
		public CreateProcessEventEnvelope(MinoNix.Hip.Workstation.Framework.ExecutionContext context) : base(context)
		{
			// The as cast gives null for any context that is not a CreateProcessContext, so the
			// subject-process members read below need that context type.
			_currentContext = (base.Context as CreateProcessContext);
		}

		public override string EventType 
		{
			get 
			{
				return "Approval is required for a program being launched";
			}
		}

		public override string Description
		{
			get
			{
				string description = string.Empty;
				// A built-in rule leaves no choice: that branch puts the rule's reason, in red,
				// before the text and tells the user to block instead of offering allow or block.
				if(!Context.BuiltInRuleDescriptor.IsBuiltinRule)
				{
					string format = "{0} has detected the launching of an application on your computer, and has temporarily stopped it.\r\n\r\n"+
						"The program {1}  (pid:{2})\r\n\r\n"+
						"is attempting to start the following application:\r\n\r\n"+
						"{3}\r\n\r\n"+
						"You have the choice to either allow this event to occur or to block it.\r\n\r\n"+
						"More information:\r\nThis event may be the result of a suspicious application being launched, or could just be a legitimate part of your system. For more information consult with your administrator or Google the name of the suspicious process.";
					// Argument order must follow the placeholders: {0} a fixed name, {1} host
					// path, {2} host pid, {3} path of the program being started.
					description = string.Format(format, 
						"AntiHook",
						RTFEncoding.EncodePathString(Context.DriveBasedHostProcessName, 9, MinoNix.Hip.Workstation.Framework.RTFEncoding.Style.Bold, MinoNix.Hip.Workstation.Framework.RTFEncoding.Color.Blue),
						Context.HostProcessId,
						RTFEncoding.EncodePathString(_currentContext.DriveBasedSubjectProcessName, 9, MinoNix.Hip.Workstation.Framework.RTFEncoding.Style.Bold, MinoNix.Hip.Workstation.Framework.RTFEncoding.Color.Blue));
				}
				else
				{
					string format = "{4}\r\n\r\n"+
						"{0} has detected the launching of an application on your computer, and has temporarily stopped it.\r\n\r\n"+
						"The program {1}  (pid:{2})\r\n\r\n"+
						"is attempting to start the following application:\r\n\r\n"+
						"{3}\r\n\r\n"+
						"You have to block it.\r\n\r\n"+
						"More information:\r\nThis event may be the result of a suspicious application being launched, or could just be a legitimate part of your system. For more information consult with your administrator or Google the name of the suspicious process.";
					// Same arguments as above plus {4}, the built-in rule's reason, which the
					// format puts at the top.
					description = string.Format(format, 
						"AntiHook",
						RTFEncoding.EncodePathString(Context.DriveBasedHostProcessName, 9, MinoNix.Hip.Workstation.Framework.RTFEncoding.Style.Bold, MinoNix.Hip.Workstation.Framework.RTFEncoding.Color.Blue),
						Context.HostProcessId,
						RTFEncoding.EncodePathString(_currentContext.DriveBasedSubjectProcessName, 9, MinoNix.Hip.Workstation.Framework.RTFEncoding.Style.Bold, MinoNix.Hip.Workstation.Framework.RTFEncoding.Color.Blue),
						RTFEncoding.EncodePathString(Context.BuiltInRuleDescriptor.Reason, 9, MinoNix.Hip.Workstation.Framework.RTFEncoding.Style.Bold, MinoNix.Hip.Workstation.Framework.RTFEncoding.Color.Red));
				}

				// The already marked-up pieces sit inside a regular black 9-point run; Regular
				// matches none of EncodeString's style checks, so no style control word is added
				// around it.
				StringBuilder sb = new StringBuilder();
				sb.Append(RTFEncoding.RTFHeader());
				sb.Append(RTFEncoding.EncodeString(description ,9, RTFEncoding.Style.Regular, RTFEncoding.Color.Black));
				// RTF_DOCUMENT_POST closes the brace opened by RTF_HEADER, so it must come last.
				sb.Append(RTFEncoding.RTF_DOCUMENT_POST);
				return sb.ToString();
			}
		}

		public override bool HasAllowOrBlockForHost
		{
			get
			{
				return true;
			}
		}

		public override string AllowOrBlockForHost
		{
			get
			{
				// The label covers every launch by this host, not just the current subject.
				return string.Format("Allow/Block {0} to launch ANY program", Context.ShortDescOfHostProcess);
			}
		}

		public override string SearchInGoogleFor
		{
			get
			{
				// Joins the host name, fixed keywords and the subject name with plus signs, as
				// words of a web search query; host a.exe and subject b.exe give
				// a.exe+launches+starts+malicious+b.exe.
				StringBuilder sb = new StringBuilder();
				sb.Append(Context.ShortHostProcessName);
				sb.Append("+launches+starts+malicious+");
				sb.Append(_currentContext.ShortSubjectProcessName);
				return sb.ToString();
			}
		}

		/// <summary>
		/// Create the non-technical details lagalese text
		/// </summary>
		public override string NonTechnicalDetails
		{
			get
			{
				// Sections appear in the order appended; this property supplies the one RTF header
				// and closing around them.
				StringBuilder sb = new StringBuilder();
				sb.Append(RTFEncoding.RTFHeader());
				sb.Append(EventEnvelopeTextProvider.WhatIsAProgram());
				sb.Append(EventEnvelopeTextProvider.WhyAHDetectsPrograms());
				sb.Append(EventEnvelopeTextProvider.WhatIsMalware());
				sb.Append(EventEnvelopeTextProvider.WhatIsAProcess());
				sb.Append(EventEnvelopeTextProvider.WhatIfUnsure());
				sb.Append(EventEnvelopeTextProvider.WhatIfWantToChangeRule());
				sb.Append(RTFEncoding.RTF_DOCUMENT_POST);
				return sb.ToString();
			}
		}

		/// <summary>
		/// Create the technical details lagalese text based on the process information determined by the
		/// AntiHook engine
		/// </summary>
		public override string TechnicalDetails
		{
			get
			{
				// Version details for both executables are read from their drive-based paths and
				// escaped like paths, since they are placed inside RTF.
				MinoNix.Tools.FileVersionRetriever hostFvr = new MinoNix.Tools.FileVersionRetriever(Context.DriveBasedHostProcessName);
				MinoNix.Tools.FileVersionRetriever subjectFvr = new MinoNix.Tools.FileVersionRetriever(_currentContext.DriveBasedSubjectProcessName);
				// Placeholders: {0}/{3} short names in black, {1}/{4} full paths in blue, {2}/{5}
				// version info in navy, all 10-point bold.
				string format = "The program [{0}]:\r\n\r\n{1}\r\n{2}\r\n\r\nis attempting to launch [{3}]:\r\n\r\n{4}\r\n{5}\r\n";
				string details = string.Format(format, 
					RTFEncoding.EncodePathString(Context.ShortHostProcessName, 10, MinoNix.Hip.Workstation.Framework.RTFEncoding.Style.Bold, MinoNix.Hip.Workstation.Framework.RTFEncoding.Color.Black),
					RTFEncoding.EncodePathString(Context.DriveBasedHostProcessName, 10, MinoNix.Hip.Workstation.Framework.RTFEncoding.Style.Bold, MinoNix.Hip.Workstation.Framework.RTFEncoding.Color.Blue),
					RTFEncoding.EncodePathString(hostFvr.FullVersionInfo , 10, MinoNix.Hip.Workstation.Framework.RTFEncoding.Style.Bold, MinoNix.Hip.Workstation.Framework.RTFEncoding.Color.Navy),
					RTFEncoding.EncodePathString(_currentContext.ShortSubjectProcessName, 10, MinoNix.Hip.Workstation.Framework.RTFEncoding.Style.Bold, MinoNix.Hip.Workstation.Framework.RTFEncoding.Color.Black),
					RTFEncoding.EncodePathString(_currentContext.DriveBasedSubjectProcessName, 10, MinoNix.Hip.Workstation.Framework.RTFEncoding.Style.Bold, MinoNix.Hip.Workstation.Framework.RTFEncoding.Color.Blue),
					RTFEncoding.EncodePathString(subjectFvr.FullVersionInfo, 10, MinoNix.Hip.Workstation.Framework.RTFEncoding.Style.Bold, MinoNix.Hip.Workstation.Framework.RTFEncoding.Color.Navy));

				StringBuilder sb = new StringBuilder();
				sb.Append(RTFEncoding.RTFHeader());
				// Size 10 here gives \fs20, matching the default size set by RTF_DOCUMENT_PRE.
				sb.Append(RTFEncoding.EncodeString(details , 10, MinoNix.Hip.Workstation.Framework.RTFEncoding.Style.Regular, MinoNix.Hip.Workstation.Framework.RTFEncoding.Color.Black));
				sb.Append(RTFEncoding.RTF_DOCUMENT_POST);
				return sb.ToString();
			}
		}

		public override string HelpTopicFileName
		{
			get
			{
				return "Responding to Alerts.html";
			}
		}
	}
}
