/*
 * Builds the alert texts shown when a process tries to register a DLL through the registry so that
 * it loads at startup. The constructor passes the ExecutionContext to the base class, which
 * exposes it as Context, and keeps a typed view of the same object for the DLL path, key path and
 * value name. Every property builds a new string each time it is read. They produce a title, an
 * RTF description, RTF technical and non-technical views, and a plus-joined search query.
 */
using System.Windows.Forms;
using System.Text;

namespace MinoNix.Hip.Workstation.Framework
{
   //****************************************************************
   /// <summary>
   ///Inherits interface specified by <see cref="EventEnvelope"/>. Serves the basic function of being a repository of information. This class mainly stores information it gets from <see cref="AppInitDLLIsBeingInstalledRegistryContext"/>.
   /// </summary>
   /// <remarks>
   /// Class provides info to generate alert text and information about the type of alert to main application.
   /// </remarks>
   public class AppInitDLLIsBeingInstalledRegistryEventEnvelope : EventEnvelope
   //****************************************************************
   {
      /// <summary>
      /// Typed view of the base Context. It carries the DLL path, key path, value name and DLL
      /// short name, which the host-process members of Context do not hold.
      /// </summary>
      AppInitDLLIsBeingInstalledRegistryContext _currentContext;
      
      //-----------------------------------------------------------
      public AppInitDLLIsBeingInstalledRegistryEventEnvelope(ExecutionContext context)
      : base(context)
      //-----------------------------------------------------------
      {
         // The as-cast gives null when the context is of another type. Construction still
         // succeeds, but Description, SearchInGoogleFor and TechnicalDetails then throw
         // NullReferenceException when first read.
         _currentContext = Context as AppInitDLLIsBeingInstalledRegistryContext;
      }

      //-----------------------------------------------------------
      public override string EventType
      //-----------------------------------------------------------
      {
         get { return "Approval is required for a startup DLL being installed"; }
      }

      //-----------------------------------------------------------
      public override string Description
      //-----------------------------------------------------------
      {
         get
         {
            string s = string.Empty;

            // Placeholder {0} appears twice, at the start and in the closing paragraph, so both
            // places get the same first argument. {1} and {3} to {5} get bold blue size-9
            // fragments, while {2}, the pid, goes in as plain text. For example, host C:\a.exe
            // with pid 412 shows as "C:\a.exe  (pid:412)".
            s = string.Format("{0} has detected registry modifications on your computer, and has temporarily stopped them.\r\n\r\nA potentially dangerous program:\r\n{1}  (pid:{2})\r\nis attempting to modify registry settings and install a load at startup DLL on your machine.\r\nThe DLL being installed to load at startup is:\r\n{3}\r\n\r\nThe Registry Key being modified:\r\n{4}\r\nRegistry value name:\r\n{5}\r\n\r\nYou have the choice to either allow this event to occur, or to block it.\r\n\r\nMore information:\r\n\r\nThe registry is a central list of configuration settings for your Windows operating system and the  applications that are installed on your computer.\r\n\r\nSome applications are set to start each time your computer starts up or a user logs on, this is sometimes referred to as 'Load at startup'. {0} has detected a program that is attempting to modify a setting in registry that will cause an application to be started automatically.",
               "AntiHook",
               RTFEncoding.EncodePathString(Context.DriveBasedHostProcessName, 9, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue),
               Context.HostProcessId,
               RTFEncoding.EncodePathString(_currentContext.DllBeingInstalledToLoadAtStartup, 9, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue),
               RTFEncoding.EncodePathString(_currentContext.KeyPath, 9, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue),
               RTFEncoding.EncodePathString(_currentContext.ValueName, 9, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue));

            StringBuilder rtf = new StringBuilder();
            // The header must come first. The formatted text is then added as regular black size-9
            // body text around the styled fragments.
            rtf.Append(RTFEncoding.RTFHeader());
            rtf.Append(RTFEncoding.EncodeString(s, 9, RTFEncoding.Style.Regular, RTFEncoding.Color.Black));
            // Closes the document. In RTF, \cf0 picks the default colour, \fs17 sets the size in
            // half-points, and the brace ends the group the document opened, so nothing may be
            // appended after it.
            rtf.Append("\\cf0\\fs17}");
            
         return rtf.ToString();
      }
   }

      //-----------------------------------------------------------
      public override bool HasAllowOrBlockForHost
      //-----------------------------------------------------------
      {
         // False means this alert offers no rule that covers every action of the host process.
         get { return false; }
      }

      //-----------------------------------------------------------
      public override string SearchInGoogleFor
      //-----------------------------------------------------------
      {
         get
         {
            // Spaces are written as '+', as in a URL query. Host a.exe and DLL b.dll give
            // malicious+process+a.exe+AppInitDLL+b.dll.
            StringBuilder sb = new StringBuilder();
            sb.Append("malicious+process+");
            sb.Append(Context.ShortHostProcessName);
            sb.Append("+AppInitDLL+");
            sb.Append(_currentContext.ShortNameOfDllBeingInstalledToLoadAtStartup);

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

            // Shared explanatory blocks are added in reading order between the header and the
            // closing sequence.
            rtf.Append(EventEnvelopeTextProvider.WhatIsADLL());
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
            // Reads version data from the host executable at its drive-based path every time this
            // property is read. The result fills the navy line under the path.
            MinoNix.Tools.FileVersionRetriever hostFvr = new MinoNix.Tools.FileVersionRetriever(Context.DriveBasedHostProcessName);
            string s = string.Empty;
            // Uses size 10 instead of 9 and shows the short host name in black before the full
            // path. Unlike Description, it leaves out the key path and value name.
            s = string.Format("The program [{0}]:\r\n\r\n{1}\r\n{2}\r\n\r\nis attempting to modify registry settings and install a load at startup DLL on your machine.\r\n\r\nThe DLL being installed to load at startup is:\r\n\r\n{3}",
            RTFEncoding.EncodePathString(Context.ShortHostProcessName, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Black),
            RTFEncoding.EncodePathString(Context.DriveBasedHostProcessName, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue),
            RTFEncoding.EncodePathString(hostFvr.FullVersionInfo, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Navy),
            RTFEncoding.EncodePathString(_currentContext.DllBeingInstalledToLoadAtStartup, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue));

            StringBuilder rtf = new StringBuilder();
            rtf.Append(RTFEncoding.RTFHeader());
            rtf.Append(RTFEncoding.EncodeString(s, 10, RTFEncoding.Style.Regular, RTFEncoding.Color.Black));
            rtf.Append("\\cf0\\fs17}");

            return rtf.ToString();

         }
      }
      //-----------------------------------------------------------
      public override string HelpTopicFileName
      //-----------------------------------------------------------
      {
         // Every envelope here returns this same help page.
         get { return "Responding to Alerts.html"; }
      }

   }
}
