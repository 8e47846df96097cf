/*
 * Checks trial and registration handling on separate ServiceHouseKeeper instances built from a
 * saved configuration. InstalledDaysAgo removes any licence file and backdates the stored install
 * date before making a housekeeper, and Close shuts one down and resets the stored date to now, so
 * each test leaves a fresh trial for the next.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using MinoNix.Hip.Workstation.Framework;
using MinoNix.Serialisation;
using Xunit;

namespace HipWorkstation.Tests
{
    public class LicenceTests
    {
        /// <summary>
        /// The extra minute puts the install just past the whole day count; installed 10 days ago,
        /// the housekeeper reports 20 days left.
        /// </summary>
        static ServiceHouseKeeper InstalledDaysAgo(int days)
        {
            // Without a licence file the product counts as a trial.
            File.Delete(AppDomain.CurrentDomain.BaseDirectory + "license.bin");
            DesktopRuntimeConfiguration config = new DesktopRuntimeConfiguration();
            config.Load();
            config.InstallDate = DateTime.Now.AddDays(-days).AddMinutes(-1);
            config.Save();
            return new ServiceHouseKeeper();
        }

        static void Close(ServiceHouseKeeper houseKeeper)
        {
            houseKeeper.Close();
            // A housekeeper made for 0 days stores today's date and is closed at once.
            InstalledDaysAgo(0).Close();
        }

        [Fact]
        public void TrialDaysAreCountedFromTheInstallDate()
        {
            ServiceHouseKeeper houseKeeper = InstalledDaysAgo(10);
            try
            {
                int status, daysLeft;
                Assert.True(houseKeeper.CheckVersion(out status, out daysLeft));
                Assert.Equal((int)LicensingType.InTrial, status);
                Assert.Equal(20, daysLeft);
                string desc;
                Assert.True(houseKeeper.GetProductRegistrationStatus(out desc));
                Assert.Equal("Trial Version (20 days left)", desc);
            }
            finally
            {
                Close(houseKeeper);
            }
        }

        [Fact]
        public void FirstStartKeepsItsInstallDateForLaterStarts()
        {
            // With no saved configuration, the first housekeeper sets and stores an install date;
            // the second must load that same date.
            File.Delete(AppDomain.CurrentDomain.BaseDirectory + "Data/config.bin");
            ServiceHouseKeeper first = new ServiceHouseKeeper();
            DateTime installed = first.RuntimeConfiguration.InstallDate;
            first.Close();
            ServiceHouseKeeper again = new ServiceHouseKeeper();
            try
            {
                Assert.Equal(installed, again.RuntimeConfiguration.InstallDate);
            }
            finally
            {
                Close(again);
            }
        }

        /// <summary>
        /// 30 days is past the trial; -5 puts the install date in the future, which is also
        /// reported as an expired trial.
        /// </summary>
        [Theory]
        [InlineData(30)]
        [InlineData(-5)]
        public void ExpiredTrialIsReportedAsNotRegistered(int installedDaysAgo)
        {
            ServiceHouseKeeper houseKeeper = InstalledDaysAgo(installedDaysAgo);
            try
            {
                int status, daysLeft;
                houseKeeper.CheckVersion(out status, out daysLeft);
                Assert.Equal((int)LicensingType.ExpiredTrial, status);
                Assert.Equal(0, daysLeft);
                string desc;
                Assert.False(houseKeeper.GetProductRegistrationStatus(out desc));
                Assert.Equal("Expired Trial Version", desc);
                byte[] bytes;
                houseKeeper.GetLicensingDetails(out bytes);
                Assert.Equal(LicensingType.ExpiredTrial, SerialisationUtil.DeserialiseFromByteArrayUsingBinaryFormatter<LicensingInfo>(bytes).LicensingType);
            }
            finally
            {
                Close(houseKeeper);
            }
        }

        [Fact]
        public void RegistrationRefusedByTheActivationServerLeavesTheProductUnregistered()
        {
            // Binding to port 0 lets the system pick a free port; the listener is stopped so the
            // server below can take it.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            string url = string.Format("http://localhost:{0}/activation/2/service.asmx", ((IPEndPoint)free.LocalEndpoint).Port);
            free.Stop();
            // Set before the housekeeper is made, so it uses this address.
            Environment.SetEnvironmentVariable("HIP_ACTIVATION_URL", url);
            // Forty days after install the trial has expired, so only a registration could change
            // the status.
            ServiceHouseKeeper houseKeeper = InstalledDaysAgo(40);
            ProcessStartInfo start = new ProcessStartInfo("mono", "activationserver.exe " + url);
            start.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            using (Process server = Process.Start(start))
            {
                try
                {
                    // Waits for the server's first output line before registering.
                    server.StandardOutput.ReadLine();
                    LicensingInfo licence = new LicensingInfo();
                    licence.Name = "Jane Doe";
                    licence.Email = "jane@example.org";
                    licence.RegistrationKey = new SerialKey("0123456789ABCDEF");
                    // The server refuses the details, so SetLicensingDetails returns false.
                    Assert.False(houseKeeper.SetLicensingDetails(SerialisationUtil.SerialiseToByteArrayUsingBinaryFormatter(licence)));

                    int status, daysLeft;
                    houseKeeper.CheckVersion(out status, out daysLeft);
                    Assert.Equal((int)LicensingType.ExpiredTrial, status);
                    // A refused registration writes no licence file and leaves the status as it
                    // was.
                    Assert.False(File.Exists(AppDomain.CurrentDomain.BaseDirectory + "license.bin"));
                }
                finally
                {
                    // The server is stopped and the variable cleared even when an assertion fails.
                    server.Kill();
                    Close(houseKeeper);
                    Environment.SetEnvironmentVariable("HIP_ACTIVATION_URL", null);
                }
            }
        }
    
        [Fact]
        public void ExpiredTrialProtectsNothing()
        {
            // The shared instance is kept to be put back; the expired one takes its place with
            // every area on and High Security.
            ServiceHouseKeeper running = ServiceHouseKeeper.Instance;
            ServiceHouseKeeper expired = InstalledDaysAgo(31);
            DesktopRuntimeConfiguration config = expired.RuntimeConfiguration;
            config.RunningMode = DesktopConsts.AntiHookRunningModes.Normal;
            config.SecurityMode = DesktopConsts.AntiHookSecurityModes.HighSecurity;
            config.DetectedAreas = DetectedAreas.All;
            ServiceHouseKeeper.Instance = expired;
            try
            {
                // With Instance swapped, the driver spool answers for the expired trial and lets
                // the process start through.
                using (DriverSpool driver = new DriverSpool())
                    Assert.True(driver.Allows("<Operation>CreateProcess</Operation>" + DriverMessages.CreateProcess(21)));
            }
            finally
            {
                // Restored in finally, so later tests get the running service back.
                ServiceHouseKeeper.Instance = running;
                Close(expired);
            }
        }
    }
}
