using System;
using System.Windows.Forms;

namespace MinoNix.Hip.Workstation.GUI
{
    /// <summary>
    /// Asks for the password that locks the runtime configuration. With newPassword the password
    /// is typed twice and OK needs both to match; otherwise it is typed once, and the user may ask
    /// to reset it afterwards (RequestToReset).
    /// </summary>
    public partial class FormSetPassword : Form
    {
        private bool _newPassword;
        private bool _passwordRequired;

        /// <param name="caption">window title</param>
        /// <param name="prompt">text above the password boxes</param>
        /// <param name="newPassword">true to set a password (typed twice), false to enter the current one</param>
        /// <param name="passwordRequired">true when OK needs a password that is not empty</param>
        /// <param name="showCharacters">true to show the typed characters instead of masking them</param>
        public FormSetPassword(string caption, string prompt, bool newPassword, bool passwordRequired, bool showCharacters)
        {
            InitializeComponent();

            _newPassword = newPassword;
            _passwordRequired = passwordRequired;

            Text = caption;
            lblPrompt.Text = prompt;

            lblConfirmPassword.Visible = newPassword;
            tbConfirmPassword.Visible = newPassword;
            chkRequestToReset.Visible = !newPassword;

            if (showCharacters)
            {
                tbPassword.UseSystemPasswordChar = false;
                tbConfirmPassword.UseSystemPasswordChar = false;
            }

            UpdateOkButton();
        }

        public string LockingPassword
        {
            get { return tbPassword.Text; }
        }

        public bool RequestToReset
        {
            get { return !_newPassword && chkRequestToReset.Checked; }
        }

        private void UpdateOkButton()
        {
            bool ok = !_passwordRequired || tbPassword.Text.Length > 0;

            if (_newPassword)
            {
                ok = ok && tbPassword.Text == tbConfirmPassword.Text;
            }

            btnOK.Enabled = ok;
        }

        private void tbPassword_TextChanged(object sender, EventArgs e)
        {
            UpdateOkButton();
        }
    }
}
