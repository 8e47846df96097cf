/*
 * Hashes strings or file contents with MD5 and returns the 16 hash bytes as uppercase hexadecimal
 * text.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace MinoNix.Tools
{
    /// <summary>
    /// Computes MD5 hashes of strings and file contents.
    /// </summary>
    public static class Md5ManagedHelper
    {
        public static string EncodeString(string originalText, bool bUseDashes)
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            // Text is hashed as UTF-16, so the result differs from an MD5 of the same text encoded
            // as UTF-8 or ASCII.
            byte[] originalBytes = new UnicodeEncoding().GetBytes(originalText);
            byte[] hashBytes = md5.ComputeHash(originalBytes);

            // Dashed output is 47 characters (16 pairs and 15 dashes); without dashes it is 32
            // characters.
            if (bUseDashes)
            {
                return BitConverter.ToString(hashBytes);
            }

            return BitConverter.ToString(hashBytes).Replace("-", string.Empty);
        }

        public static string EncodeFileContent(string fileName)
        {
            byte[] fileBuffer = FileUtil.GetFileBuffer(fileName, false);
            if (fileBuffer != null)
            {
                MD5 md5 = new MD5CryptoServiceProvider();
                byte[] hashBytes = md5.ComputeHash(fileBuffer);
                // Always dashed, unlike EncodeString; when the buffer comes back null the result
                // is an empty string.
                return BitConverter.ToString(hashBytes);
            }

            return string.Empty;
        }
    }
}
