/*
 * Builds a registry context from an XML message, choosing the concrete class by the TextMessage
 * element. Each branch reads the same caller fields, ids and timestamps, then the elements its own
 * class needs, all passed positionally in constructor order. Messages other than the three handled
 * ones produce null, so callers must be ready for a null result.
 */
using System;

namespace MinoNix.Hip.Workstation.Framework
{
    public class RegistryContextFactory : ExecutionContextFactory
    {
        #region ExecutionContextFactory Members

        public override ExecutionContext CreateInstance(string context)
        {
            // Stays null unless a branch below assigns it.
            RegistryContext resultContext = null;
            // The comparisons below are exact and case-sensitive, so "driverIsBeingInstalled"
            // would match no branch.
            string messageTxt = XmlValueReader<string>.GetXmlValue(context, "TextMessage");

            if (messageTxt.Equals("DriverIsBeingInstalled"))
            {
                string valueNameTxt = XmlValueReader<string>.GetXmlValue(context, "ValueName");
                // The driver context gets only a flag, not the value name itself. The flag is true
                // exactly when ValueName is "Type", so "type" or "Type " gives false.
                bool valueNameIsType = valueNameTxt.Equals("Type");

                // Here the trailing arguments are the flag, KeyPath and DriverImageName; no Data
                // element is read.
                resultContext = new DriverIsBeingInstalledRegistryContext(
                XmlValueReader<ulong>.GetXmlValue(context, "SuspiciousProcessId"),
                XmlValueReader<string>.GetXmlValue(context, "SuspiciousProcessName"),
                XmlValueReader<bool>.GetXmlValue(context, "PebBasedSuspiciousProcessName"),
                XmlValueReader<ulong>.GetXmlValue(context, "SuspiciousThreadId"),
                XmlValueReader<ulong>.GetXmlValue(context, "RequestId"),
                XmlValueReader<string>.GetXmlValue(context, "ApiBeingCalled"),
                XmlValueReader<DateTime>.GetXmlValue(context, "GMTSystemTime"),
                XmlValueReader<DateTime>.GetXmlValue(context, "PresentLocalTime"),
                valueNameIsType,
                XmlValueReader<string>.GetXmlValue(context, "KeyPath"),
                XmlValueReader<string>.GetXmlValue(context, "DriverImageName"));
            }
            else if (messageTxt.Equals("LoadAtStartupAppIsBeingInstalled"))
            {
                // The startup-app and AppInit DLL contexts take the same argument list, ending in
                // KeyPath, ValueName and Data.
                resultContext = new LoadAtStartupAppIsBeingInstalledRegistryContext(
                XmlValueReader<ulong>.GetXmlValue(context, "SuspiciousProcessId"),
                XmlValueReader<string>.GetXmlValue(context, "SuspiciousProcessName"),
                XmlValueReader<bool>.GetXmlValue(context, "PebBasedSuspiciousProcessName"),
                XmlValueReader<ulong>.GetXmlValue(context, "SuspiciousThreadId"),
                XmlValueReader<ulong>.GetXmlValue(context, "RequestId"),
                XmlValueReader<string>.GetXmlValue(context, "ApiBeingCalled"),
                XmlValueReader<DateTime>.GetXmlValue(context, "GMTSystemTime"),
                XmlValueReader<DateTime>.GetXmlValue(context, "PresentLocalTime"),
                XmlValueReader<string>.GetXmlValue(context, "KeyPath"),
                XmlValueReader<string>.GetXmlValue(context, "ValueName"),
                XmlValueReader<string>.GetXmlValue(context, "Data"));
            }
            else if (messageTxt.Equals("AppInitDLLIsBeingInstalled"))
            {
                // The argument list matches the startup-app branch; only the class differs.
                resultContext = new AppInitDLLIsBeingInstalledRegistryContext(
                XmlValueReader<ulong>.GetXmlValue(context, "SuspiciousProcessId"),
                XmlValueReader<string>.GetXmlValue(context, "SuspiciousProcessName"),
                XmlValueReader<bool>.GetXmlValue(context, "PebBasedSuspiciousProcessName"),
                XmlValueReader<ulong>.GetXmlValue(context, "SuspiciousThreadId"),
                XmlValueReader<ulong>.GetXmlValue(context, "RequestId"),
                XmlValueReader<string>.GetXmlValue(context, "ApiBeingCalled"),
                XmlValueReader<DateTime>.GetXmlValue(context, "GMTSystemTime"),
                XmlValueReader<DateTime>.GetXmlValue(context, "PresentLocalTime"),
                XmlValueReader<string>.GetXmlValue(context, "KeyPath"),
                XmlValueReader<string>.GetXmlValue(context, "ValueName"),
                XmlValueReader<string>.GetXmlValue(context, "Data"));
            }

            return resultContext;
        }

        #endregion
    }
}
