/*
 * Builds the alert texts for a registry change that either installs a kernel driver or disables an
 * NT service or driver. One flag, read from the context at construction, chooses which of the two
 * wordings each property uses. The typed context supplies the driver's logical name, service key
 * path and image name, and the base Context supplies the host path, pid and short name. Each
 * property builds a new string every time it is read. The RTF properties place their body between
 * the shared header and a fixed closing sequence.
 */
using System.Text;
using System.Windows.Forms;

using MinoNix.Tools;

namespace MinoNix.Hip.Workstation.Framework
{
   //****************************************************************
   /// <summary>
   ///Inherits interface specified by <see cref="EventEnvelope"/>. Serves the basic function of being a repository of information. This class mainly stores information it gets from <see cref="DriverIsBeingInstalledRegistryContext"/>.
   /// </summary>
   /// <remarks>
   /// Class provides info to generate alert text and information about the type of alert to main application.
   /// </remarks>
   public class DriverIsBeingInstalledRegistryEventEnvelope : EventEnvelope
   //****************************************************************
   {
      /// <summary>
      /// Typed view of the base Context. It supplies the driver's logical name, service key path,
      /// image name and short image name.
      /// </summary>
      DriverIsBeingInstalledRegistryContext _currentContext;
      /// <summary>
      /// Copied once in the constructor. True selects the install wording and false the disable
      /// wording. If the context's value changes later, this envelope does not see the change.
      /// </summary>
      bool _isDriverBeingInstalledOrServiceDisabled;
      
      //-----------------------------------------------------------
      public DriverIsBeingInstalledRegistryEventEnvelope(ExecutionContext context)
      : base(context)
      //-----------------------------------------------------------
      {
         // Unlike the other envelopes, the next line dereferences the cast at once. A context of
         // another type therefore makes the constructor throw NullReferenceException, rather than
         // a later property read.
         _currentContext = Context as DriverIsBeingInstalledRegistryContext;
         _isDriverBeingInstalledOrServiceDisabled = _currentContext.IsDriverBeingInstalledOrServiceDisabled;
      }

      //-----------------------------------------------------------
      public override string EventType
      //-----------------------------------------------------------
      {
         get
         {
            // The title depends only on the cached flag. No context value appears in it.
            if (_isDriverBeingInstalledOrServiceDisabled)
            {
               return "Approval is required for a kernel driver installation";
            }
            else
            {
               return "Approval is required for disabling an NT service/driver";
            }
         }
      }

      //-----------------------------------------------------------
      public override string Description
      //-----------------------------------------------------------
      {
         get
         {
            string s = string.Empty;
            if (_isDriverBeingInstalledOrServiceDisabled)
            {
               // Both branches fill the same six placeholders in the same order: the fixed name,
               // host path, pid as plain text, driver name, service key and image name. Only the
               // wording around them differs. In this branch the Key and Image labels are padded
               // with spaces so their values line up under the Driver value.
               s = string.Format("{0} has detected device driver installation on your computer, and has temporarily stopped it.\r\n\r\nA potentially dangerous program:\r\n{1}  (pid:{2})\r\nis attempting to install a kernel mode driver or Rootkit.\r\n\r\nDriver: {3}\r\nKey:    {4}\r\nImage:  {5}\r\n\r\nYou have the choice to either allow this event to occur, or to block it.\r\n\r\nMore information:\r\nThis event may be the result of a suspicious application installing a Rootkit on your system, or could just be a legitimate part of your system. For more information consult with your administrator or Google the name of the suspicious process.",
                  "AntiHook",
                  RTFEncoding.EncodePathString(Context.DriveBasedHostProcessName, 9, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue),
                  Context.HostProcessId,
                  RTFEncoding.EncodePathString(_currentContext.DriverLogicalName, 9, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue),
                  RTFEncoding.EncodePathString(_currentContext.FullPathToDriverService, 9, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue),
                  RTFEncoding.EncodePathString(_currentContext.DriverImageName, 9, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue));
            }
            else
            {
               // The disable wording uses single spaces after its labels, so its values do not
               // line up the way the install branch's do.
               s = string.Format("{0} has detected an application attempting to disable an NT service/driver, and has temporarily stopped it.\r\n\r\nA potentially dangerous program:\r\n{1}  (pid:{2})\r\nis attempting to Disable a service or driver that might be critical for securing your machine.\r\n\r\nDriver/NT Service: {3}\r\nKey: {4}\r\nImage: {5}\r\n\r\nYou have the choice to either allow this event to occur, or to block it.\r\n\r\nMore information:\r\nThis event may be the result of a suspicious application installing a Rootkit on your system, or could just be a legitimate part of your system. For more information consult with your administrator or Google the name of the suspicious process.",
                  "AntiHook",
                  RTFEncoding.EncodePathString(Context.DriveBasedHostProcessName, 9, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue),
                  Context.HostProcessId,
                  RTFEncoding.EncodePathString(_currentContext.DriverLogicalName, 9, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue),
                  RTFEncoding.EncodePathString(_currentContext.FullPathToDriverService, 9, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue),
                  RTFEncoding.EncodePathString(_currentContext.DriverImageName, 9, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue));
            }

            // Both branches leave s set, so this part runs the same way in either case at size 9.
            StringBuilder rtf = new StringBuilder();
            rtf.Append(RTFEncoding.RTFHeader());
            rtf.Append(RTFEncoding.EncodeString(s, 9, RTFEncoding.Style.Regular, RTFEncoding.Color.Black));
            // Must stay last. It resets the colour, sets the size in half-points and closes the
            // RTF group, so anything appended afterwards would fall outside the document.
            rtf.Append("\\cf0\\fs17}");

            return rtf.ToString();
         }
      }

      //-----------------------------------------------------------
      public override bool HasAllowOrBlockForHost
      //-----------------------------------------------------------
      {
         // False means no rule covering every action of the host process is offered for driver
         // alerts.
         get { return false; }
      }

      //-----------------------------------------------------------
      public override string SearchInGoogleFor
      //-----------------------------------------------------------
      {
         get
         {
            StringBuilder sb = new StringBuilder();
            sb.Append("malicious+process+");
            sb.Append(Context.ShortHostProcessName);
            // The install case ends with fixed words and adds no driver name. The disable case
            // appends the short image name. For example, host a.exe disabling b.sys gives
            // malicious+process+a.exe+disables+nt+service+b.sys.
            if (_isDriverBeingInstalledOrServiceDisabled)
            {
               sb.Append("+installs+kernel+driver+rootkit");
            }
            else
            {
               sb.Append("+disables+nt+service+");
               sb.Append(_currentContext.ShortDriverImageName);
            }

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

            // The block on programs comes first, then one of two explanations chosen by the flag.
            // The shared malware, uncertainty and rule-change blocks follow in fixed order.
            rtf.Append(EventEnvelopeTextProvider.WhatIsAProgram());
            if (_isDriverBeingInstalledOrServiceDisabled)
            {
               rtf.Append(EventEnvelopeTextProvider.WhyAHDetectsDrivers());
            }
            else
            {
               rtf.Append(EventEnvelopeTextProvider.WhyAHDetectsDisablingDrivers());
            }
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
            // Version data is read from the host executable every time this property is read,
            // whichever branch follows.
            FileVersionRetriever hostFvr = new FileVersionRetriever(Context.DriveBasedHostProcessName);
            string s;

            // Keeps Description's field order but uses size 10. It adds the short host name in
            // black and the host version in navy, and shows the key and image in navy instead of
            // blue.
            if (_isDriverBeingInstalledOrServiceDisabled)
            {
               s = string.Format("The program [{0}]:\r\n\r\n{1}\r\n{2}\r\n\r\nis attempting to install a driver which may be a Rootkit.\r\n\r\nDriver: {3}\r\nKey:    {4}\r\nImage:  {5}\r\n",
                  RTFEncoding.EncodePathString(Context.ShortHostProcessName, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Black),
                  RTFEncoding.EncodePathString(Context.DriveBasedHostProcessName, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue),
                  RTFEncoding.EncodePathString(hostFvr.FullVersionInfo, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Navy),
                  RTFEncoding.EncodePathString(_currentContext.DriverLogicalName, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue),
                  RTFEncoding.EncodePathString(_currentContext.FullPathToDriverService, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Navy),
                  RTFEncoding.EncodePathString(_currentContext.DriverImageName, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Navy));
            }
            else
            {
               // Same six arguments as the install branch. Only the sentence and the first label
               // change, so changing an argument in one branch usually means changing it in the
               // other.
               s = string.Format("The program [{0}]:\r\n\r\n{1}\r\n{2}\r\n\r\nis attempting to disable an NT service/driver which may be critical to your machine.\r\n\r\nDriver/NT Service being disabled: {3}\r\nKey: {4}\r\nImage: {5}\r\n",
                  RTFEncoding.EncodePathString(Context.ShortHostProcessName, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Black),
                  RTFEncoding.EncodePathString(Context.DriveBasedHostProcessName, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue),
                  RTFEncoding.EncodePathString(hostFvr.FullVersionInfo, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Navy),
                  RTFEncoding.EncodePathString(_currentContext.DriverLogicalName, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue),
                  RTFEncoding.EncodePathString(_currentContext.FullPathToDriverService, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Navy),
                  RTFEncoding.EncodePathString(_currentContext.DriverImageName, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Navy));
            }

            // The body is encoded as regular black at size 10, matching the size of the fragments
            // inserted above.
            StringBuilder rtf = new StringBuilder();
            rtf.Append(RTFEncoding.RTFHeader());
            rtf.Append(RTFEncoding.EncodeString(s, 10, RTFEncoding.Style.Regular, RTFEncoding.Color.Black));
            // Closing sequence, shared with every RTF property in these envelopes. It has to
            // follow the body.
            rtf.Append("\\cf0\\fs17}");

            return rtf.ToString();
         }
      }
      //-----------------------------------------------------------
      public override string HelpTopicFileName
      //-----------------------------------------------------------
      {
         // The help page is the same for both wordings.
         get { return "Responding to Alerts.html"; }
      }
   }
}
