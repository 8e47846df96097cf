/*
 * Builds a CreateProcessContext from an XML message string, reading each field by element name.
 */
using System;

namespace MinoNix.Hip.Workstation.Framework
{
    public class CreateProcessContextFactory : ExecutionContextFactory
    {
        #region ExecutionContextFactory Members

        public override ExecutionContext CreateInstance(string context)
        {
            // Arguments are positional and must follow the constructor's order. The Suspicious*
            // elements fill the host (caller) fields, and ProcessBeingCreatedName with its PEB
            // flag fills the subject fields. HostSystemProcessName comes last, after the two
            // timestamps.
            return new CreateProcessContext(
                XmlValueReader<ulong>.GetXmlValue(context, "SuspiciousProcessId"),
                XmlValueReader<string>.GetXmlValue(context, "SuspiciousProcessName"),
                XmlValueReader<bool>.GetXmlValue(context, "PebBasedSuspiciousProcessName"),
                XmlValueReader<ulong>.GetXmlValue(context, "SuspiciousThreadId"),
                XmlValueReader<ulong>.GetXmlValue(context, "RequestId"),
                XmlValueReader<string>.GetXmlValue(context, "ApiBeingCalled"),
                XmlValueReader<string>.GetXmlValue(context, "ProcessBeingCreatedName"),
                XmlValueReader<bool>.GetXmlValue(context, "PebBasedProcessBeingCreatedName"),
               XmlValueReader<DateTime>.GetXmlValue(context, "GMTSystemTime"),
               XmlValueReader<DateTime>.GetXmlValue(context, "PresentLocalTime"),
                XmlValueReader<string>.GetXmlValue(context, "HostSystemProcessName"));
        }

        #endregion
    }
}
