using System;
using System.IO;
using System.Reflection;
using System.Security.Principal;

using MinoNix.Diagnostics;
using MinoNix.Hip.Globals;

namespace MinoNix.Hip.Workstation.Framework
{
    /// <summary>
    /// The tracing settings
    /// </summary>
    sealed class DebuggingTracingSettings : ITracingSettings
    {
        /// <summary>
        /// Get the tracing enabled status - ALWAYS FALSE IN PRODUCTION CODE
        /// </summary>
        bool ITracingSettings.TracingEnabled
        {
            get
            {
                // Tracing is always off.
                return false;
            }
        }

        /// <summary>
        /// The log file name
        /// </summary>
        string ITracingSettings.LogFileName
        {
            get
            {
                string applicationDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // The backslash is added only when missing: "C:\Hip" gives
                // "C:\Hip\HipWkstFramework.log".
                if (applicationDirectory.EndsWith("\\") == false)
                    applicationDirectory += "\\";

                return string.Format("{0}{1}", applicationDirectory, "HipWkstFramework.log");
            }
        }
    }
}
