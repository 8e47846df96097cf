/*
 * Pulls the text between the first pair of matching tags with a given name out of an XML string
 * and converts it to T, which may be ulong, int, string, DateTime or bool. Any other T returns
 * default(T).
 */
using System;
using System.Text.RegularExpressions;

namespace MinoNix.Hip.Workstation.Framework
{
    public static class XmlValueReader<T>
    {
        /// <summary>
        /// Case-insensitive, and the lazy group stops at the first closing tag. Because . does not
        /// match a newline, the value must sit on one line. Example: field Id on
        /// &lt;id&gt;42&lt;/id&gt; captures 42.
        /// </summary>
        private const String _regexPattern  = @"(?i)<{0}>(?<result>.*?)</{0}>";
        private const String _resultGroupName = "result";
        private const String _dateMask      = "yyyy-MM-dd HH:mm:ss";


        public static T GetXmlValue(String xml, String field)
        {
            T value = default(T);

            Regex regex = new Regex(String.Format(_regexPattern, field));
            Match match = regex.Match(xml);

            // Without a match this is the empty string, which makes the ulong, int and DateTime
            // parses throw and makes the bool branch return true.
            String stringValue = match.Groups[_resultGroupName].Value;
            if (typeof(T).Equals(typeof(ulong)))
            {
                object objectAccumulator = ulong.Parse(stringValue);
                value = (T)objectAccumulator;
            }
            else if (typeof(T).Equals(typeof(Int32)))
            {
                object objectAccumulator = Int32.Parse(stringValue);
                value = (T)objectAccumulator;
            }
            else if (typeof(T).Equals(typeof(String)))
            {
                object objectAccumulator = stringValue;
                value = (T)objectAccumulator;
            }
            else if (typeof(T).Equals(typeof(DateTime)))
            {
                // Cuts the text to the length of the mask so trailing fractions are dropped. For
                // example, "2010-01-02 03:04:05.123" becomes "2010-01-02 03:04:05". The driver's
                // colons are read whatever the culture's time separator.
                if (_dateMask.Length < stringValue.Length)
                {
                    stringValue = stringValue.Substring(0, _dateMask.Length);
                }
                object objectAccumulator = DateTime.ParseExact(stringValue, _dateMask, System.Globalization.CultureInfo.InvariantCulture);
                value = (T)objectAccumulator;
            }
            else if (typeof(T).Equals(typeof(bool)))
            {
                object boolAccumulator;
                // Only 0, no and false in any letter case read as false; every other text,
                // including 1, yes or empty, reads as true.
                if (   stringValue == "0"
                    || String.Equals(stringValue, "no", StringComparison.InvariantCultureIgnoreCase)
                    || String.Equals(stringValue, "false", StringComparison.InvariantCultureIgnoreCase) )
                {
                    boolAccumulator = false;
                }
                else
                {
                    boolAccumulator = true;
                }

                value = (T)boolAccumulator;
            }

            return value;
        }
    }
}
