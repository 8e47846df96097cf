using System;
using System.Windows.Forms;
using MinoNix.Enforce.Desktop.InteractiveService;
using MinoNix.Enforce.Desktop.RegistrationClient;

namespace MinoNix.Hip.Workstation.GUI
{
    static class Program
    {
        /// <summary>
        /// One copy per session: it talks to the service through one DesktopDataClient, and the
        /// service reaches it through the DesktopInteractiveService channel named after its pid.
        /// </summary>
        [STAThread]
        static void Main()
        {
            using (SingleProgramInstance singleProgramInstance = new SingleProgramInstance(false, "HipWkstFrontend-5F0C2D7E-3B1A-4C8E-9E42-7A6D1B0F9C31"))
            {
                if (!singleProgramInstance.IsSingleInstance)
                {
                    return;
                }

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                DesktopDataClient service = new DesktopDataClient();
                DesktopRegistrationClient registrationClient = new DesktopRegistrationClient();
                DesktopInteractiveService interactiveService = new DesktopInteractiveService();

                Application.Run(new FormMain(service, registrationClient));
            }
        }
    }
}
