/*
 * Builds the alert texts shown when one process tries to alter or run code in another process. The
 * base Context describes the acting host process, and a typed view of the same object describes
 * the target, called the subject, with its path, pid and short name. Unlike the other alerts, this
 * one offers a rule covering every action of the host, with its label given by
 * AllowOrBlockForHost. Each property builds a new string every time it is read, and
 * TechnicalDetails reads version data for both processes.
 */
using System.Windows.Forms;

using MinoNix.Tools;
using System.Text;

namespace MinoNix.Hip.Workstation.Framework
{
   //************************************************************************
   /// <summary>
   ///Inherits interface specified by <see cref="EventEnvelope"/>. Serves the basic function of being a repository of information. This class mainly stores information it gets from <see cref="ProcessPairContext"/>.
   /// </summary>
   /// <remarks>
   /// Class provides info to generate alert text and information about the type of alert to main application.
   /// </remarks>
   public class ProcessPairEventEnvelope : EventEnvelope
   //************************************************************************
   {
      /// <summary>
      /// Typed view of the base Context. It holds the target process's path, pid and short name.
      /// </summary>
      private ProcessPairContext _currentContext;

      //-----------------------------------------------------------
      public ProcessPairEventEnvelope(ExecutionContext context)
         : base(context)
      //-----------------------------------------------------------
      {
         // The as-cast gives null for a context of another type. Description, SearchInGoogleFor
         // and TechnicalDetails then throw NullReferenceException when read.
         _currentContext = Context as ProcessPairContext;
      }

      //-----------------------------------------------------------
      public override string EventType
      //-----------------------------------------------------------
      {
         get { return "Approval is required for a program being modified"; }
      }

      //-----------------------------------------------------------
      public override string Description
      //-----------------------------------------------------------
      {
         get
         {
            string s = string.Empty;
            // Two processes, two pids. {1} and {2} are the host path and pid, and {3} and {4} are
            // the target path and pid. The pids go in as plain text, for example "C:\a.exe
            // (pid:412)" followed by "C:\b.exe  (pid:900)".
            s = string.Format("{0} has detected the modifying of an application on your computer, and has temporarily stopped it.\r\n\r\nA potentially dangerous program:\r\n{1}  (pid:{2})\r\nis attempting to alter or execute code in the following application:\r\n{3}  (pid:{4})\r\n\r\nYou have the choice to either allow this event to occur, or to block it.\r\n\r\nMore information:\r\nThis event may be the result of a suspicious application modifying your system, or could just be a legitimate part of your system. For more information consult with your administrator or Google the name of the suspicious process.",
               "AntiHook", 
               RTFEncoding.EncodePathString(Context.DriveBasedHostProcessName, 9, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue),
               Context.HostProcessId,
               RTFEncoding.EncodePathString(_currentContext.DriveBasedSubjectProcessName, 9, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue),
               _currentContext.ProcessBeingAlteredId);

            StringBuilder rtf = new StringBuilder();
            rtf.Append(RTFEncoding.RTFHeader());
            // Regular black size-9 body around the bold blue path fragments.
            rtf.Append(RTFEncoding.EncodeString(s, 9, RTFEncoding.Style.Regular, RTFEncoding.Color.Black));
            // Closing sequence. It resets the colour, sets the size in half-points and closes the
            // RTF group.
            rtf.Append("\\cf0\\fs17}");

            return rtf.ToString();
         }
      }

      //-----------------------------------------------------------
      public override bool HasAllowOrBlockForHost
      //-----------------------------------------------------------
      {
         // True, so this alert offers a rule covering every action of the host, labelled by the
         // next property.
         get { return true; }
      }

      //-----------------------------------------------------------
      public override string AllowOrBlockForHost
      //-----------------------------------------------------------
      {
         get
         {
           // Uses the short description of the host rather than its short name. A description of
           // a.exe would read "Allow/Block a.exe to modify ANY program".
           return string.Format("Allow/Block {0} to modify ANY program", Context.ShortDescOfHostProcess);
         }
      }

      //-----------------------------------------------------------
      public override string SearchInGoogleFor
      //-----------------------------------------------------------
      {
         get
         {
            StringBuilder sb = new StringBuilder();
            sb.Append("malicious+process+");
            // Starts from the same short description used in the rule label, not
            // ShortHostProcessName, then adds the target's short name. The result looks like
            // malicious+process+a.exe+modifies+...+remote+thread+b.exe.
            sb.Append(Context.ShortDescOfHostProcess);
            sb.Append("+modifies+alters+injects+code+creates+remote+thread+");
            sb.Append(_currentContext.ShortSubjectProcessName);

            return sb.ToString();
         }
      }

      //-----------------------------------------------------------
      public override string NonTechnicalDetails
      //-----------------------------------------------------------
      {
         get
         {
            StringBuilder rtf = new StringBuilder();
            rtf.Append(RTFEncoding.RTFHeader());

            // This alert adds the modification and process blocks, placed between the program
            // block and the shared malware, uncertainty and rule-change blocks.
            rtf.Append(EventEnvelopeTextProvider.WhatIsAProgram());
            rtf.Append(EventEnvelopeTextProvider.WhyAHDetectsModification());
            rtf.Append(EventEnvelopeTextProvider.WhatIsAProcess());
            rtf.Append(EventEnvelopeTextProvider.WhatIsMalware());
            rtf.Append(EventEnvelopeTextProvider.WhatIfUnsure());
            rtf.Append(EventEnvelopeTextProvider.WhatIfWantToChangeRule());
            rtf.Append("\\cf0\\fs17}");

            return rtf.ToString();
         }
      }

      //-----------------------------------------------------------
      public override string TechnicalDetails
      //-----------------------------------------------------------
      {
         get
         {
            // Two version lookups, one for the host and one for the target. Both run every time
            // this property is read.
            FileVersionRetriever hostFvr  = new FileVersionRetriever(Context.DriveBasedHostProcessName);
            FileVersionRetriever destFvr = new FileVersionRetriever(_currentContext.DriveBasedSubjectProcessName);

            string s = string.Empty;
            // Each process is shown as short name in black, path in blue and version in navy, at
            // size 10. Only one line break follows each short-name header here.
            s = string.Format("The program [{0}]:\r\n{1}\r\n{2}\r\n\r\nis attempting to alter or execute code in following application [{3}]:\r\n{4}\r\n{5}\r\n",
            RTFEncoding.EncodePathString(Context.ShortHostProcessName, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Black),
            RTFEncoding.EncodePathString(Context.DriveBasedHostProcessName, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue),
            RTFEncoding.EncodePathString(hostFvr.FullVersionInfo, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Navy),
            RTFEncoding.EncodePathString(_currentContext.ShortSubjectProcessName, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Black),
            RTFEncoding.EncodePathString(_currentContext.DriveBasedSubjectProcessName, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue),
            RTFEncoding.EncodePathString(destFvr.FullVersionInfo, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Navy));
            
            StringBuilder rtf = new StringBuilder();
            rtf.Append(RTFEncoding.RTFHeader());
            rtf.Append(RTFEncoding.EncodeString(s, 10, RTFEncoding.Style.Regular, RTFEncoding.Color.Black));
            // The closing sequence must stay last.
            rtf.Append("\\cf0\\fs17}");

            return rtf.ToString();

               
         }
      }
      //-----------------------------------------------------------
      public override string HelpTopicFileName
      //-----------------------------------------------------------
      {
         // Same help page as the other envelopes.
         get { return "Responding to Alerts.html"; }
      }
   }
}
