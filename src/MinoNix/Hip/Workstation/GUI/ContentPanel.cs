using System;
using System.Drawing;
using System.Windows.Forms;

namespace MinoNix.Hip.Workstation.GUI
{
    /// <summary>
    /// derive anything you want to appear inside the outlook bar
    /// </summary>
    public abstract class ContentPanel : Panel
    {
        /// <summary>
        /// back reference, set by outlook bar code
        /// </summary>
        public OutlookBar outlookBar;

        public ContentPanel()
        {
            Visible = true;
        }
    }

    /// <summary>
    /// A panel of icons and labels.  Has AddIcon method to add another icon
    /// and label.
    /// </summary>
    public class IconPanel : ContentPanel
    {
        /// <summary>
        /// number of pixels between each icon & label
        /// </summary>
        protected int iconSpacing;

        public int IconSpacing
        {
            get { return iconSpacing; }
        }

        /// <summary>
        /// number of pixels from the top of the panel to the first icon
        /// </summary>
        protected int margin;

        public int Margin
        {
            get { return margin; }
        }

        public IconPanel()
        {
            // First icon sits 10 px from the top, and each further icon 67 px below the previous
            // one.
            margin = 10;
            iconSpacing = 67;
            BackColor = Color.FromArgb(190, 213, 244);
        }

        /// <summary>
        /// Add an icon & label to the panel.  The icon is added at the
        /// bottom of the panel accounting for the margin.
        /// </summary>
        /// <param name="caption">caption to appear beneath icon</param>
        /// <param name="image">icon image</param>
        /// <param name="onClickEvent">what to do when clicked</param>
        public void AddIcon(string caption, Image image, EventHandler onClickEvent)
        {
            AddIcon(caption, image, onClickEvent, null);
        }

        /// <summary>
        /// Add an icon & label to the panel.  The icon is added at the
        /// bottom of the panel accounting for the margin.
        /// </summary>
        /// <param name="caption">caption to appear beneath icon</param>
        /// <param name="image">icon image</param>
        /// <param name="onClickEvent">what to do when clicked</param>
        /// <param name="tag">info to appear in Tag of icon and label controls</param>
        public void AddIcon(string caption, Image image, EventHandler onClickEvent,
            object tag)
        {
            // Every icon adds two controls (icon and label), so half the control count is the
            // index of the new icon. With two icons present, Count is 4 and n is 2.
            int n = Controls.Count / 2;
            // add the icon
            PanelIcon pi = new PanelIcon(this, image, n, onClickEvent);
            if (tag != null) pi.Tag = tag;
            Controls.Add(pi);

            // add the label
            Label lbl = new Label();
            lbl.Text = caption;
            lbl.Visible = true;
            // The label sits just under its icon. For n = 2 and a 32 px image, y = 10 + 32 + 2 *
            // 67 = 176.
            lbl.Location = new Point(0, margin + image.Size.Height + n * iconSpacing);
            // Width is taken from the panel at the time of adding; a later resize of the panel
            // leaves it unchanged.
            lbl.Size = new Size(Size.Width, 18);
            lbl.TextAlign = ContentAlignment.TopCenter;
            // Shares the icon's handler, so a click on either runs the same action.
            lbl.Click += onClickEvent;
            if (tag != null) lbl.Tag = tag;
            Controls.Add(lbl);
        }
    }
}
