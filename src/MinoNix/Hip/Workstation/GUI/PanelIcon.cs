using System;
using System.Drawing;
using System.Windows.Forms;

namespace MinoNix.Hip.Workstation.GUI
{
    /// <summary>
    /// One icon of an IconPanel, centred across the panel; the n-th icon sits n * IconSpacing
    /// below the panel's margin, with its label just under it (see IconPanel.AddIcon).
    /// </summary>
    public class PanelIcon : PictureBox
    {
        public PanelIcon(IconPanel parent, Image image, int index, EventHandler onClickEvent)
        {
            Image = image;
            Visible = true;
            SizeMode = PictureBoxSizeMode.AutoSize;
            Location = new Point((parent.Size.Width - image.Size.Width) / 2,
                                 parent.Margin + index * parent.IconSpacing);
            Cursor = Cursors.Hand;
            Click += onClickEvent;
        }
    }
}
