/*
 * Holds one shared instance that captures Environment.OSVersion once, when the class is first
 * initialized.
 */
using System;

namespace MinoNix.Hip.Workstation.Framework
{
    class OperatingSystemVersion
    {
        private OperatingSystem m_Current;

        private OperatingSystemVersion()
        {
            this.m_Current = Environment.OSVersion;
        }

        internal static readonly OperatingSystemVersion Instance = new OperatingSystemVersion();
    }
}
