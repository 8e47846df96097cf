using System;
using System.Web.Services.Protocols;
using System.Web.Services;

namespace MinoNix.com.au
{
    /// <summary>
    /// Applied to the client proxy method to encrypt a SOAP message before the message is sent
    /// Applied to the webservice method to decrypt a SOAP message after it is received from client
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class EncryptionExtensionAttribute : SoapExtensionAttribute
    {        
        private int priority;
        private EncryptMode encryptionMode;
        private DecryptMode decryptionMode;
        /// <summary>
        /// Target defaults to Method. Encrypt, Decrypt and Priority default to zero.
        /// </summary>
        private Target target = Target.Method;

        public override Type ExtensionType
        {
            // The framework creates an EncryptionExtension for each method carrying this attribute
            // and passes the attribute to its initializer.
            get { return typeof(EncryptionExtension); }
        }

        public override int Priority
        {
            get { return priority; }
            set { priority = value; }
        }

        /// <summary>
        /// Apply this attribute in the ws proxy to encrypt the request
        /// </summary>
        public EncryptMode Encrypt
        {
            get { return encryptionMode; }
            set { encryptionMode = value; }
        }
        /// <summary>
        /// Apply this attribute in the ws proxy to decrypt the response
        /// </summary>
        public DecryptMode Decrypt
        {
            get { return decryptionMode; }
            set { decryptionMode = value; }
        }
        /// <summary>
        /// Apply this attribute in webservice method to decrypt the SOAP request
        /// Apply this attribute in ws proxy to encrypt the response
        /// </summary>
        public Target Target
        {
            get { return target; }
            set { target = value; }
        }
    }
}
