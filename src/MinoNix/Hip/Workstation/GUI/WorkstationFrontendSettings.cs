using System;
using System.Drawing;

namespace MinoNix.Hip.Workstation.GUI
{
    [Serializable]
    public class WorkstationFrontendSettings
    {
        /// <summary>
        /// Plain public fields with no validation, so any int value is accepted.
        /// </summary>
        public int Top;
        public int Left;
        public int Width;
        public int Height;
        /// <summary>
        /// Stored on its own; nothing here keeps it in step with Width and Height.
        /// </summary>
        public Size Size;
    }
}
