using System;
using System.Windows.Forms;
using MinoNix.Hip.Globals;
using MinoNix.Hip.Workstation.Framework;

namespace MinoNix.Hip.Workstation.GUI
{
    /// <summary>
    /// Shows the alert for a request the service asks the user about.
    /// </summary>
    public class AlertFacade
    {
        public static readonly AlertFacade Instance = new AlertFacade();

        /// <summary>
        /// Gives the answered response (boxed), or null when the user did not answer.
        /// </summary>
        private delegate object ShowAlertCallback(EventEnvelope envelope, DotNetUsermodeResponse response);

        private AlertFacade()
        {
        }

        /// <summary>
        /// True when the user answered; the answer is in the response flags. The prompt arrives on
        /// a remoting thread, so the alert is shown modally on the thread of the application's main
        /// form (the first open form); with no open form it is shown on the calling thread.
        /// </summary>
        public bool Show(ExecutionContext context, ref DotNetUsermodeResponse response)
        {
            if (null == context)
                return false;

            EventEnvelope envelope = EventEnvelopeFactory.Instance.CreateInstance(context);
            // No envelope class matches this context type.
            if (null == envelope)
                return false;

            object answer;
            Form mainForm = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
            if (null != mainForm && mainForm.InvokeRequired)
            {
                try
                {
                    answer = mainForm.Invoke(new ShowAlertCallback(ShowAlert), new object[] { envelope, response });
                }
                // The main form is closing or has no window yet.
                catch (ObjectDisposedException)
                {
                    return false;
                }
                catch (InvalidOperationException)
                {
                    return false;
                }
            }
            else
            {
                answer = ShowAlert(envelope, response);
            }

            if (null == answer)
                return false;

            response = (DotNetUsermodeResponse)answer;
            return true;
        }

        private object ShowAlert(EventEnvelope envelope, DotNetUsermodeResponse response)
        {
            using (FormAlert form = new FormAlert(envelope, response))
            {
                form.ShowDialog();
                if (!form.Answered)
                    return null;
                return form.Response;
            }
        }
    }
}
