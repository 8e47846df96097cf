/*
 * Serializable holder for the license state, registration key, registrant name and email, and
 * activation code.
 */
using System;

namespace MinoNix.Hip.Workstation.Framework
{
    [Serializable]
    public class LicensingInfo
    {
        /// <summary>
        /// LicensingTypeConverter turns this value into display text, where Unknown shows as an
        /// expired trial.
        /// </summary>
        private LicensingType _licensingType;
        private SerialKey _registrationKey;
        private string _name;
        private string _email;
        private SerialKey _activationCode;

        /// <summary>
        /// Starts as LicensingType.Unknown, with empty strings and SerialKey objects built from
        /// empty strings, so a fresh instance has no null members. The setters accept any value,
        /// including null.
        /// </summary>
        public LicensingInfo()
        {
            _licensingType = LicensingType.Unknown;
            _registrationKey = new SerialKey(string.Empty);
            _name = string.Empty;
            _email = string.Empty;
            _activationCode = new SerialKey(string.Empty);
        }

        public LicensingType LicensingType
        {
            get
            {
                return this._licensingType;
            }
            set
            {
                this._licensingType = value;
            }
        }

        public SerialKey RegistrationKey
        {
            get
            {
                return this._registrationKey;
            }
            set
            {
                this._registrationKey = value;
            }
        }

        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }
        }

        public string Email
        {
            get
            {
                return this._email;
            }
            set
            {
                this._email = value;
            }
        }

        public SerialKey ActivationCode
        {
            get
            {
                return this._activationCode;
            }
            set
            {
                this._activationCode = value;
            }
        }
    }
}
