/*
 * Holds security event records and converts lists of them to and from a flat byte array. Each
 * record carries the running and security mode, host process, target, the allow decision with its
 * scope flags, the prompt and rule flags, a GMT time, the user, the computer and a description.
 * EventEntriesHolder wraps the list that EventEntryConverter.GetBytesOf walks, writing a 16-byte
 * product version header and then each entry's fields in a fixed order. BuildFrom reads that same
 * order back, but only after IsSameVersion has matched the header against
 * ProductInformation.Version. Strings travel as a 4-byte byte count followed by UTF-16 bytes,
 * booleans as one byte each and the time as 8 bytes of ticks, so writer and reader must stay in
 * step field by field, since nothing in the data names the fields.
 */
using System;
using System.Text;
using System.Collections.Generic;


using MinoNix.Hip.Globals;

namespace MinoNix.Hip.Workstation.Framework
{
    /// <summary>
    /// Mutable container of entries that EventEntryConverter serializes as one block and rebuilds
    /// from one block.
    /// </summary>
    public class EventEntriesHolder
    {
        /// <summary>
        /// Created once in the constructor and never replaced, so Entries always returns this same
        /// list instance.
        /// </summary>
        private List<EventEntry> _entries;

        public EventEntriesHolder ()
        {
            _entries = new List<EventEntry> ();
        }

        /// <summary>
        /// Hands out the live list rather than a copy; BuildFrom adds to it directly, and any
        /// change a caller makes shows up in the next GetBytesOf.
        /// </summary>
        public List<EventEntry> Entries
        {
            get
            {
                return _entries;
            }
        }

        public void Add(EventEntry item)
        {
            _entries.Add (item);
        }

        /// <summary>
        /// Empties the list in place, so a reference obtained earlier from Entries also sees it
        /// empty.
        /// </summary>
        public void Clear ()
        {
            _entries.Clear ();
        }

    }

    /// <summary>
    /// One recorded decision about a host process acting on a target, together with the modes in
    /// force and the user and computer it happened for.
    /// </summary>
    [Serializable]
    public class EventEntry : IEquatable<EventEntry>
    {
        /// <summary>
        /// Both modes are kept as enums but exposed and serialized as their names, so renaming an
        /// enum member stops BuildFrom from reading data written with the old name.
        /// </summary>
        private DesktopConsts.AntiHookRunningModes _runningMode;
        private DesktopConsts.AntiHookSecurityModes _securityMode;
        
        private string  _host;
        private string  _target;
        /// <summary>
        /// Holds Allow plus RememberAnswer, ApplyToAllForHost and ApplyToAllForSubject, and
        /// GetBytesOf serializes all four of them.
        /// </summary>
        private DotNetUsermodeResponse _response;
        private string  _eventDescription;
        private bool    _promptUser;
        private bool    _saveRule;
        /// <summary>
        /// Kept in GMT; only When converts it for display, and GetBytesOf stores its raw ticks.
        /// </summary>
        private DateTime _gmtSystemTime;
        private string _userName;
        private string _computerName;


        /// <summary>
        /// Leaves every field at its default, so the string fields stay null; GetBytesOf cannot
        /// encode such an entry, because UnicodeEncoding.GetBytes throws on a null string.
        /// </summary>
        public EventEntry ()
        {
        }

        /// <summary>
        /// Builds an entry from a live decision: the modes come from the configuration, the host
        /// from the context, and the target and description are asked of the context according to
        /// whether the response allowed the action.
        /// </summary>
        public EventEntry (DesktopRuntimeConfiguration config
                         , ExecutionContext            context
                         , DotNetUsermodeResponse      response
                         , bool                        promptUser
                         , string                      reasonForRejection
                         , bool                        saveRule
            ,DateTime gmtSystemTime
            , string userName
            , string computerName)
        {
            // The enum values are copied, so later changes to config do not alter this entry.
            _runningMode        = config.RunningMode;
            _securityMode       = config.SecurityMode;

            _host               = context.DriveBasedHostProcessName;
            // Must be assigned before the two context calls below, because they read
            // _response.Allow to choose the target and the description.
            _response           = response;
            _target             = context.GetTarget (_response.Allow);
            
            _eventDescription   = context.GetEventDescription (_response.Allow);
            _promptUser         = promptUser;
            _saveRule           = saveRule;
            _gmtSystemTime = gmtSystemTime;
            _userName = userName;
            _computerName = computerName;
        }

        /// <summary>
        /// Rebuilds an entry from decoded values; BuildFrom calls it with the values it read from
        /// the bytes, passed in this parameter order.
        /// </summary>
        public EventEntry (DesktopConsts.AntiHookRunningModes runningMode, DesktopConsts.AntiHookSecurityModes securityMode, string host, string target, bool allow, bool rememberAnswer, bool applyToAllForHost, bool applyToAllForSubject, bool promptUser, bool saveRule, DateTime gmtSystemTime, string userName, string computerName, string eventDescription)
        {
            _runningMode = runningMode;
            _securityMode = securityMode;
            
            _host = host;
            _target = target;
            // Fills the response member by member, so every flag that GetBytesOf wrote comes back.
            _response.Allow = allow;
            _response.RememberAnswer = rememberAnswer;
            _response.ApplyToAllForHost = applyToAllForHost;
            _response.ApplyToAllForSubject = applyToAllForSubject;
            
            _eventDescription = eventDescription;
            _promptUser = promptUser;
            _saveRule = saveRule;
            _gmtSystemTime = gmtSystemTime;
            _userName = userName;
            _computerName = computerName;
        }

        public String Host
        {
            get
            {
                return _host;
            }
        }

        public String Target
        {
            get
            {
                return _target;
            }
        }

        public DotNetUsermodeResponse Response
        {
            get
            {
                return _response;
            }
        }
        public bool PromptUser
        {
            get
            {
                return _promptUser;
            }
        }
        public bool SaveRule
        {
            get
            {
                return _saveRule;
            }
        }
        public string EventDescription
        {
            get
            {
                return _eventDescription;
            }
        }

        /// <summary>
        /// Formats the GMT time in the local time zone of the machine running this code; for
        /// example, 12:00:00 GMT shows as 14:00:00 on a machine two hours ahead of GMT.
        /// </summary>
        public string When
        {
            get
            {
                return string.Format("{0:yyyy-MM-dd HH:mm:ss}", TimeZone.CurrentTimeZone.ToLocalTime(_gmtSystemTime));
            }
        }

        /// <summary>
        /// The only settable property; changing it changes both the text of When and the ticks that
        /// GetBytesOf writes.
        /// </summary>
        public DateTime GmtSystemTime
        {
            get
            {
                return _gmtSystemTime;
            }
            set
            {
                _gmtSystemTime = value;
            }
        }

        public string UserName
        {
            get
            {
                return _userName;
            }
        }

        public string ComputerName
        {
            get
            {
                return _computerName;
            }
        }

        /// <summary>
        /// Returns the same field as UserName.
        /// </summary>
        public string UserContext
        {
            get 
            {
                return _userName;
            }
        }

        /// <summary>
        /// Display text for the prompt flag, "Yes" or "No"; StoredAsRule does the same for the rule
        /// flag.
        /// </summary>
        public string UserHasBeenAskedToAllow
        {
            get 
            {
                if (_promptUser)
                {
                    return "Yes";
                }

                return "No";
            }
        }

        public string StoredAsRule
        {
            get 
            {
                if (_saveRule)
                {
                    return "Yes";
                }

                return "No";
            }
        }
        /// <summary>
        /// The enum name as text; GetBytesOf encodes this string and BuildFrom turns it back with
        /// Enum.Parse, which throws on a name the enum no longer has.
        /// </summary>
        public string RunningMode
        {
            get
            {
                return _runningMode.ToString();
            }
        }

        public string SecurityMode
        {
            get
            {
                return _securityMode.ToString();
            }
        }

        #region IEquatable<EventEntry> Members
        /// <summary>
        /// Counts two entries equal when the modes, Allow, the prompt and rule flags, the user and
        /// the computer match. Host, target, description, time and the other three response flags
        /// are not compared, so entries that differ only there are equal.
        /// </summary>
        public bool Equals(EventEntry other)
        {
            return      _runningMode == other._runningMode          && 
                        _securityMode == other._securityMode        &&
                        _response.Allow == other._response.Allow    &&
                        _promptUser == other.PromptUser             &&
                        _saveRule == other.SaveRule                 &&
                        _userName == other.UserName                 &&
                        _computerName == other.ComputerName;
        }
        #endregion
    }

    //
    // Notes:
    // ** Byte arrays from a different product version are not converted by BuildFrom(),
    //    so both ends of the exchange must run the same version.
    //

    public static class EventEntryConverter
    {


        /// <summary>
        /// Builds the same 16-byte header that GetBytesOf(EventEntriesHolder) puts in front of the
        /// entries: Major, Minor, Build and Revision of ProductInformation.Version, each as a
        /// 4-byte integer.
        /// </summary>
        public static byte[] GetVersionBytes()
        {
            int offset = 0;

            byte[] bytes = new byte[4 * 4];

            // BitConverter uses the machine's byte order, so the header compares correctly only
            // between machines of the same endianness.
            byte[] versionByte = BitConverter.GetBytes(ProductInformation.Version.Major);
            versionByte.CopyTo(bytes, offset);
            offset += 4;

            versionByte = BitConverter.GetBytes(ProductInformation.Version.Minor);
            versionByte.CopyTo(bytes, offset);
            offset += 4;

            versionByte = BitConverter.GetBytes(ProductInformation.Version.Build);
            versionByte.CopyTo(bytes, offset);
            offset += 4;

            versionByte = BitConverter.GetBytes(ProductInformation.Version.Revision);
            versionByte.CopyTo(bytes, offset);

            return bytes;
        }

        /// <summary>
        /// Encodes each entry first to learn the total size, then allocates once and copies the
        /// header and the entry blocks in list order. For two entries of 142 and 100 bytes the
        /// result is 16 + 242 = 258 bytes, and an empty holder yields just the 16-byte header.
        /// </summary>
        public static byte[] GetBytesOf (EventEntriesHolder eventEntriesHolder)
        {
            byte[] bytes = null;

            UnicodeEncoding encoding = new UnicodeEncoding ();

            List<byte[]> arrays = new List<byte[]> ();
            
            int entriesLength = 0;

            foreach (EventEntry entry in eventEntriesHolder.Entries)
            {
                byte[] array = GetBytesOf (entry, encoding);

                // An entry that encodes to null is left out and adds nothing to the size.
                if (array != null)
                {
                    entriesLength += array.Length;

                    arrays.Add (array);
                }
            }

            int offset = 0;

            // The 16 extra bytes are the four version integers written ahead of the entries.
            bytes = new byte[entriesLength + (4 * 4)];

            byte[] versionByte = BitConverter.GetBytes(ProductInformation.Version.Major);
            versionByte.CopyTo(bytes, offset);
            offset += 4;

            versionByte = BitConverter.GetBytes(ProductInformation.Version.Minor);
            versionByte.CopyTo(bytes, offset);
            offset += 4;

            versionByte = BitConverter.GetBytes(ProductInformation.Version.Build);
            versionByte.CopyTo(bytes, offset);
            offset += 4;

            versionByte = BitConverter.GetBytes(ProductInformation.Version.Revision);
            versionByte.CopyTo(bytes, offset);
            offset += 4;

            foreach (byte[] array in arrays)
            {
                array.CopyTo (bytes, offset);

                offset += array.Length;
            }
            
            return bytes;
        }

        /// <summary>
        /// Encodes a single entry without the version header, so its result cannot be passed on its
        /// own to BuildFrom or IsSameVersion.
        /// </summary>
        public static byte[] GetBytesOf (EventEntry eventEntry)
        {
            UnicodeEncoding encoding = new UnicodeEncoding ();

            return GetBytesOf (eventEntry, encoding);
        }

        /// <summary>
        /// Reads the four header integers and returns true only if they form exactly
        /// ProductInformation.Version. Null input, or an array whose end comes before one of the
        /// integers starts, gives false.
        /// </summary>
        public static bool IsSameVersion(byte[] bytes)
        {
            int offset = 0;

            if (bytes != null)
            {
                //
                // Major version
                //

                if (!(offset < bytes.Length))
                {
                    return false;
                }

                // Each read takes 4 bytes at offset, in the same order that GetVersionBytes writes
                // them.
                int majorVersion = BitConverter.ToInt32(bytes, offset);
                offset += 4;

                //
                // Minor version
                //

                if (!(offset < bytes.Length))
                {
                    return false;
                }

                int minorVersion = BitConverter.ToInt32(bytes, offset);
                offset += 4;

                //
                // Build version
                //

                if (!(offset < bytes.Length))
                {
                    return false;
                }

                int buildVersion = BitConverter.ToInt32(bytes, offset);
                offset += 4;

                //
                // Revision version
                //

                if (!(offset < bytes.Length))
                {
                    return false;
                }

                int revisionVersion = BitConverter.ToInt32(bytes, offset);

                //
                // Make a version from the four integers
                //

                Version v = new Version(majorVersion, minorVersion, buildVersion, revisionVersion);

                // CompareTo returns 0 only when all four components match, so any difference,
                // older or newer, rejects the data.
                return v.CompareTo(ProductInformation.Version) == 0;
            }

            return false;
        }

        /// <summary>
        /// Decodes a byte array written by GetBytesOf(EventEntriesHolder) into a new holder,
        /// reading each entry's fields in the order GetBytesOf wrote them until the array is used
        /// up. An empty array, or one with a different version, yields an empty holder.
        /// </summary>
        public static EventEntriesHolder BuildFrom (byte[] bytes)
        {
            UnicodeEncoding encoding = new UnicodeEncoding ();

            int offset = 0;

            EventEntriesHolder entryArray = new EventEntriesHolder();

            // Any exception while decoding, such as a bad length, an unknown enum name or null
            // input, is swallowed, and the holder is returned holding the entries completed before
            // the failure.
            try
            {
                // Testing the length ahead of IsSameVersion makes an empty array return an empty
                // holder.
                if ((offset < bytes.Length) && IsSameVersion(bytes))
                {
                    //
                    // Skip version bytes, version is checked by IsSameVersion
                    //

                    offset += 4 * 4;

                    // Each pass reads one whole entry; the loop ends only when offset lands at or
                    // past the end, or when an exception stops it.
                    while (offset < bytes.Length)
                    {
                        //
                        // String length
                        //

                        Int32 stringByteArrayLength = BitConverter.ToInt32 (bytes, offset);
                        // Every string field starts with a 4-byte count of its encoded bytes, not
                        // of its chars, as GetBytesOf wrote it.
                        offset += 4;

                        //
                        // String
                        //

                        CheckStringLength (bytes, offset, stringByteArrayLength);

                        // CheckStringLength has already run, so the copy of stringByteArrayLength
                        // bytes stays inside the array; with 10 bytes left, a length of 12 throws
                        // before anything is allocated.
                        byte [] stringBytes = new byte [stringByteArrayLength];

                        Array.Copy (bytes, offset, stringBytes, 0, stringByteArrayLength);

                        offset += stringByteArrayLength;

                        // The running mode comes back from its name; this Enum.Parse overload is
                        // case-sensitive and throws on a name the enum lacks.
                        DesktopConsts.AntiHookRunningModes runningMode = (DesktopConsts.AntiHookRunningModes)Enum.Parse (typeof (DesktopConsts.AntiHookRunningModes), encoding.GetString (stringBytes));

                        //
                        // String length
                        //

                        stringByteArrayLength = BitConverter.ToInt32 (bytes, offset);
                        offset += 4;

                        //
                        // String
                        //

                        CheckStringLength (bytes, offset, stringByteArrayLength);

                        stringBytes = new byte [stringByteArrayLength];

                        Array.Copy (bytes, offset, stringBytes, 0, stringByteArrayLength);

                        offset += stringByteArrayLength;

                        DesktopConsts.AntiHookSecurityModes securityMode = (DesktopConsts.AntiHookSecurityModes)Enum.Parse (typeof (DesktopConsts.AntiHookSecurityModes), encoding.GetString (stringBytes));

                        //
                        // String length
                        //

                        stringByteArrayLength = BitConverter.ToInt32 (bytes, offset);
                        offset += 4;

                        //
                        // String
                        //

                        CheckStringLength (bytes, offset, stringByteArrayLength);

                        stringBytes = new byte [stringByteArrayLength];

                        Array.Copy (bytes, offset, stringBytes, 0, stringByteArrayLength);

                        offset += stringByteArrayLength;

                        string host = encoding.GetString (stringBytes);

                        //
                        // String length
                        //

                        stringByteArrayLength = BitConverter.ToInt32 (bytes, offset);
                        offset += 4;

                        //
                        // String
                        //

                        CheckStringLength (bytes, offset, stringByteArrayLength);

                        stringBytes = new byte [stringByteArrayLength];

                        Array.Copy (bytes, offset, stringBytes, 0, stringByteArrayLength);

                        offset += stringByteArrayLength;

                        string target = encoding.GetString (stringBytes);

                        //
                        // Bool (Allow)
                        //

                        bool allow = BitConverter.ToBoolean (bytes, offset);
                        offset++;
                        // The four response flags and the prompt and rule flags take one byte
                        // each, in the order GetBytesOf wrote them; ToBoolean reads any nonzero
                        // byte as true.
                        bool rememberAnswer = BitConverter.ToBoolean(bytes, offset);
                        offset++;
                        bool applyToAllForHost = BitConverter.ToBoolean(bytes, offset);
                        offset++;
                        bool applyToAllForSubject = BitConverter.ToBoolean(bytes, offset);
                        offset++;

                        //
                        // Bool (PromptUser)
                        //

                        bool promptUser = BitConverter.ToBoolean (bytes, offset);
                        offset++;

                        //
                        // Bool (SaveRule)
                        //

                        bool saveRule = BitConverter.ToBoolean (bytes, offset);
                        offset++;

                        //
                        // Date time
                        //

                        long ticks = BitConverter.ToInt64 (bytes, offset);
                        // The 8 bytes are the raw ticks of GmtSystemTime; new DateTime(ticks)
                        // gives a value whose Kind is Unspecified.
                        DateTime when = new DateTime (ticks);
                        offset += 8;

                        //
                        // String length
                        //

                        stringByteArrayLength = BitConverter.ToInt32(bytes, offset);
                        offset += 4;

                        //
                        // String
                        //

                        CheckStringLength (bytes, offset, stringByteArrayLength);

                        stringBytes = new byte[stringByteArrayLength];

                        Array.Copy(bytes, offset, stringBytes, 0, stringByteArrayLength);

                        offset += stringByteArrayLength;

                        string userName = encoding.GetString (stringBytes);

                        //
                        // String length
                        //

                        stringByteArrayLength = BitConverter.ToInt32(bytes, offset);
                        offset += 4;


                        //
                        // String
                        //

                        CheckStringLength (bytes, offset, stringByteArrayLength);

                        stringBytes = new byte[stringByteArrayLength];

                        Array.Copy(bytes, offset, stringBytes, 0, stringByteArrayLength);

                        offset += stringByteArrayLength;

                        string computerName = encoding.GetString(stringBytes);

                        //
                        // String length
                        //

                        stringByteArrayLength = BitConverter.ToInt32(bytes, offset);
                        offset += 4;


                        //
                        // String
                        //

                        CheckStringLength (bytes, offset, stringByteArrayLength);

                        stringBytes = new byte[stringByteArrayLength];

                        Array.Copy(bytes, offset, stringBytes, 0, stringByteArrayLength);

                        offset += stringByteArrayLength;

                        string eventDescription = encoding.GetString(stringBytes);


                        // Passes the decoded values in constructor order, and the constructor
                        // places the four response flags into the entry's response member.
                        EventEntry entry = new EventEntry(runningMode, securityMode, host, target, allow, rememberAnswer, applyToAllForHost, applyToAllForSubject, promptUser, saveRule, when, userName, computerName, eventDescription);

                        entryArray.Entries.Add(entry);
                    }
                }
            }
            catch
            {
            }

            return entryArray;
        }

        /// <summary>
        /// Rejects a negative length or one larger than the bytes left after offset; for a 20-byte
        /// array at offset 12, any length above 8 throws. BuildFrom relies on this check before
        /// each string copy.
        /// </summary>
        private static void CheckStringLength (byte[] bytes, int offset, int length)
        {
            if (length < 0 || length > bytes.Length - offset)
            {
                throw new ArgumentOutOfRangeException ("length");
            }
        }

        /// <summary>
        /// Sizes every field first, then allocates and copies. The fixed cost per entry is 42
        /// bytes: seven 4-byte length prefixes, six one-byte flags and 8 bytes of ticks. Strings
        /// add two bytes per UTF-16 char, so an entry whose seven strings hold 50 chars in all
        /// takes 142 bytes.
        /// </summary>
        private static byte[] GetBytesOf (EventEntry eventEntry, UnicodeEncoding encoding)
        {
            byte[] bytes = null;

            //
            // Running mode
            //

            int arrayLength = 0;

            // UnicodeEncoding.GetBytes emits UTF-16 little-endian without a byte order mark and
            // throws on a null string, so every string property of the entry must be set.
            byte[] runningModeBytes = encoding.GetBytes (eventEntry.RunningMode);
            arrayLength += runningModeBytes.Length;
            
            // The prefix holds the byte count, which is what BuildFrom reads back as
            // stringByteArrayLength.
            byte[] runningModeLengthBytes = BitConverter.GetBytes (runningModeBytes.Length);
            arrayLength += runningModeLengthBytes.Length;

            //
            // Security mode
            //

            byte[] securityModeBytes = encoding.GetBytes(eventEntry.SecurityMode);
            arrayLength += securityModeBytes.Length;

            byte[] securityModeLengthBytes = BitConverter.GetBytes(securityModeBytes.Length);
            arrayLength += securityModeLengthBytes.Length;

            //
            // Host
            //

            byte [] hostBytes = encoding.GetBytes (eventEntry.Host);
            arrayLength += hostBytes.Length;
            
            byte [] hostLengthBytes = BitConverter.GetBytes (hostBytes.Length);
            arrayLength += hostLengthBytes.Length;

            //
            // Target
            //

            byte [] targetBytes = encoding.GetBytes (eventEntry.Target);
            arrayLength += targetBytes.Length;
            
            byte [] targetLengthBytes = BitConverter.GetBytes (targetBytes.Length);
            arrayLength += targetLengthBytes.Length;

            //
            // Allow (bool)
            //

            byte[] allowBytes = BitConverter.GetBytes(eventEntry.Response.Allow);
            arrayLength += allowBytes.Length;

            byte[] rememberAnswerBytes = BitConverter.GetBytes(eventEntry.Response.RememberAnswer);
            arrayLength += rememberAnswerBytes.Length;

            byte[] applyToAllForHostBytes = BitConverter.GetBytes(eventEntry.Response.ApplyToAllForHost);
            arrayLength += applyToAllForHostBytes.Length;

            byte[] applyToAllForSubjectBytes = BitConverter.GetBytes(eventEntry.Response.ApplyToAllForSubject);
            arrayLength += applyToAllForSubjectBytes.Length;
            
            //
            // Prompt user (bool)
            //

            byte [] promptUserBytes = BitConverter.GetBytes (eventEntry.PromptUser);
            arrayLength += promptUserBytes.Length;

            //
            // Save rule (bool)
            //

            byte [] saveRuleBytes = BitConverter.GetBytes (eventEntry.SaveRule);
            arrayLength += saveRuleBytes.Length;

            //
            // When (date time)
            //

            byte [] timeByteArray = BitConverter.GetBytes (eventEntry.GmtSystemTime.Ticks);
            arrayLength += timeByteArray.Length;

            //
            // userName (string)
            //

            byte[] userNameBytes = encoding.GetBytes(eventEntry.UserName);
            arrayLength += userNameBytes.Length;

            byte[] userNameLengthBytes = BitConverter.GetBytes(userNameBytes.Length);
            arrayLength += userNameLengthBytes.Length;

            //
            // computerName (string)
            //

            byte[] computerNameBytes = encoding.GetBytes(eventEntry.ComputerName);
            arrayLength += computerNameBytes.Length;

            byte[] computerNameLengthBytes = BitConverter.GetBytes(computerNameBytes.Length);
            arrayLength += computerNameLengthBytes.Length;

            //
            // eventDescription (string)
            //

            byte[] eventDescriptionBytes = encoding.GetBytes(eventEntry.EventDescription);
            arrayLength += eventDescriptionBytes.Length;

            byte[] eventDescriptionLengthBytes = BitConverter.GetBytes(eventDescriptionBytes.Length);
            arrayLength += eventDescriptionLengthBytes.Length;

            int offset = 0;

            // Allocation waits until every size is known, so the copies below must cover the same
            // fields, in the same order, as the sizing above and as BuildFrom reads them.
            bytes = new byte [arrayLength];

            // Each string goes in as its 4-byte length prefix followed by its bytes.
            Array.Copy (runningModeLengthBytes, 0, bytes, offset, runningModeLengthBytes.Length);
            offset += runningModeLengthBytes.Length;

            Array.Copy (runningModeBytes, 0, bytes, offset, runningModeBytes.Length);
            offset += runningModeBytes.Length;

            //
            // Security mode
            //

            Array.Copy (securityModeLengthBytes, 0, bytes, offset, securityModeLengthBytes.Length);
            offset += securityModeLengthBytes.Length;

            Array.Copy (securityModeBytes, 0, bytes, offset, securityModeBytes.Length);
            offset += securityModeBytes.Length;

            //
            // Host
            //

            Array.Copy (hostLengthBytes, 0, bytes, offset, hostLengthBytes.Length);
            offset += hostLengthBytes.Length;

            Array.Copy (hostBytes, 0, bytes, offset, hostBytes.Length);
            offset += hostBytes.Length;

            //
            // Target
            //

            Array.Copy (targetLengthBytes, 0, bytes, offset, targetLengthBytes.Length);
            offset += targetLengthBytes.Length;

            Array.Copy (targetBytes, 0, bytes, offset, targetBytes.Length);
            offset += targetBytes.Length;

            //
            // Allow (bool)
            //

            Array.Copy (allowBytes, 0, bytes, offset, allowBytes.Length);
            offset += allowBytes.Length;
            // RememberAnswer, ApplyToAllForHost and ApplyToAllForSubject follow Allow in this
            // order, matching BuildFrom.
            Array.Copy(rememberAnswerBytes, 0, bytes, offset, rememberAnswerBytes.Length);
            offset += rememberAnswerBytes.Length;
            Array.Copy(applyToAllForHostBytes, 0, bytes, offset, applyToAllForHostBytes.Length);
            offset += applyToAllForHostBytes.Length;
            Array.Copy(applyToAllForSubjectBytes, 0, bytes, offset, applyToAllForSubjectBytes.Length);
            offset += applyToAllForSubjectBytes.Length;
            
            //
            // Prompt user (bool)
            //

            Array.Copy (promptUserBytes, 0, bytes, offset, promptUserBytes.Length);
            offset += promptUserBytes.Length;

            //
            // Save rule (bool)
            //

            Array.Copy (saveRuleBytes, 0, bytes, offset, saveRuleBytes.Length);
            offset += saveRuleBytes.Length;

            //
            // When (date time)
            //

            Array.Copy (timeByteArray, 0, bytes, offset, timeByteArray.Length);
            offset += timeByteArray.Length;

            //
            // userName
            //

            Array.Copy(userNameLengthBytes, 0, bytes, offset, userNameLengthBytes.Length);
            offset += userNameLengthBytes.Length;

            Array.Copy(userNameBytes, 0, bytes, offset, userNameBytes.Length);
            offset += userNameBytes.Length;

            //
            // computerName
            //

            Array.Copy(computerNameLengthBytes, 0, bytes, offset, computerNameLengthBytes.Length);
            offset += computerNameLengthBytes.Length;

            Array.Copy(computerNameBytes, 0, bytes, offset, computerNameBytes.Length);
            offset += computerNameBytes.Length;

            //
            // eventDescription
            //

            Array.Copy(eventDescriptionLengthBytes, 0, bytes, offset, eventDescriptionLengthBytes.Length);
            offset += eventDescriptionLengthBytes.Length;

            Array.Copy(eventDescriptionBytes, 0, bytes, offset, eventDescriptionBytes.Length);
            offset += eventDescriptionBytes.Length;

            // At this point offset equals arrayLength, so every byte of the array has been
            // written.
            return bytes;
        }
    }
}
