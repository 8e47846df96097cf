using System;
using System.Drawing;
using System.Windows.Forms;

namespace MinoNix.Hip.Workstation.GUI
{
    /// <summary>
    /// Contains band subpanels.
    /// Each BandPanel contains a Button and a subpanel class deriving from ContentPanel.
    /// </summary>
    class BandPanel : Panel
    {
        public BandPanel(string caption, ContentPanel content, BandTagInfo bti)
        {
            // The button is added before the content, so it is Controls[0] and the content is
            // Controls[1].
            BandButton bb = new BandButton(caption, bti);
            Controls.Add(bb);

            Controls.Add(content);
        }
    }

    /// <summary>
    /// used to pass extra information to the banner button
    /// </summary>
    class BandTagInfo
    {
        public OutlookBar outlookBar;
        public int index;

        public BandTagInfo(OutlookBar ob, int index)
        {
            outlookBar = ob;
            this.index = index;
        }
    }

    /// <summary>
    /// The band's stripe at the top of each subpanel.
    /// </summary>
    class BandButton : Button
    {
        private BandTagInfo bti;

        public BandButton(string caption, BandTagInfo bti)
        {
            Text = caption;
            FlatStyle = FlatStyle.Standard;
            Visible = true;

            this.bti = bti;
            // Clicking the stripe asks the owning bar to select the band at the index stored in
            // the tag info.
            Click += new EventHandler(SelectBand);

            // Built from the inherited font, so only the weight changes.
            Font = new Font(Font, FontStyle.Bold);
        }

        void SelectBand(object sender, EventArgs e)
        {
            bti.outlookBar.SelectBand(bti.index);
        }
    }
}
