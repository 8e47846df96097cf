/*
 * Each time BeforeDisplaying runs, the page asks the service for the licensing details and the
 * trial state and shows them in the status labels. The Register button sends the trimmed name,
 * email and key through SetLicensingDetails, shows the outcome in lblAnswer, and then calls
 * BeforeDisplaying again so the status block matches what the service now holds. Every service
 * call is wrapped so that an exception becomes a fallback value, either an empty LicensingInfo or
 * a false check with -1 outputs, and never reaches the user.
 */
using System;
using System.Windows.Forms;
using MinoNix.Enforce.Desktop.RegistrationClient;
using MinoNix.Hip.Workstation.Framework;

namespace MinoNix.Hip.Workstation.GUI
{
    /// <summary>
    /// Shows the licensing details and the days left that the service reports, and sends the
    /// user's name, email and registration key to the service, showing its answer.
    /// </summary>
    public partial class FormRegistration : FormBaseTabPage
    {
        public FormRegistration()
        {
            InitializeComponent();
        }

        public override void Initialise(Control parent, Form host, ContextHelper context, EventHandler<GuiNeedsToUpdateEditorButtonsEventArgs> guiNeedsToUpdateEditorButtons,
                                        DesktopDataClient service)
        {
            base.Initialise(parent, host, context, guiNeedsToUpdateEditorButtons, service);
            toolStripLabelTitle.Text = "Registration";
        }

        /// <summary>
        /// The page registers with its own button.
        /// </summary>
        public override bool HasApply
        {
            get
            {
                return false;
            }
        }

        public override void BeforeDisplaying()
        {
            LicensingInfo licensingInfo = GetLicensingDetails();

            lblLicensingTypeValue.Text = LicensingTypeConverter.ToString(licensingInfo.LicensingType);
            lblNameValue.Text = licensingInfo.Name;
            lblEmailValue.Text = licensingInfo.Email;
            // RegistrationKey and ActivationCode can be null, for example in the empty
            // LicensingInfo built after a failed call, so they become empty text and never throw.
            lblRegistrationKeyValue.Text = licensingInfo.RegistrationKey != null ? licensingInfo.RegistrationKey.ToString() : string.Empty;
            lblActivationCodeValue.Text = licensingInfo.ActivationCode != null ? licensingInfo.ActivationCode.ToString() : string.Empty;

            int status;
            int daysLeft;
            // Days left appear only when the call succeeds and the count is not negative. A failed
            // call gives false and -1, and a reported -3 also shows "-". The status value is not
            // used on this page.
            if (CheckVersion(out status, out daysLeft) && daysLeft >= 0)
            {
                lblDaysLeftValue.Text = daysLeft.ToString();
            }
            else
            {
                lblDaysLeftValue.Text = "-";
            }
        }

        /// <summary>
        /// A failed call, or a reply with no details, shows an empty LicensingInfo.
        /// </summary>
        private LicensingInfo GetLicensingDetails()
        {
            LicensingInfo licensingInfo = null;

            try
            {
                _service.GetLicensingDetails(out licensingInfo);
            }
            catch (Exception)
            {
                // A value assigned to the out parameter before the throw is discarded, so the
                // caller always gets the fresh empty object below.
                licensingInfo = null;
            }

            if (licensingInfo == null)
            {
                licensingInfo = new LicensingInfo();
            }
            return licensingInfo;
        }

        private bool CheckVersion(out int status, out int daysLeft)
        {
            try
            {
                return _service.CheckVersion(out status, out daysLeft);
            }
            catch (Exception)
            {
                // Out parameters must be set before returning, and -1 fails the daysLeft >= 0
                // check in BeforeDisplaying.
                status = -1;
                daysLeft = -1;
                return false;
            }
        }

        private void btnRegister_Click(object sender, EventArgs e)
        {
            LicensingInfo licensingInfo = new LicensingInfo();
            // Trimming keeps stray leading or trailing spaces, such as those left by pasting, from
            // reaching the service.
            licensingInfo.Name = tbName.Text.Trim();
            licensingInfo.Email = tbEmail.Text.Trim();
            licensingInfo.RegistrationKey = new SerialKey(tbRegistrationKey.Text.Trim());

            bool registered;
            try
            {
                registered = _service.SetLicensingDetails(licensingInfo);
            }
            catch (Exception)
            {
                lblAnswer.Text = "Cannot call the service.";
                lblAnswer.ForeColor = Globals.CorporateColors.TextError;
                // The early return leaves the status labels as they were, because the service
                // could not be reached.
                return;
            }

            if (registered)
            {
                lblAnswer.Text = "Thank you, the product has been registered.";
                lblAnswer.ForeColor = Globals.CorporateColors.TextInformation;
            }
            else
            {
                lblAnswer.Text = "The product could not be registered. Please check your details and registration key.";
                lblAnswer.ForeColor = Globals.CorporateColors.TextError;
            }

            // This refresh runs after both acceptance and rejection, so the status block shows
            // whatever the service now reports.
            BeforeDisplaying();
        }
    }
}
