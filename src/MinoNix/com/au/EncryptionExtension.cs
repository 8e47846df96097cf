/*
 * Encrypts or decrypts the text values of SOAP messages as a SOAP extension, using one shared
 * CryptEncryptHelper. The framework passes the attribute from GetInitializer to Initialize, calls
 * ChainStream to put a MemoryStream between the serializer and the wire, then calls ProcessMessage
 * at each stage. AfterSerialize moves bytes from the work stream to the wire, and
 * BeforeDeserialize moves them from the wire to the work stream. Whether a pass transforms depends
 * on the mode and on whether this side is the client or the server.
 */
using System;
using System.IO;
using System.Web.Services.Protocols;
using System.Xml;

using MinoNix.Security.Cryptography;

namespace MinoNix.com.au
{
    /// <summary>
    /// Picks which leg is encrypted: with Request the client encrypts what it sends, and with
    /// Response the server encrypts its reply.
    /// </summary>
    public enum EncryptMode
    {
        None,
        Request,
        Response
    }

    /// <summary>
    /// Mirrors EncryptMode: with Response the client decrypts the reply, and with Request the
    /// server decrypts what arrives.
    /// </summary>
    public enum DecryptMode
    {
        None,
        Request,
        Response
    }

    /// <summary>
    /// The part of the SOAP message whose values are encrypted.
    /// </summary>
    public enum Target
    {
        Envelope,
        Body,
        Method
    }

    /// <summary>
    /// Encrypts the values of an outgoing SOAP message and decrypts those of an incoming one, as
    /// the EncryptionExtensionAttribute on the web method asks. Each text value under the target
    /// element is replaced by its encrypted Base64 form.
    /// </summary>
    public class EncryptionExtension : SoapExtension
    {
        private EncryptMode _encrypt;
        private DecryptMode _decrypt;
        private Target _target = Target.Method;
        private Stream _wireStream;
        private Stream _workStream;

        /// <summary>
        /// One static instance serves every extension instance and every other caller.
        /// </summary>
        public static readonly CryptEncryptHelper CryptEncryptHelper = new CryptEncryptHelper(false, HashAlgorithmString.SHA1, EncryptionKeySizeInBits.KeySize256);

        public override object GetInitializer(LogicalMethodInfo methodInfo, SoapExtensionAttribute attribute)
        {
            return attribute;
        }

        /// <summary>
        /// A type-wide registration gives a null initializer, so Initialize keeps the defaults:
        /// modes None, which transform nothing, and Target.Method.
        /// </summary>
        public override object GetInitializer(Type serviceType)
        {
            return null;
        }

        public override void Initialize(object initializer)
        {
            EncryptionExtensionAttribute attribute = initializer as EncryptionExtensionAttribute;
            if (attribute != null)
            {
                _encrypt = attribute.Encrypt;
                _decrypt = attribute.Decrypt;
                _target = attribute.Target;
            }
        }

        /// <summary>
        /// The serializer then writes to and reads from the MemoryStream, and the real stream is
        /// kept for the copies in ProcessMessage.
        /// </summary>
        public override Stream ChainStream(Stream stream)
        {
            _wireStream = stream;
            _workStream = new MemoryStream();
            return _workStream;
        }

        public override void ProcessMessage(SoapMessage message)
        {
            bool isClient = message is SoapClientMessage;

            if (message.Stage == SoapMessageStage.AfterSerialize)
            {
                bool encrypt = _encrypt == (isClient ? EncryptMode.Request : EncryptMode.Response);
                // The serializer leaves the position at the end, so without this rewind nothing
                // would be copied.
                _workStream.Position = 0;
                Transform(_workStream, _wireStream, encrypt, true);
            }
            else if (message.Stage == SoapMessageStage.BeforeDeserialize)
            {
                bool decrypt = _decrypt == (isClient ? DecryptMode.Response : DecryptMode.Request);
                Transform(_wireStream, _workStream, decrypt, false);
                // Rewound so that the deserializer reads the filled buffer from its start.
                _workStream.Position = 0;
            }
        }

        /// <summary>
        /// The encrypt argument is true after serialization and false before deserialization; when
        /// apply is false the bytes pass through unchanged.
        /// </summary>
        private void Transform(Stream from, Stream to, bool apply, bool encrypt)
        {
            if (!apply)
            {
                from.CopyTo(to);
                return;
            }

            XmlDocument document = new XmlDocument();
            document.Load(from);
            XmlNamespaceManager ns = new XmlNamespaceManager(document.NameTable);
            // Binds "soap" to whatever namespace the root element uses, so the Body lookup follows
            // the message's own envelope namespace.
            ns.AddNamespace("soap", document.DocumentElement.NamespaceURI);

            XmlNode root = document.DocumentElement;
            // Envelope covers every text node, Body covers those under soap:Body, and Method
            // covers only those under the first child of Body.
            if (_target != Target.Envelope)
            {
                root = document.SelectSingleNode("/soap:Envelope/soap:Body", ns);
                if (_target == Target.Method && root != null)
                    root = root.FirstChild;
            }

            if (root != null)
            {
                // Only text nodes change, attributes never do: for example, <a>x</a> keeps its tag
                // and x becomes its Base64 cipher.
                foreach (XmlNode text in root.SelectNodes(".//text()"))
                {
                    text.Value = encrypt ? CryptEncryptHelper.EncryptStringToBase64String(text.Value)
                        : CryptEncryptHelper.DecryptBase64StringToString(text.Value);
                }
            }

            XmlWriterSettings settings = new XmlWriterSettings();
            // Leaves the wire stream open for the framework, which still owns it.
            settings.CloseOutput = false;
            using (XmlWriter writer = XmlWriter.Create(to, settings))
            {
                document.Save(writer);
            }
        }
    }
}
