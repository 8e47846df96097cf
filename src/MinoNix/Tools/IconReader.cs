using System;
using System.Drawing;

namespace MinoNix.Tools
{
    /// <summary>
    /// Reads the icon that the shell shows for a file.
    /// </summary>
    public static class IconReader
    {
        public enum EnumIconSize
        {
            Small = 16
        }

        /// <summary>
        /// The file's associated icon at the given size, or a blank one when the file has none.
        /// </summary>
        public static Icon GetFileIcon(string name, EnumIconSize size, bool linkOverlay)
        {
            Icon icon = null;
            try
            {
                icon = Icon.ExtractAssociatedIcon(name);
            }
            catch (Exception)
            {
            }

            if (icon != null)
            {
                return new Icon(icon, (int)size, (int)size);
            }

            using (Bitmap blank = new Bitmap((int)size, (int)size))
            {
                return Icon.FromHandle(blank.GetHicon());
            }
        }
    }
}
