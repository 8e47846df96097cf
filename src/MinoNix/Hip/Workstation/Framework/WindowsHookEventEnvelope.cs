/*
 * Builds the alert texts shown when a process installs a system-wide Windows hook, which makes a
 * module load into running programs. A typed view of the context gives the hook kind as text, the
 * module path and its short name. The base Context gives the host path, pid and names. Each
 * property builds a new string every time it is read, and TechnicalDetails reads version data for
 * the host only.
 */
using System.Text;

using MinoNix.Tools;
using System.Windows.Forms;
using System.Drawing;

namespace MinoNix.Hip.Workstation.Framework
{
   //*******************************************************
   /// <summary>
   ///Inherits interface specified by <see cref="EventEnvelope"/>. Serves the basic function of being a repository of information. This class mainly stores information it gets from <see cref="WindowsHookContext"/>.
   /// </summary>
   /// <remarks>
   /// Class provides info to generate alert text and information about the type of alert to main application.
   /// </remarks>
   public class WindowsHookEventEnvelope : EventEnvelope
   //*******************************************************
   {
      /// <summary>
      /// Typed view of the base Context. It holds the hook kind text, module path and module short
      /// name.
      /// </summary>
      WindowsHookContext _currentContext;

      //-----------------------------------------------------------
      public WindowsHookEventEnvelope(ExecutionContext context)
      : base(context)
      //-----------------------------------------------------------
      {
         // The as-cast gives null for a context of another type. Description, SearchInGoogleFor
         // and TechnicalDetails then throw NullReferenceException when read.
         _currentContext = Context as WindowsHookContext;
      }

      //-----------------------------------------------------------
      public override string EventType
      //-----------------------------------------------------------
      {
        // Unlike the other envelopes, this title does not start with "Approval is required".
        get { return "A system-wide Windows hook is being installed"; }
      }

      //-----------------------------------------------------------
      public override string Description
      //-----------------------------------------------------------
      {
         get
         {
            string s = string.Empty;
            // {0} appears three times and gets the same fixed name at each. The hook kind {3} goes
            // in without path styling, so it shows as regular body text. The module path {4} is
            // bold blue at size 9.
            s = string.Format("{0} has detected a system wide hook being installed on your computer, and has temporarily stopped it.\r\n\r\nA potentially dangerous program:\r\n{1}  (pid:{2})\r\nis attempting to install a system wide Windows {3} hook.\r\nThis will force Windows to load module {4}  in all running programs.\r\n\r\nYou have the choice to either allow this event to occur, or to block it.\r\n\r\nMore information:\r\n\r\nThis is a common method for malicious software to attach itself to your computer and to the applications that you run on it. A system-wide hook is a program that will be able to intercept certain calls the Windows operating system and your applications make.\r\n\r\nWhat should you do?\r\n\r\nIf you recognise and trust the program that is attempting to install this hook then you can allow this event to occur.\r\n\r\nOtherwise if you are unsure then {0} recommends you block this event.",
               "AntiHook",
               RTFEncoding.EncodePathString(Context.DriveBasedHostProcessName, 9, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue),
               Context.HostProcessId,
               _currentContext.HookIdAsString,
               RTFEncoding.EncodePathString(_currentContext.ModuleName, 9, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue));
        
            StringBuilder rtf = new StringBuilder();
            rtf.Append(RTFEncoding.RTFHeader());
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
         // False means no rule covering every action of the host process is offered.
         get { return false; }
      }

      //-----------------------------------------------------------
      public override string SearchInGoogleFor
      //-----------------------------------------------------------
      {
         get
         {
            // With host a.exe and module b.dll, the query is
            // malicious+process+a.exe+installs+system+wide+windows+hook+b.dll.
            StringBuilder sb = new StringBuilder();
            sb.Append("malicious+process+");
            sb.Append(Context.ShortHostProcessName);
            sb.Append("+installs+system+wide+windows+hook+");
            sb.Append(_currentContext.ShortModuleName);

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

            // Only the uncertainty and rule-change blocks are used, because Description already
            // includes its own explanation.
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
            // Reads the host version every time this property is read. No version is read for the
            // hooked module.
            FileVersionRetriever hostFvr  = new FileVersionRetriever(Context.DriveBasedHostProcessName);

            // At size 10 the module path is shown in black, not blue as in Description. The hook
            // kind is again inserted unstyled.
            string s = string.Format("The program [{0}]:\r\n\r\n{1}\r\n{2}\r\n\r\nis attempting to install a system wide Windows {3} hook.\r\n\r\nThis will force Windows to load module {4}  in all running programs.\r\n",
               RTFEncoding.EncodePathString(Context.ShortHostProcessName, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Black),
               RTFEncoding.EncodePathString(Context.DriveBasedHostProcessName, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue),
               RTFEncoding.EncodePathString(hostFvr.FullVersionInfo, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Navy),
               _currentContext.HookIdAsString,
               RTFEncoding.EncodePathString(_currentContext.ModuleName, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Black));

            StringBuilder rtf = new StringBuilder();
            rtf.Append(RTFEncoding.RTFHeader());
            rtf.Append(RTFEncoding.EncodeString(s, 10, RTFEncoding.Style.Regular, RTFEncoding.Color.Black));
            // The closing sequence must follow the body.
            rtf.Append("\\cf0\\fs17}");

            return rtf.ToString();
         }
      }

      //-----------------------------------------------------------
      public override string HelpTopicFileName
      //-----------------------------------------------------------
      {
         // Same help page as the other alert envelopes.
         get { return "Responding to Alerts.html"; }
      }

   }
}
