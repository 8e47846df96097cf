/*
 * Builds a TerminateProcessContext from an XML message string, reading each field by element name.
 */
using System;

namespace MinoNix.Hip.Workstation.Framework
{
    public class TerminateProcessContextFactory : ExecutionContextFactory
    {
        #region ExecutionContextFactory Members

        public override ExecutionContext CreateInstance(string context)
        {
            // Positional arguments follow the constructor's order. The Suspicious* elements fill
            // the host fields, and the ProcessBeingTerminated* elements fill the subject name, PEB
            // flag and id. The id comes before the two timestamps, whereas in the create-process
            // factory the extra value comes last.
            return new TerminateProcessContext(
                XmlValueReader<ulong>.GetXmlValue(context, "SuspiciousProcessId"),
                XmlValueReader<string>.GetXmlValue(context, "SuspiciousProcessName"),
                XmlValueReader<bool>.GetXmlValue(context, "PebBasedSuspiciousProcessName"),
                XmlValueReader<ulong>.GetXmlValue(context, "SuspiciousThreadId"),
                XmlValueReader<ulong>.GetXmlValue(context, "RequestId"),
                XmlValueReader<string>.GetXmlValue(context, "ApiBeingCalled"),
                XmlValueReader<string>.GetXmlValue(context, "ProcessBeingTerminatedName"),
                XmlValueReader<bool>.GetXmlValue(context, "PebBasedProcessBeingTerminatedName"),
                XmlValueReader<ulong>.GetXmlValue(context, "ProcessBeingTerminatedId"),
                XmlValueReader<DateTime>.GetXmlValue(context, "GMTSystemTime"),
                XmlValueReader<DateTime>.GetXmlValue(context, "PresentLocalTime"));
        }

        #endregion
    }
}
