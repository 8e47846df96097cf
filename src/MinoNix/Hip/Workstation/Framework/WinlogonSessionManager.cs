/*
 * Parses a Winlogon session notification, given as tagged text, into a WinlogonSessionEvent by
 * pulling the text of six tags with regular expressions instead of an XML parser. Each field comes
 * from the first matching element. The session id, the event name and the timestamp must each
 * parse, or Parse throws.
 */
using System;
using System.Text.RegularExpressions;

namespace MinoNix.Hip.Workstation.Framework
{
    public class WinlogonSessionManager
    {
        //
        // Singleton!!
        //
        WinlogonSessionManager() { }
        
        public static readonly WinlogonSessionManager Instance = new WinlogonSessionManager();

        public WinlogonSessionEvent Parse(string xmlLogonInfo)
        {
            WinlogonSessionEvent e = new WinlogonSessionEvent();
            // Case-insensitive; it matches the first element whose opening tag starts with the
            // name, allows attributes, and takes the shortest text up to the exact closing tag,
            // which must be on the same line because the dot does not cross newlines. Values are
            // taken as written, with no entity decoding.
            string pattern = "(?i)<{0}[^>]*>(?<result>.*?)</{0}>";
            Regex r = new Regex(String.Format(pattern, "SessionId"));
            Match m = r.Match(xmlLogonInfo);
            // A missing SessionId tag yields an empty value, and int.Parse then throws.
            e.SessionId = int.Parse(m.Groups["result"].Value);

            r = new Regex(String.Format(pattern, "UserName"));
            m = r.Match(xmlLogonInfo);
            // A missing string tag just gives an empty string.
            e.UserName = m.Groups["result"].Value;

            r = new Regex(String.Format(pattern, "Domain"));
            m = r.Match(xmlLogonInfo);
            e.Domain = m.Groups["result"].Value;

            r = new Regex(String.Format(pattern, "WindowStation"));
            m = r.Match(xmlLogonInfo);
            e.WindowStation = m.Groups["result"].Value;

            r = new Regex(String.Format(pattern, "Event"));
            m = r.Match(xmlLogonInfo);
            // The Event text must be a WinlogonEvents member name or number, matched
            // case-sensitively.
            e.WinlogonEvent = (WinlogonEvents)Enum.Parse(typeof(WinlogonEvents), m.Groups["result"].Value);

            r = new Regex(String.Format(pattern, "DateTime"));
            m = r.Match(xmlLogonInfo);
            string dateTimeText = m.Groups["result"].Value;

            // Read with colons whatever the culture's time separator; the text must be exactly
            // like 2024-01-31 13:05:00, or ParseExact throws.
            e.EventDateTime = DateTime.ParseExact(dateTimeText, @"yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
           
            return e;
        }
    }

    public class WinlogonSessionEvent
    {
        private WinlogonEvents m_WinlogonEvent;
        /// <summary>
        /// These defaults hold until Parse sets the fields: session -1, empty strings, and the
        /// local time at construction.
        /// </summary>
        private int m_SessionId = -1;
        private string m_UserName = string.Empty;
        private string m_Domain = string.Empty;
        private string m_WindowStation = string.Empty;
        private DateTime m_EventDateTime = DateTime.Now;

        public WinlogonSessionEvent() { }

        public int SessionId
        {
            get { return m_SessionId; }
            set { m_SessionId = value; }
        }

        public string UserName
        {
            get { return m_UserName; }
            set { m_UserName = value; }
        }

        public string Domain
        {
            get { return m_Domain; }
            set { m_Domain = value; }
        }

        public string WindowStation
        {
            get { return m_WindowStation; }
            set { m_WindowStation = value; }
        }
        
        public WinlogonEvents WinlogonEvent
        {
            get { return m_WinlogonEvent; }
            set { m_WinlogonEvent = value; }
        }

        public DateTime EventDateTime
        {
            get { return m_EventDateTime; }
            set { m_EventDateTime = value; }
        }
    }
}
