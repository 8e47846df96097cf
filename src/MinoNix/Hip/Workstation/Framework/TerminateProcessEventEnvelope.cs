/*
 * Builds the alert text shown when one program tries to end another, reading host details from the
 * base ExecutionContext and the target's details from a TerminateProcessContext. Each RTF property
 * frames its body with RTFHeader() and RTF_DOCUMENT_POST. Paths and version strings are escaped
 * with EncodePathString, and the whole body is then run through EncodeString. Unlike the launch
 * alert, there is no built-in-rule branch, and the target's pid is shown too.
 */
namespace MinoNix.Hip.Workstation.Framework
{
	using System.Text;
	using MinoNix.Hip.Workstation;

	/// <summary>
	/// Summary description for TerminateProcessEventEnvelope.
	/// </summary>
	public class TerminateProcessEventEnvelope : EventEnvelope
	{
		/// <summary>
		/// Typed copy of the context for the target-process members.
		/// </summary>
		private TerminateProcessContext _currentContext;
		public TerminateProcessEventEnvelope(MinoNix.Hip.Workstation.Framework.ExecutionContext context) : base(context)
		{
			// Null if the context is not a TerminateProcessContext; the members read below then
			// cannot be used.
			_currentContext = (base.Context as TerminateProcessContext);
		}

		public override string EventType 
		{
			get 
			{
				return "Approval is required for a program being terminated";
			}
		}

		public override string Description
		{
			get
			{
				string description = string.Empty;
				// This text always offers allow or block, whatever the context's
				// BuiltInRuleDescriptor says.
				string format = "{0} has detected the terminating of an application on your computer, and has temporarily stopped it.\r\n\r\n" +
					"A potentially dangerous program:\r\n"+
					"{1}  (pid:{2})\r\n" +
					"is attempting to terminate the following application:\r\n" +
					"{3}  (pid:{4})\r\n\r\n"+
					"You have the choice to either allow this event to occur, or to block it.\r\n\r\n"+
					"More information:\r\nThis event may be the result of a critical application being terminated, or could just be a legitimate part of your system. For more information consult with your administrator or Google the name of the suspicious process.";
				// Placeholders: {0} a fixed name, {1}/{2} host path and pid, {3}/{4} path and pid
				// of the process being ended.
				description = string.Format(format, 
					"AntiHook",
					RTFEncoding.EncodePathString(Context.DriveBasedHostProcessName, 9, MinoNix.Hip.Workstation.Framework.RTFEncoding.Style.Bold, MinoNix.Hip.Workstation.Framework.RTFEncoding.Color.Blue),
					Context.HostProcessId,
					RTFEncoding.EncodePathString(_currentContext.DriveBasedSubjectProcessName, 9, MinoNix.Hip.Workstation.Framework.RTFEncoding.Style.Bold, MinoNix.Hip.Workstation.Framework.RTFEncoding.Color.Blue),
					_currentContext.ProcessBeingTerminatedId);

				StringBuilder sb = new StringBuilder();
				sb.Append(RTFEncoding.RTFHeader());
				// Regular sets no style bit, so the marked-up pieces keep their own bold and blue
				// inside this 9-point black run.
				sb.Append(RTFEncoding.EncodeString(description ,9, RTFEncoding.Style.Regular, RTFEncoding.Color.Black));
				sb.Append(RTFEncoding.RTF_DOCUMENT_POST);
				return sb.ToString();
			}
		}

		public override bool HasAllowOrBlockForHost
		{
			get
			{
				// Always true, so the host-wide choice labelled by AllowOrBlockForHost is offered.
				return true;
			}
		}

		public override string AllowOrBlockForHost
		{
			get
			{
				return string.Format("Allow/Block {0} to terminate ANY application", Context.ShortDescOfHostProcess);
			}
		}

		public override string SearchInGoogleFor
		{
			get
			{
				// Starts with fixed words, then the host and target names, joined by plus signs;
				// host a.exe and target b.exe give malicious+process+a.exe+terminates+kills+b.exe.
				StringBuilder sb = new StringBuilder();
				sb.Append("malicious+process+");
				sb.Append(Context.ShortHostProcessName);
				sb.Append("+terminates+kills+");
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
				// Sections appear in the order appended, with termination sections in place of the
				// launch alert's; the single RTF header and closing come from here.
				StringBuilder sb = new StringBuilder();
				sb.Append(RTFEncoding.RTFHeader());
				sb.Append(EventEnvelopeTextProvider.WhatIsAProgram());
				sb.Append(EventEnvelopeTextProvider.WhyAHDetectsTermination());
				sb.Append(EventEnvelopeTextProvider.WhatIsAProcess());
				sb.Append(EventEnvelopeTextProvider.WhatDoesTerminateMean());
				sb.Append(EventEnvelopeTextProvider.WhatIsMalware());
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
				// get the driveBasedHostProcessName and the versioning information of that executable
				MinoNix.Tools.FileVersionRetriever hostFvr = new MinoNix.Tools.FileVersionRetriever(Context.DriveBasedHostProcessName );
				MinoNix.Tools.FileVersionRetriever subjectFvr = new MinoNix.Tools.FileVersionRetriever(_currentContext.DriveBasedSubjectProcessName);
				// {0}/{3} short names in black, {1}/{4} paths in blue, {2}/{5} version info in
				// navy; single line breaks follow each heading here, where the launch alert uses
				// blank lines.
				string format = "The program [{0}]:\r\n{1}\r\n{2}\r\n\r\nis attempting to terminate following application [{3}]:\r\n{4}\r\n{5}\r\n";
				string details = string.Format(format, 
					RTFEncoding.EncodePathString(Context.ShortHostProcessName, 10, MinoNix.Hip.Workstation.Framework.RTFEncoding.Style.Bold, MinoNix.Hip.Workstation.Framework.RTFEncoding.Color.Black),
					RTFEncoding.EncodePathString(Context.DriveBasedHostProcessName, 10, MinoNix.Hip.Workstation.Framework.RTFEncoding.Style.Bold, MinoNix.Hip.Workstation.Framework.RTFEncoding.Color.Blue),
					RTFEncoding.EncodePathString(hostFvr.FullVersionInfo, 10, MinoNix.Hip.Workstation.Framework.RTFEncoding.Style.Bold, MinoNix.Hip.Workstation.Framework.RTFEncoding.Color.Navy),
					RTFEncoding.EncodePathString(_currentContext.ShortSubjectProcessName, 10, MinoNix.Hip.Workstation.Framework.RTFEncoding.Style.Bold, MinoNix.Hip.Workstation.Framework.RTFEncoding.Color.Black),
					RTFEncoding.EncodePathString(_currentContext.DriveBasedSubjectProcessName, 10, MinoNix.Hip.Workstation.Framework.RTFEncoding.Style.Bold, MinoNix.Hip.Workstation.Framework.RTFEncoding.Color.Blue),
					RTFEncoding.EncodePathString(subjectFvr.FullVersionInfo , 10, MinoNix.Hip.Workstation.Framework.RTFEncoding.Style.Bold, MinoNix.Hip.Workstation.Framework.RTFEncoding.Color.Navy));

				StringBuilder sb = new StringBuilder();
				sb.Append(RTFEncoding.RTFHeader());
				// Each \n in details becomes \par through EncodeString; size 10 gives \fs20.
				sb.Append(RTFEncoding.EncodeString(details , 10, MinoNix.Hip.Workstation.Framework.RTFEncoding.Style.Regular, MinoNix.Hip.Workstation.Framework.RTFEncoding.Color.Black));
				sb.Append(RTFEncoding.RTF_DOCUMENT_POST);
				return sb.ToString();
			}
		}

		public override string HelpTopicFileName
		{
			get
			{
				// Same help topic as the launch alert.
				return "Responding to Alerts.html";
			}
		}

	}
}
