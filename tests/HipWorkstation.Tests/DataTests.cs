/*
 * Tests configuration persistence, the event log, XML saving, the queue, Winlogon message parsing
 * and configuration-change monitors, each against the real framework objects in this process.
 * Facade.Instance and EventLoggerFacade.Instance are process-wide and shared with other test
 * classes. Tests that count log entries therefore delete the log first. Event logging reaches the
 * stored log later than the Log call returns, so reads of the log poll or wait before asserting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml;
using MinoNix.Diagnostics;
using MinoNix.Hip.Globals;
using MinoNix.Hip.Workstation.Framework;
using MinoNix.Platform.Collections.Generic;
using MinoNix.Tools;
using Xunit;

namespace HipWorkstation.Tests
{
    public class DataTests
    {
        [Fact]
        public void LoadedConfigurationKeepsItsInstallDateAndPastTheBetaDetectsNothing()
        {
            // The saved instance writes its values through Save, and a separate fresh instance
            // reads them back through Load, so the comparison checks the stored copy rather than
            // the same object.
            DesktopRuntimeConfiguration saved = new DesktopRuntimeConfiguration();
            saved.InstallDate = new DateTime(2020, 5, 17, 10, 0, 0);
            saved.Save();

            DesktopRuntimeConfiguration loaded = new DesktopRuntimeConfiguration();
            loaded.Load();

            Assert.Equal(saved.InstallDate, loaded.InstallDate);
            // Besides the install date, the test expects a freshly loaded configuration to report
            // no detected areas at all.
            Assert.Equal(DetectedAreas.None, loaded.DetectedAreas);
        }

        [Fact]
        public void LoggedEventIsReadBackFromTheEventLog()
        {
            // Emptied first so that Assert.Single below counts only this test's entry; the result
            // is ignored because the log may already be empty.
            Facade.Instance.DeleteLog();
            DesktopRuntimeConfiguration config = new DesktopRuntimeConfiguration();
            MinoNix.Hip.Workstation.Framework.ExecutionContext context = DecisionTests.Context("create");
            DotNetUsermodeResponse response = new DotNetUsermodeResponse();
            response.Allow = false;
            // A local wall-clock time is turned into UTC for the entry, and the When assertion
            // below expects the same local text back, so the entry stores UTC and displays local
            // time.
            DateTime evening = new DateTime(2026, 12, 14, 22, 34, 44, DateTimeKind.Local).ToUniversalTime();
            EventLoggerFacade.Instance.Log(new EventEntry(config, context, response, true, string.Empty, false, evening, "alice", Environment.MachineName));

            List<EventEntry> log = null;
            // Polls at most 100 times at 50 ms, about five seconds in all, and stops as soon as
            // the read returns any entry, because the logger writes after Log has returned.
            for (int i = 0; i < 100 && (log == null || log.Count == 0); i++)
            {
                Thread.Sleep(50);
                log = Facade.Instance.GetEventLog();
            }
            Assert.Single(log);
            // The context was built from a message naming the host as a \??\ device-style path;
            // the stored entry is expected to carry the plain drive path instead.
            Assert.Equal(DriverMessages.Host, log[0].Host);
            Assert.Equal(context.GetEventDescription(false), log[0].EventDescription);
            Assert.False(log[0].Response.Allow);
            Assert.Equal("2026-12-14 22:34:44", log[0].When);

            Assert.True(Facade.Instance.DeleteLog());
            Assert.Empty(Facade.Instance.GetEventLog());

            // The logger's own DeleteLog empties the written log too.
            EventLoggerFacade.Instance.Log(new EventEntry(config, context, response, true, string.Empty, false, evening, "alice", Environment.MachineName));
            // WaitForLog blocks until one entry has been written, so the DeleteLog that follows
            // has something to remove.
            Assert.Single(RequestLoopTests.WaitForLog(1));
            Assert.True(EventLoggerFacade.Instance.DeleteLog());
            Assert.Empty(Facade.Instance.GetEventLog());
        }

        [Fact]
        public void XmlThatDoesNotParseLeavesTheSavedFileAsItWas()
        {
            // GetTempFileName creates an empty file, so the first save overwrites an existing
            // file.
            string file = Path.GetTempFileName();
            FileUtil.SaveXmlToFile("<rules />", file);
            // The unclosed element cannot parse, and the assertion after it expects the earlier
            // content to survive, so the input must be rejected before the file is touched.
            Assert.Throws<XmlException>(() => FileUtil.SaveXmlToFile("<rules>", file));
            Assert.Contains("<rules />", File.ReadAllText(file));
            File.Delete(file);
        }

        [Fact]
        public void DisposedQueueRefusesNewItems()
        {
            LiveQueue<int> queue = new LiveQueue<int>();
            queue.Dispose();
            Assert.Throws<ObjectDisposedException>(() => queue.Enqueue(1));
        }

        [Fact]
        public void WinlogonNoticeIsParsed()
        {
            // The message is a run of sibling tags with no enclosing root element, as the
            // driver-side notice is written.
            WinlogonSessionEvent e = WinlogonSessionManager.Instance.Parse(
                "<SessionId>2</SessionId><UserName>alice</UserName><Domain>HOME</Domain><WindowStation>WinSta0</WindowStation>" +
                "<Event>Unlock</Event><DateTime>2026-12-14 08:30:00</DateTime>");
            Assert.Equal(2, e.SessionId);
            Assert.Equal("alice", e.UserName);
            Assert.Equal("HOME", e.Domain);
            Assert.Equal(WinlogonEvents.Unlock, e.WinlogonEvent);
            Assert.Equal(new DateTime(2026, 12, 14, 8, 30, 0), e.EventDateTime);
            // This message lacks the user, domain and window-station tags and writes the event
            // name in lower case; the test expects Parse to reject it with ArgumentException.
            Assert.Throws<ArgumentException>(() => WinlogonSessionManager.Instance.Parse(
                "<SessionId>2</SessionId><Event>unlock</Event><DateTime>2026-12-14 08:30:00</DateTime>"));
        }

        [Fact]
        public void UpdateInOneMonitorRaisesTheEventInAnother()
        {
            // Two monitors with different modifiers; an Update from the service one is expected to
            // notify the desktop one, even though both are in the same process.
            using (ConfigChangesMonitor service = new ConfigChangesMonitor(ConfigModifiers.Service))
            using (ConfigChangesMonitor desktop = new ConfigChangesMonitor(ConfigModifiers.Desktop))
            {
                ManualResetEvent heard = new ManualResetEvent(false);
                desktop.OnConfigChangedEventHandler += delegate { heard.Set(); };
                desktop.Start();
                // A monitor closed while listening, without Stop, hears nothing more.
                ConfigChangesMonitor closed = new ConfigChangesMonitor(ConfigModifiers.Editor);
                ManualResetEvent heardClosed = new ManualResetEvent(false);
                closed.OnConfigChangedEventHandler += delegate { heardClosed.Set(); };
                closed.Start();
                // A change signalled before this test is heard while it sleeps and forgotten.
                Thread.Sleep(200);
                // Cleared so that only a notification after Close could set it again.
                heardClosed.Reset();
                closed.Close();
                // The only change made by this test; the desktop monitor has five seconds to hear
                // it, and the closed monitor is watched for half a second afterwards.
                service.Update();
                Assert.True(heard.WaitOne(5000));
                Assert.False(heardClosed.WaitOne(500));
                // Stopped before the using blocks dispose both monitors.
                desktop.Stop();
            }
        }
    }
}
