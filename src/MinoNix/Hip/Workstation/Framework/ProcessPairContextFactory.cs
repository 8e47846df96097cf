/*
 * Builds a ProcessPairContext from an XML context string. Eleven named values are each read
 * through XmlValueReader, typed as ulong, string, bool or DateTime, and passed straight to the
 * constructor.
 */
using System;

namespace MinoNix.Hip.Workstation.Framework
{
	public class ProcessPairContextFactory : ExecutionContextFactory
	{
		public override ExecutionContext CreateInstance(string context)
		{
			// The argument order must match the ProcessPairContext constructor's parameter order.
			// The string keys are the element names looked up in the context text.
			return new ProcessPairContext(
				XmlValueReader<ulong>.GetXmlValue(context, "SuspiciousProcessId"),
				XmlValueReader<String>.GetXmlValue(context, "SuspiciousProcessName"),
				XmlValueReader<bool>.GetXmlValue(context, "PebBasedSuspiciousProcessName"),
				XmlValueReader<ulong>.GetXmlValue(context, "SuspiciousThreadId"),
				XmlValueReader<ulong>.GetXmlValue(context, "RequestId"),
				XmlValueReader<String>.GetXmlValue(context, "ApiBeingCalled"),
				XmlValueReader<String>.GetXmlValue(context, "VictimProcessName"),
				XmlValueReader<bool>.GetXmlValue(context, "PebBasedVictimProcessName"),
				XmlValueReader<ulong>.GetXmlValue(context, "VictimProcessId"),
				XmlValueReader<DateTime>.GetXmlValue(context, "GMTSystemTime"),
				XmlValueReader<DateTime>.GetXmlValue(context, "PresentLocalTime"));
		}
	}
}
