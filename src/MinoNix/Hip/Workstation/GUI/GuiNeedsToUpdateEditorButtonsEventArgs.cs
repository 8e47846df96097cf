/*
 * Event data that stores a context menu strip privately at construction, for an event about
 * refreshing editor buttons.
 */
using System;
using System.Windows.Forms;

namespace MinoNix.Hip.Workstation.GUI
{
    public class GuiNeedsToUpdateEditorButtonsEventArgs : EventArgs
    {
        private ContextMenuStrip _contextMenuStrip;

        public GuiNeedsToUpdateEditorButtonsEventArgs(ContextMenuStrip contextMenuStrip)
        {
            _contextMenuStrip = contextMenuStrip;
        }
    }
}
