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

        private AlertFacade()
        {
        }

        /// <summary>
        /// True when the user answered; the answer is in the response flags.
        /// </summary>
        public bool Show(ExecutionContext context, ref DotNetUsermodeResponse response)
        {
            return false;
        }
    }
}
