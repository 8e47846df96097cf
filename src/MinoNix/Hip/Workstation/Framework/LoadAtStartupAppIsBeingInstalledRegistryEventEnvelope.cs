/*
 * Builds the alert texts shown when a process writes a registry setting that makes a program start
 * automatically. A typed view of the context supplies the startup program path, its short name and
 * the key path. The base Context supplies host path, pid and names. Each property builds a new
 * string every time it is read. TechnicalDetails also reads version data from both the host
 * executable and the startup program.
 */
using System.Windows.Forms;

using MinoNix.Tools;
using System.Text;

namespace MinoNix.Hip.Workstation.Framework
{
   //****************************************************************
   /// <summary>
   ///Inherits interface specified by <see cref="EventEnvelope"/>. Serves the basic function of being a repository of information. This class mainly stores information it gets from <see cref="LoadAtStartupAppIsBeingInstalledRegistryContext"/>.
   /// </summary>
   /// <remarks>
   /// Class provides info to generate alert text and information about the type of alert to main application.
   /// </remarks>
   public class LoadAtStartupAppIsBeingInstalledRegistryEventEnvelope : EventEnvelope
   //****************************************************************
   {
      /// <summary>
      /// Typed view of the base Context. It holds the startup program path, its short name and the
      /// registry key path.
      /// </summary>
      LoadAtStartupAppIsBeingInstalledRegistryContext _currentContext;
      
      //-----------------------------------------------------------
      public LoadAtStartupAppIsBeingInstalledRegistryEventEnvelope(ExecutionContext context)
      : base(context)
      //-----------------------------------------------------------
      {
         // The as-cast gives null for a context of another type. Description, SearchInGoogleFor
         // and TechnicalDetails then throw NullReferenceException when first read.
         _currentContext = Context as LoadAtStartupAppIsBeingInstalledRegistryContext;
      }

      //-----------------------------------------------------------
      public override string EventType
      //-----------------------------------------------------------
      {
        get { return "Approval is required for a startup app being installed"; }
      }

      //-----------------------------------------------------------
      public override string Description
      //-----------------------------------------------------------
      {
         get
         {
            string s = string.Empty;

            // {0} appears twice, at the start and in the last paragraph. Unlike the startup-DLL
            // alert, only the key path is shown, with no value name, so there are five arguments.
            // The program path {3} and key {4} are bold blue at size 9, and the pid {2} is plain
            // text.
            s = string.Format("{0} has detected registry modifications on your computer, and has temporarily stopped it.\r\n\r\nA potentially dangerous program:\r\n{1}  (pid:{2})\r\nis attempting to modify registry settings and install a load at startup program on your machine.\r\nThe program being installed as a load at startup application is:\r\n{3}\r\n\r\nRegistry key being modified:\r\n{4}\r\n\r\nYou have the choice to either allow this event to occur, or to block it.\r\n\r\nMore information:\r\n\r\nThe registry is a central list of configuration settings for your Windows operating system and the  applications that are installed on your computer.\r\n\r\nSome applications are set to start each time your computer starts up or a user logs on, this is sometimes referred to as 'Load at startup'. {0} has detected a program that is attempting to modify a setting in registry that will cause an application to be started automatically.",
               "AntiHook",
               RTFEncoding.EncodePathString(Context.DriveBasedHostProcessName, 9, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue),
               Context.HostProcessId,
               RTFEncoding.EncodePathString(_currentContext.ProgramBeingInstalledToRunAtStartup, 9, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue),
               RTFEncoding.EncodePathString(_currentContext.KeyPath, 9, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue));

            StringBuilder rtf = new StringBuilder();
            rtf.Append(RTFEncoding.RTFHeader());
            // The body is regular black at size 9, with the styled fragments inside it.
            rtf.Append(RTFEncoding.EncodeString(s, 9, RTFEncoding.Style.Regular, RTFEncoding.Color.Black));
            // Resets the colour, sets the size in half-points and closes the RTF group. It has to
            // be appended last.
            rtf.Append("\\cf0\\fs17}");

            return rtf.ToString();
         }
      }

      //-----------------------------------------------------------
      public override bool HasAllowOrBlockForHost
      //-----------------------------------------------------------
      {
         // False means no rule covering every action of the host process is offered.
         get { return false; }
      }

      //-----------------------------------------------------------
      public override string SearchInGoogleFor
      //-----------------------------------------------------------
      {
         get
         {
            // With host a.exe and startup program b.exe, the query is
            // malicious+process+a.exe+installs+load+at+startup+b.exe. The names are appended as
            // they are.
            StringBuilder sb = new StringBuilder();
            sb.Append("malicious+process+");
            sb.Append(Context.ShortHostProcessName);
            sb.Append("+installs+load+at+startup+");
            sb.Append(_currentContext.ShortProgramBeingInstalledToRunAtStartup);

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

            // Four shared explanatory blocks, added in reading order.
            rtf.Append(EventEnvelopeTextProvider.WhatIsAProgram());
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
            // Two version lookups run every time this property is read. The second uses the
            // startup program path exactly as the context holds it.
            FileVersionRetriever hostFvr = new FileVersionRetriever(Context.DriveBasedHostProcessName);
            FileVersionRetriever programFvr = new FileVersionRetriever(_currentContext.ProgramBeingInstalledToRunAtStartup);

            string s = string.Empty;
            // {3} and {4} are the startup program path in blue and its version in navy. {5} is the
            // key path in navy, and the host appears as short name, path and version at size 10.
            s = string.Format("The program [{0}]:\r\n\r\n{1}\r\n{2}\r\n\r\nis attempting to modify registry settings and install a load at startup program on your machine. The program being installed as a load at startup application is:\r\n\r\n{3}\r\n{4}\r\n\r\nThe Registry Key being modified is:\r\n{5}",
            RTFEncoding.EncodePathString(Context.ShortHostProcessName, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Black),
            RTFEncoding.EncodePathString(Context.DriveBasedHostProcessName, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue),
            RTFEncoding.EncodePathString(hostFvr.FullVersionInfo, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Navy),
            RTFEncoding.EncodePathString(_currentContext.ProgramBeingInstalledToRunAtStartup, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue),
            RTFEncoding.EncodePathString(programFvr.FullVersionInfo, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Navy),
            RTFEncoding.EncodePathString(_currentContext.KeyPath, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Navy));

            StringBuilder rtf = new StringBuilder();
            rtf.Append(RTFEncoding.RTFHeader());
            rtf.Append(RTFEncoding.EncodeString(s, 10, RTFEncoding.Style.Regular, RTFEncoding.Color.Black));
            // Closing sequence. It must follow the body.
            rtf.Append("\\cf0\\fs17}");

            return rtf.ToString();
         }
      }
      //-----------------------------------------------------------
      public override string HelpTopicFileName
      //-----------------------------------------------------------
      {
         // This help page is shared with the other alert envelopes.
         get { return "Responding to Alerts.html"; }
      }

   }
}
