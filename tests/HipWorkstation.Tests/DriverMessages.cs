/*
 * Builds the tag-format request strings that the context factories parse in the tests. Common
 * writes the fields every request shares, and each public method appends the tags for one event
 * kind. The host is written with the \??\ prefix, while module, registry data and subject tags in
 * some kinds carry the plain drive path. The tests then expect each context to report Host as its
 * drive-based name.
 */
using System;



namespace HipWorkstation.Tests
{
    /// <summary>
    /// Request messages in the driver's tag format, with the host and subject given as drive paths.
    /// </summary>
    static class DriverMessages
    {
        /// <summary>
        /// The drive paths every test expects back, for example as an event's Host.
        /// </summary>
        public const string Host = @"C:\bin\sh";
        public const string Subject = @"C:\bin\ls";

        static string Common(ulong requestId)
        {
            // The same local time fills both the GMT and the local-time tags, in the yyyy-MM-dd
            // HH:mm:ss form.
            string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // {0} is the host path, {1} the request id and {2} the time used twice; the process id
            // 4242 and thread id 7 are fixed for every message.
            return string.Format("<SuspiciousProcessId>4242</SuspiciousProcessId><SuspiciousProcessName>\\??\\{0}</SuspiciousProcessName>" +
                "<PebBasedSuspiciousProcessName>1</PebBasedSuspiciousProcessName><SuspiciousThreadId>7</SuspiciousThreadId>" +
                "<RequestId>{1}</RequestId><ApiBeingCalled>NtTest</ApiBeingCalled><GMTSystemTime>{2}</GMTSystemTime><PresentLocalTime>{2}</PresentLocalTime>",
                Host, requestId, now);
        }

        public static string CreateProcess(ulong requestId)
        {
            return Common(requestId) + "<ProcessBeingCreatedName>\\??\\" + Subject + "</ProcessBeingCreatedName>" +
                "<PebBasedProcessBeingCreatedName>1</PebBasedProcessBeingCreatedName><HostSystemProcessName>sh</HostSystemProcessName>";
        }

        public static string TerminateProcess(ulong requestId)
        {
            return Common(requestId) + "<ProcessBeingTerminatedName>\\??\\" + Subject + "</ProcessBeingTerminatedName>" +
                "<PebBasedProcessBeingTerminatedName>1</PebBasedProcessBeingTerminatedName><ProcessBeingTerminatedId>99</ProcessBeingTerminatedId>";
        }

        public static string ModifyProcess(ulong requestId)
        {
            return Common(requestId) + "<VictimProcessName>\\??\\" + Subject + "</VictimProcessName>" +
                "<PebBasedVictimProcessName>1</PebBasedVictimProcessName><VictimProcessId>99</VictimProcessId>";
        }

        public static string Registry(ulong requestId)
        {
            return Common(requestId) + "<TextMessage>LoadAtStartupAppIsBeingInstalled</TextMessage><ValueName>Run</ValueName>" +
                "<KeyPath>\\REGISTRY\\MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run</KeyPath><Data>" + Subject + "</Data>";
        }

        public static string WindowsHook(ulong requestId)
        {
            // The module name is the plain subject path without the \??\ prefix, so replacing that
            // prefix in this message changes only the suspicious process name.
            return Common(requestId) + "<HookIdAsString>WH_KEYBOARD_LL</HookIdAsString><ModuleName>" + Subject + "</ModuleName><AssociatedThreadId>0</AssociatedThreadId>";
        }
    }
}
