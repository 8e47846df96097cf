using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using MinoNix.Hip.Globals;
using MinoNix.Hip.Workstation.Framework;

namespace MinoNix.Hip.Workstation.GUI
{
    /// <summary>
    /// The alert for one request the service asks the user about, filled from its envelope. Allow
    /// closes with DialogResult.Yes and Block with DialogResult.No; under a built-in rule only OK
    /// (DialogResult.OK) is offered and the built-in answer stands.
    /// </summary>
    public partial class FormAlert : Form
    {
        /// <summary>
        /// SearchInGoogleFor gives the query words joined with '+', ready for the q parameter.
        /// </summary>
        private const string SearchUrlFormat = "https://www.google.com/search?q={0}";

        private EventEnvelope _envelope;
        private DotNetUsermodeResponse _response;
        private bool _isBuiltinRule;

        /// <param name="envelope">the alert texts for the request</param>
        /// <param name="response">the response as the service gave it; what the user does not set stays as given</param>
        public FormAlert(EventEnvelope envelope, DotNetUsermodeResponse response)
        {
            InitializeComponent();

            _envelope = envelope;
            _response = response;
            _isBuiltinRule = envelope.BuiltInRuleDescriptor.IsBuiltinRule;

            Text = envelope.WindowTitle;
            lblEventType.Text = envelope.EventType;

            string description = envelope.Description;
            rtbDescription.Rtf = description;
            rtbNonTechnicalDetails.Rtf = envelope.NonTechnicalDetails;
            rtbTechnicalDetails.Rtf = envelope.TechnicalDetails;

            ShowReason(description);

            chkAllowOrBlockForHost.Text = envelope.AllowOrBlockForHost;
            chkAllowOrBlockForHost.Checked = response.ApplyToAllForHost;
            chkAllowOrBlockForHost.Visible = envelope.HasAllowOrBlockForHost && !_isBuiltinRule;
            chkRememberAnswer.Checked = response.RememberAnswer;
            chkRememberAnswer.Visible = !_isBuiltinRule;

            lnkSearch.Text = string.Format("Search the web for: {0}", envelope.SearchInGoogleFor.Replace('+', ' '));

            // Under a built-in rule the user can only acknowledge it.
            btnAllow.Visible = !_isBuiltinRule;
            btnBlock.Visible = !_isBuiltinRule;
            btnOK.Visible = _isBuiltinRule;

            ActiveControl = _isBuiltinRule ? btnOK : btnBlock;
        }

        /// <summary>
        /// True when the user answered with Allow, Block or (under a built-in rule) OK.
        /// </summary>
        public bool Answered
        {
            get
            {
                return DialogResult == DialogResult.Yes || DialogResult == DialogResult.No || DialogResult == DialogResult.OK;
            }
        }

        /// <summary>
        /// The response given to the form with the user's answer in it. Under a built-in rule it is
        /// the response as given. The envelopes offer no option for all subjects, so
        /// ApplyToAllForSubject always stays as given.
        /// </summary>
        public DotNetUsermodeResponse Response
        {
            get
            {
                DotNetUsermodeResponse response = _response;
                if (DialogResult == DialogResult.Yes || DialogResult == DialogResult.No)
                {
                    response.Allow = DialogResult == DialogResult.Yes;
                    response.RememberAnswer = chkRememberAnswer.Checked;
                    if (_envelope.HasAllowOrBlockForHost)
                    {
                        response.ApplyToAllForHost = chkAllowOrBlockForHost.Checked;
                    }
                }
                return response;
            }
        }

        /// <summary>
        /// Shows what a built-in rule decided, and the reason the service gave, unless the
        /// envelope's description already shows it (the create-process one does for built-in
        /// rules, in red at its top; EncodePathString doubles the backslashes).
        /// </summary>
        private void ShowReason(string description)
        {
            BuiltInRuleDescriptor descriptor = _envelope.BuiltInRuleDescriptor;
            string text = string.Empty;

            if (_isBuiltinRule)
            {
                string decision = descriptor.BuiltInAllowed ? "Allowed" : "Blocked";
                if (string.IsNullOrEmpty(descriptor.RuleDescription))
                    text = string.Format("{0} by a built-in rule.", decision);
                else
                    text = string.Format("{0} by the built-in rule \"{1}\".", decision, descriptor.RuleDescription);
            }

            if (!string.IsNullOrEmpty(descriptor.Reason) && !description.Contains(descriptor.Reason.Replace(@"\", @"\\")))
            {
                if (text.Length > 0)
                    text += Environment.NewLine;
                text += descriptor.Reason;
            }

            if (text.Length > 0)
            {
                lblReason.Text = text;
                lblReason.ForeColor = CorporateColors.TextError;
                Size textSize = TextRenderer.MeasureText(text, lblReason.Font, new Size(lblReason.Width, int.MaxValue), TextFormatFlags.WordBreak);
                lblReason.Height = textSize.Height + 8;
                lblReason.Visible = true;
            }
        }

        private void lnkSearch_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The envelopes join the words with '+' but leave each word as it is, so each word is
            // escaped here.
            string[] words = _envelope.SearchInGoogleFor.Split('+');
            for (int i = 0; i < words.Length; i++)
            {
                words[i] = Uri.EscapeDataString(words[i]);
            }
            string url = string.Format(SearchUrlFormat, string.Join("+", words));

            try
            {
                Process.Start(url);
                lnkSearch.LinkVisited = true;
            }
            catch (Win32Exception)
            {
                MessageBox.Show(this, string.Format("No web browser could be started for:\r\n{0}", url), Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, _envelope.HelpFileName, _envelope.HelpTopicFileName);
        }
    }
}
