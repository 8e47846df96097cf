/*
 * Derives a symmetric key from a pass phrase and a salt, then encrypts and decrypts strings and
 * byte arrays with Rijndael in CBC mode, producing and accepting base64 text. Every constructor
 * chain ends in the byte-array overload, which builds one encryptor and one decryptor that all
 * later calls on the instance reuse. Strings are turned into UTF-16 bytes before encryption and
 * back after decryption, so the string methods round-trip only with each other. The decrypt
 * methods catch every error and return null, while the encrypt methods let exceptions such as
 * those from null input escape.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using MinoNix.Tools;

namespace MinoNix.Security.Cryptography
{
    /// <summary>
    /// Member names reach the key derivation through ToString as hash algorithm names, so they must
    /// stay spelled as names the framework recognises.
    /// </summary>
    public enum HashAlgorithmString
    {
        SHA1,
        MD5,
    }

    /// <summary>
    /// Values are bit counts; the constructor divides by 8 to get key bytes, so KeySize192 gives 24
    /// bytes.
    /// </summary>
    public enum EncryptionKeySizeInBits
    {
        KeySize128 = 128,
        KeySize192 = 192,
        KeySize256 = 256
    }

    /// <summary>
    /// Encrypts and decrypts data with Rijndael in CBC mode.
    /// </summary>
    public class CryptEncryptHelper
    {
        /// <summary>
        /// Sixteen bytes, used as the initialization vector by the two short constructors; the
        /// length must match Rijndael's default 128-bit block.
        /// </summary>
        private static readonly byte[] _misleading = 
        {
            0x08, 0xF1, 0x3B, 0xCC, 0xED, 0x07, 0x02, 0xB4, 0x90, 0x0B, 0xF1, 0xEA, 0x15, 
            0x00, 0x76, 0xA4
        };


        /// <summary>
        /// Built once in the constructor and shared by every encrypt call on this instance, as
        /// _decryptor is by every decrypt call.
        /// </summary>
        private ICryptoTransform _encryptor;
        private ICryptoTransform _decryptor;

        static readonly private byte[] _passPhraseInBytes =
        {
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
        };

        /// <summary>
        /// XORs each byte with mask in place, so the caller's array is changed; a second pass over
        /// the same array would undo the first, so each static array goes through here only once.
        /// Null gives an empty string.
        /// </summary>
        static private string DecodeObfuscatedArray(byte[] cipherTextInBytes, byte mask)
        {
            //XOR-decodes the bytes into an ASCII string
            if (cipherTextInBytes == null)
            {
                return string.Empty;
            }

            ASCIIEncoding ascii = new ASCIIEncoding();
            for (int i = 0; i < cipherTextInBytes.Length; i++)
            {
                cipherTextInBytes[i] = (byte)(cipherTextInBytes[i] ^ mask);
            }

            return ascii.GetString(cipherTextInBytes);
        }

        /// <summary>
        /// Static field initializers run in textual order, so this field must stay below the byte
        /// array it reads.
        /// </summary>
        static readonly string _passPhrase = DecodeObfuscatedArray(_passPhraseInBytes, 56);

        static private readonly byte[] _saltValueInBytes = 
        {
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
        };

        /// <summary>
        /// The same ordering rule applies: the salt bytes above must be initialized before this
        /// line runs.
        /// </summary>
        static private readonly string _saltValue = DecodeObfuscatedArray(_saltValueInBytes, 57);

        /// <summary>
        /// Uses the built-in pass phrase, two derivation iterations and the 16-byte vector; the
        /// caller's salt is appended after the built-in salt.
        /// </summary>
        public CryptEncryptHelper(bool bEncryptOnThisMachine, string saltValue, HashAlgorithmString hashAlgorithm, EncryptionKeySizeInBits keySize)
            : this(bEncryptOnThisMachine, _passPhrase, saltValue, hashAlgorithm, 2, _misleading, keySize)
        {
        }

        /// <summary>
        /// Same as the overload above with no caller salt, so the salt is the built-in part, plus
        /// the drive serial when bEncryptOnThisMachine is true.
        /// </summary>
        public CryptEncryptHelper(bool bEncryptOnThisMachine, HashAlgorithmString hashAlgorithm, EncryptionKeySizeInBits keySize)
            : this(bEncryptOnThisMachine, _passPhrase, string.Empty, hashAlgorithm, 2, _misleading, keySize)
        {
        }

        /// <summary>
        /// The vector string is converted with ASCII, one byte per character, so it needs exactly
        /// 16 characters to fit the default block size.
        /// </summary>
        public CryptEncryptHelper(bool bEncryptOnThisMachine, string passPhrase, string saltValue, HashAlgorithmString hashAlgorithm, int passwordIterations, string initVector, EncryptionKeySizeInBits keySize)
            : this(bEncryptOnThisMachine, passPhrase, saltValue, hashAlgorithm, passwordIterations, ASCIIEncoding.ASCII.GetBytes(initVector), keySize)
        {
        }

        /// <summary>
        /// With bEncryptOnThisMachine true the salt becomes built-in salt + C: volume serial +
        /// caller salt, so the derived key, and therefore decryption, only matches where the same
        /// serial is read; with false the key depends only on the arguments and built-in values.
        /// </summary>
        public CryptEncryptHelper(bool bEncryptOnThisMachine, string passPhrase, string saltValue, HashAlgorithmString hashAlgorithm, int passwordIterations, byte[] initVectorBytes, EncryptionKeySizeInBits keySize)
        {
            //_saltValue is a fixed string and wouldn't be a problem
            if (bEncryptOnThisMachine)
                saltValue = _saltValue + VolumeSerialReader.VolumeSerialOfCDrive + saltValue;
            else
                saltValue = _saltValue + saltValue;

            byte[] saltValueBytes = ASCIIEncoding.ASCII.GetBytes(saltValue);

            // Hashes pass phrase and salt passwordIterations times with the named algorithm;
            // identical inputs always produce an identical key, which is what lets a later
            // instance decrypt.
            PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase, saltValueBytes, hashAlgorithm.ToString(), passwordIterations);

            // For example KeySize256 requests 256 / 8 = 32 key bytes.
            byte[] keyBytes = password.GetBytes((int)keySize / 8);

            RijndaelManaged symmetricKey = new RijndaelManaged();

            // Padding stays at the framework default (PKCS7), so ciphertext is always a whole
            // number of 16-byte blocks, and even empty input yields one block.
            symmetricKey.Mode = CipherMode.CBC;

            _encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes);
            _decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes);
        }

        /// <summary>
        /// Encrypts plaintext using AES and a Chain Block Cipher and returns a base64 encoded string
        /// </summary>
        /// <param name="plainText">Plain text</param>
        public string EncryptStringToBase64String(string plainText)
        {
            byte[] cipherTextBytes = null;

            //Encode plain text to bytes
            byte[] plainTextBytes = System.Text.Encoding.Unicode.GetBytes(plainText);

            //Encrypt
            using (MemoryStream memoryStream = new MemoryStream())
            {
                // UTF-16 doubles the byte count: "ab" becomes 4 bytes, padded to one 16-byte
                // block, which base64 renders as 24 characters.
                using (CryptoStream cryptoStream = new CryptoStream(memoryStream, _encryptor, CryptoStreamMode.Write))
                {
                    cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                    // Writes the padded last block; the array must be taken after this call or the
                    // final block would be missing.
                    cryptoStream.FlushFinalBlock();
                    cipherTextBytes = memoryStream.ToArray();
                }
            }

            //base64 Encode ciphertext
            string cipherBase64Text = Convert.ToBase64String(cipherTextBytes);

            return cipherBase64Text;
        }

        /// <summary>
        /// Decrypts a base64 encoded representing cipher text to plain text
        /// </summary>
        /// <param name="cipherBase64Text">Cipher text</param>
        public string DecryptBase64StringToString(string cipherBase64Text)
        {
            int decryptedByteCount = 0;
            string plainText = null;
            byte[] cipherTextBytes = null;
            try
            {
                // Malformed base64 throws here; a wrong key or bad padding throws during the read
                // below; all of these end in the catch.
                cipherTextBytes = Convert.FromBase64String(cipherBase64Text);

                //Decryption will be always the same size or smaller than cipher text. Create a byte array the size of cipher text
                byte[] plainTextBytes = new byte[cipherTextBytes.Length];

                using (MemoryStream memoryStream = new MemoryStream(cipherTextBytes))
                {

                    //Decrypt
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, _decryptor, CryptoStreamMode.Read))
                    {
                        // Padding only removes bytes, so a buffer the size of the ciphertext
                        // always holds the plaintext, and the returned count marks how much of it
                        // is real.
                        decryptedByteCount = ReadToEnd(cryptoStream, plainTextBytes);
                    }
                }

                //Decode decrypted text from bytes
                plainText = System.Text.Encoding.Unicode.GetString(plainTextBytes, 0, decryptedByteCount);
            }
            catch
            {
                // Null stands for every kind of failure, so callers cannot tell a wrong key from
                // bad base64.
                return null;
            }

            return plainText;
        }

        /// <summary>
        /// Reads the stream to its end into buffer, since one read may return fewer bytes than
        /// asked for; returns the number of bytes read.
        /// </summary>
        private static int ReadToEnd(CryptoStream cryptoStream, byte[] buffer)
        {
            int count = 0;
            int readByteCount;
            // Once the buffer is full the requested count is zero, Read returns 0 and the loop
            // ends.
            while ((readByteCount = cryptoStream.Read(buffer, count, buffer.Length - count)) > 0)
            {
                count += readByteCount;
            }
            return count;
        }

        public string EncryptByteArrayToBase64String(byte[] arrayOfBytes)
        {
            byte[] cipherTextBytes = null;

            //Encrypt
            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (CryptoStream cryptoStream = new CryptoStream(memoryStream, _encryptor, CryptoStreamMode.Write))
                {
                    // A null array throws here and is not caught, unlike in the decrypt methods.
                    cryptoStream.Write(arrayOfBytes, 0, arrayOfBytes.Length);
                    cryptoStream.FlushFinalBlock();
                    cipherTextBytes = memoryStream.ToArray();
                }
            }

            //base64 Encode ciphertext
            string cipherBase64Text = Convert.ToBase64String(cipherTextBytes);

            return cipherBase64Text;
        }

        public byte[] DecryptBase64StringToByteArray(string cipherBase64Text)
        {
            int decryptedByteCount = 0;
            byte[] trimedPlainTextBytes = null;
            byte[] cipherTextBytes = null;

            try
            {
                cipherTextBytes = Convert.FromBase64String(cipherBase64Text);

                //Decryption will be always the same size or smaller than cipher text. Create a byte array the size of cipher text
                byte[] plainTextBytes = new byte[cipherTextBytes.Length];

                using (MemoryStream memoryStream = new MemoryStream(cipherTextBytes))
                {
                    //Decrypt
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, _decryptor, CryptoStreamMode.Read))
                    {
                        decryptedByteCount = ReadToEnd(cryptoStream, plainTextBytes);
                        // Copies only the decrypted bytes so the caller never sees the unused tail
                        // of the ciphertext-sized buffer.
                        trimedPlainTextBytes = new byte[decryptedByteCount];

                        Array.Copy(plainTextBytes, trimedPlainTextBytes, decryptedByteCount);
                    }
                }
            }
            catch
            {
                return null;
            }

            return trimedPlainTextBytes;
        }
    }
}
