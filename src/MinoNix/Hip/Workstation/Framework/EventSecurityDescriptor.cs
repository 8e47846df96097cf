/*
 * Pairs an event handle with the security descriptor used to create it and the modifier it belongs
 * to. ConfigChangesMonitor keeps one per other modifier, signals it in Update and releases both in
 * Dispose.
 */
using mssec = Microsoft.Win32.Security;
using System;

using MinoNix.Win32;

namespace MinoNix.Hip.Workstation.Framework
{
    /// <summary>
    /// An internal class (POCO) to hold event information
    /// </summary>
    internal class EventSecurityDescriptor
    {
        private readonly IntPtr _hEvent;
        private readonly mssec.SecurityDescriptor _sd;
        private readonly ConfigModifiers _modifier;

        /// <summary>
        /// Stores the handle and descriptor references as given; the monitor later closes and
        /// disposes them through these properties.
        /// </summary>
        internal EventSecurityDescriptor(IntPtr hEvent, mssec.SecurityDescriptor sd, ConfigModifiers modifier)
        {
            _hEvent = hEvent;
            _sd = sd;
            _modifier = modifier;
        }       

        #region Properties

        internal IntPtr Event
        {
            get { return _hEvent; }
        }

        internal mssec.SecurityDescriptor Sd
        {
            get { return _sd; }
        }

        internal ConfigModifiers Modifier
        {
            get { return _modifier; }
        }

        #endregion
    }
}
