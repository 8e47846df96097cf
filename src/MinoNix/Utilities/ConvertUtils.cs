/*
 * Converts between strings and UTF-16 bytes, and between bytes and hexadecimal text. The hex pair
 * round-trips: output of GetHexStringFromBytes parses back through GetBytesFromHexString, and
 * malformed hex returns null.
 */
using System;
using System.Text;
using System.Globalization;

namespace MinoNix.Utilities
{
	/// <summary>
	/// Summary description for ConvertUtils.
	/// </summary>
	public static class ConvertUtils
	{
        /// <summary>
        /// UTF-16 little-endian, two bytes per character, the exact inverse of StringToBytes.
        /// </summary>
        public static string BytesToString(byte[] bytes)
        {
            UnicodeEncoding encoding = new UnicodeEncoding();
            return encoding.GetString(bytes);
        }

        public static byte[] StringToBytes(string str)
        {
            UnicodeEncoding encoding = new UnicodeEncoding();
            return encoding.GetBytes(str);
        }

        public static string GetHexStringFromBytes(byte[] bytes)
        {
            if (bytes == null)
                return string.Empty;
            if (bytes.Length == 0)
                return string.Empty;

            // Two uppercase digits per byte, so { 0x0A, 0xFF } gives "0AFF"; null or empty input
            // gives an empty string.
            StringBuilder sb = new StringBuilder(bytes.Length * 2);
            for (int i = 0; i < bytes.Length; i++)
            {
                sb.Append(bytes[i].ToString("X2", System.Globalization.CultureInfo.CurrentCulture));
            }
         
            return sb.ToString();

        }

        /// <summary>
        /// Converts a string of hexadecimal characters into
        /// a byte array
        /// </summary>
        /// <param name="hexadecimalNumber"></param>
        /// <returns></returns>
        public static byte[] GetBytesFromHexString(string hexadecimalNumber)
        {
            if (string.IsNullOrEmpty(hexadecimalNumber))
                return null;

            // Upper-casing first lets "0x" and "0X" prefixes and lowercase digits be handled
            // alike.
            StringBuilder sb = new StringBuilder(hexadecimalNumber.ToUpper(CultureInfo.CurrentCulture));

            // Only a leading "0X" is stripped; a lone "0" stays and then fails the even-length
            // check below.
            if (sb[0].Equals('0') && sb.Length >= 2)
            {
                if (sb[1].Equals('X'))
                    sb.Remove(0, 2);
            }

            // Each byte needs exactly two digits, so "ABC" returns null.
            if (sb.Length % 2 != 0)
                return null;
           
            byte[] returnBytes = new byte[sb.Length / 2];

            try
            {
                for (int i = 0; i < returnBytes.Length; i++)
                {
                    int pos = i * 2;
                    // Example: "0x0aff" becomes "0AFF", then "0A" gives 10 and "FF" gives 255; a
                    // pair such as "ZZ" throws FormatException, which becomes null.
                    returnBytes[i] = Convert.ToByte(sb.ToString(pos, 2), 16);
                }
            }
            catch (FormatException)
            {
                return null;
            }

            return returnBytes;            
        }
	}
}
