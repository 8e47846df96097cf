using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MinoNix.Hip.Workstation.GUI
{
    /// <summary>
    /// The side bar of the main window: a stack of bands, each a BandPanel with its stripe button
    /// and its content. The stripes of the bands up to the selected one sit at the top, the others
    /// at the bottom, and the selected band's content fills the space between.
    /// </summary>
    public class OutlookBar : Panel
    {
        private List<BandPanel> bands;
        private int buttonHeight;
        private int selectedBand;

        /// <summary>
        /// Raised after a band has been selected, by a click on its stripe or by SelectBand.
        /// </summary>
        public event EventHandler BandSelected;

        public OutlookBar()
        {
            bands = new List<BandPanel>();
            buttonHeight = 25;
            selectedBand = 0;
            BorderStyle = BorderStyle.FixedSingle;
        }

        public int SelectedBand
        {
            get { return selectedBand; }
        }

        /// <summary>
        /// Adds a band at the bottom of the bar. The content is sized to the bar before it is
        /// returned, so icons added to it afterwards get the bar's width.
        /// </summary>
        public void AddBand(string caption, ContentPanel content)
        {
            content.outlookBar = this;
            BandTagInfo bti = new BandTagInfo(this, bands.Count);
            BandPanel bandPanel = new BandPanel(caption, content, bti);
            bands.Add(bandPanel);
            Controls.Add(bandPanel);
            RecalcLayout();
        }

        /// <summary>
        /// Opens the band at index and raises BandSelected.
        /// </summary>
        public void SelectBand(int index)
        {
            selectedBand = index;
            RecalcLayout();

            if (BandSelected != null)
            {
                BandSelected(this, EventArgs.Empty);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            RecalcLayout();
        }

        private void RecalcLayout()
        {
            if (bands == null)
            {
                return;
            }

            int width = ClientSize.Width;
            int contentHeight = Math.Max(0, ClientSize.Height - bands.Count * buttonHeight);

            for (int i = 0; i < bands.Count; i++)
            {
                BandPanel bandPanel = bands[i];
                int top;
                int height;

                if (i < selectedBand)
                {
                    top = i * buttonHeight;
                    height = buttonHeight;
                }
                else if (i == selectedBand)
                {
                    top = i * buttonHeight;
                    height = buttonHeight + contentHeight;
                }
                else
                {
                    top = i * buttonHeight + contentHeight;
                    height = buttonHeight;
                }

                bandPanel.SetBounds(0, top, width, height);

                // Controls[0] is the stripe, Controls[1] the content (see BandPanel).
                Control button = bandPanel.Controls[0];
                Control content = bandPanel.Controls[1];
                button.SetBounds(0, 0, width, buttonHeight);
                content.SetBounds(0, buttonHeight, width, contentHeight);
                content.Visible = (i == selectedBand);
            }
        }
    }
}
