/*
 * Drives the Fire Brigade and Tools pages through their own context menus against the shared
 * ServiceFixture client. Each test gets a new instance with a fresh temporary folder. Dispose
 * kills the processes the test started and removes the folder, which also holds the sleep copies.
 * Page hosts a form, finds its grid and clicks menu items, answering a modal dialog through
 * DialogAnswer when one opens. Start stores a snapshot holding only /usr/bin/sleep before each
 * launch, so copies of sleep under other names count as unrecognised. The event log and the
 * snapshot are shared across tests, so each test resets the part it reads first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using MinoNix.Diagnostics;
using MinoNix.Enforce.Desktop.RegistrationClient;
using MinoNix.Hip.Globals;
using MinoNix.Hip.Workstation.Framework;
using MinoNix.Hip.Workstation.GUI;
using MinoNix.Serialisation;
using Xunit;
using static HipWorkstation.Tests.GuiTests;

namespace HipWorkstation.Tests
{
    /// <summary>
    /// The Fire Brigade and Tools pages (Terminate Applications, Take a Snapshot, Event Log), built
    /// as FormsHouseKeeper builds them and fed by a DesktopDataClient talking to the service's
    /// objects in this process; the page's own menu items are clicked and its dialogs answered.
    /// Needs a display (xvfb-run).
    /// </summary>
    public class FireBrigadePageTests : IDisposable
    {
        /// <summary>
        /// Shared with other test classes through ServiceFixture rather than created per test.
        /// </summary>
        readonly DesktopDataClient _client;
        /// <summary>
        /// A new GUID per instance keeps parallel or repeated runs from sharing copies.
        /// </summary>
        readonly string _folder = Path.Combine(Path.GetTempPath(), "firebrigade-" + Guid.NewGuid());
        /// <summary>
        /// Every process started through Start, tracked so that Dispose can end those still
        /// running.
        /// </summary>
        readonly List<Process> _started = new List<Process>();

        public FireBrigadePageTests()
        {
            _client = ServiceFixture.Client;
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            // Started programs sleep for 300 seconds, so any still alive are killed before the
            // folder holding their executables is deleted.
            foreach (Process process in _started)
            {
                if (!process.HasExited)
                {
                    process.Kill();
                }
                process.Dispose();
            }
            Directory.Delete(_folder, true);
        }

        #region Event Log

        [Fact]
        public void EventLogShowsTheLoggedEventsRefreshesAndExportsEveryOne()
        {
            // Emptied so the grid's row count reflects only the entries logged here.
            Facade.Instance.DeleteLog();
            Log("create");
            Log("terminate");
            // The page is built only after both entries are written, so its first load shows
            // exactly two rows.
            RequestLoopTests.WaitForLog(2);
            using (Page page = new Page(new FormEventLog(), _client))
            {
                Assert.Equal(2, page.Grid.Rows.Count);
                Log("registry");
                RequestLoopTests.WaitForLog(3);
                // The grid does not pick up the third entry by itself; the refresh item rereads
                // the log.
                page.Click("refreshToolStripMenuItem");
                Assert.Equal(3, page.Grid.Rows.Count);

                string text = Path.Combine(_folder, "log.txt");
                string csv = Path.Combine(_folder, "log.csv");
                string xml = Path.Combine(_folder, "log.xml");
                // Each export opens a save dialog that FileDialogAnswer fills in with the target
                // path.
                page.Click("textFileToolStripMenuItem", FileDialogAnswer(text));
                page.Click("excelFileToolStripMenuItem", FileDialogAnswer(csv));
                page.Click("xmlFileToolStripMenuItem", FileDialogAnswer(xml));

                List<EventEntry> log = Facade.Instance.GetEventLog();
                string[] textLines = File.ReadAllLines(text);
                string[] csvLines = File.ReadAllLines(csv);
                XmlDocument document = new XmlDocument();
                document.Load(xml);
                XmlNodeList events = document.SelectNodes("/root/event");
                // Both text files hold one line ahead of the three entries, hence 4 lines and the
                // i + 1 index below; the XML holds one event element per entry.
                Assert.Equal(4, textLines.Length);
                Assert.Equal(4, csvLines.Length);
                Assert.Equal(3, events.Count);
                for (int i = 0; i < 3; i++)
                {
                    // Entries are exported in the log's own order, as
                    // [When][Host][Target][Description] in the text file and as comma-separated
                    // fields in the CSV file.
                    Assert.StartsWith(string.Format("[{0}][{1}][{2}][{3}]", log[i].When, log[i].Host, log[i].Target, log[i].EventDescription), textLines[i + 1]);
                    Assert.StartsWith(string.Format("{0}, {1}, {2}", log[i].When, log[i].Host, log[i].Target), csvLines[i + 1]);
                    Assert.Equal(log[i].EventDescription, events[i]["eventDescription"].InnerText);
                    Assert.Equal(log[i].Host, events[i]["host"].InnerText);
                }
            }
        }

        [Fact]
        public void DeleteLogIsOfferedOnlyWhileTheConfigurationIsUnlockedAndEmptiesTheLog()
        {
            Facade.Instance.DeleteLog();
            Log("create");
            RequestLoopTests.WaitForLog(1);
            // Locked through the client, as the service would store it; the finally block unlocks
            // even when an assertion fails, so later tests see an unlocked configuration.
            SetLocked(true);
            try
            {
                using (Page page = new Page(new FormEventLog(), _client))
                {
                    Assert.False(page.MenuItemEnabled("deleteLogToolStripMenuItem"));
                }
            }
            finally
            {
                SetLocked(false);
            }
            using (Page page = new Page(new FormEventLog(), _client))
            {
                Assert.True(page.MenuItemEnabled("deleteLogToolStripMenuItem"));

                // The deletion asks for confirmation, and Yes is given.
                page.Click("deleteLogToolStripMenuItem", question => question.DialogResult = DialogResult.Yes);
                Assert.Equal(0, page.Grid.Rows.Count);
            }
            Assert.Empty(Facade.Instance.GetEventLog());
        }

        #endregion

        #region Take a Snapshot

        [Fact]
        public void SnapshotIsTakenProgramIsAddedByFileAndSelectedProgramIsDeleted()
        {
            // An empty stored snapshot, so the new page starts with no rows.
            Assert.True(_client.SubmitProcessSnapshot(new SortableBindingList<AnalysedProcessItem>()));
            // Created before the page opens, so the add dialog below can pick an existing file.
            string program = CopyOfSleep("added");
            using (Page page = new Page(new FormProcessSnapshotViewer(), _client))
            {
                Assert.Equal(0, page.Grid.Rows.Count);

                // Taking a snapshot also asks for confirmation; the resulting rows are expected to
                // include this test process's own executable.
                page.Click("takeASnapshotToolStripMenuItem", question => question.DialogResult = DialogResult.Yes);
                int taken = page.Grid.Rows.Count;
                Assert.Contains(Process.GetCurrentProcess().MainModule.FileName, FileNames(page.Grid));

                // The added row is expected to be both current and selected, with its file name in
                // column 1.
                page.Click("addNewProgramToTheSnapshotToolStripMenuItem", FileDialogAnswer(program));
                Assert.Equal(taken + 1, page.Grid.Rows.Count);
                DataGridViewRow added = page.Grid.CurrentRow;
                Assert.Equal(program, added.Cells[1].Value);
                Assert.True(added.Selected);

                page.Click("deleteSelectedProcessFromTheSnapshotToolStripMenuItem", question => question.DialogResult = DialogResult.Yes);
                Assert.Equal(taken, page.Grid.Rows.Count);
                Assert.DoesNotContain(program, FileNames(page.Grid));
            }

            SortableBindingList<AnalysedProcessItem> stored;
            // Read back through the client to check that the page stored its changes: the deleted
            // program is gone and the taken one remains.
            _client.GetProcessSnapshot(out stored);
            Assert.DoesNotContain(stored, item => item.DriveBasedProcessName == program);
            Assert.Contains(stored, item => item.DriveBasedProcessName == Process.GetCurrentProcess().MainModule.FileName);
        }

        #endregion

        #region Terminate Applications

        [Fact]
        public void RunningProgramsAreListedUnrecognisedOnesHighlightedOrShownAloneAndSelectedOneIsTerminated()
        {
            // Start stores a snapshot holding only sleep, so the original is recognised and the
            // copy in the temporary folder is not.
            Process known = Start("/usr/bin/sleep");
            Process unknown = Start(CopyOfSleep("unknown"));
            using (Page page = new Page(new FormTerminateApplications(), _client))
            {
                DataGridViewRow knownRow = RowOf(page.Grid, known.Id);
                DataGridViewRow unknownRow = RowOf(page.Grid, unknown.Id);
                Assert.Equal(true, knownRow.Cells["InSnapshotList"].Value);
                Assert.Equal(false, unknownRow.Cells["InSnapshotList"].Value);
                // Both rows show an image in the first column, whether or not they are recognised.
                Assert.IsAssignableFrom<Image>(unknownRow.Cells[0].FormattedValue);
                Assert.IsAssignableFrom<Image>(knownRow.Cells[0].FormattedValue);
                Assert.Equal(Color.Red, unknownRow.DefaultCellStyle.BackColor);
                Assert.NotEqual(Color.Red, knownRow.DefaultCellStyle.BackColor);

                // Checking this button filters the grid to unrecognised rows, so the known row is
                // absent and every remaining row is outside the snapshot.
                Find<RadioButton>(page.Form, "rbShowUnrecognised").Checked = true;
                Assert.Null(RowOf(page.Grid, known.Id, false));
                foreach (DataGridViewRow row in page.Grid.Rows)
                {
                    Assert.Equal(false, row.Cells["InSnapshotList"].Value);
                }

                // Only the unknown row is selected, so the terminate item can end only that
                // process.
                page.Grid.ClearSelection();
                RowOf(page.Grid, unknown.Id).Selected = true;
                page.Click("miTerminateSelected");
            }
            Assert.True(unknown.WaitForExit(5000));
            Assert.False(known.HasExited);
        }

        /// <summary>
        /// Unrecognised means not in the snapshot. The page's list is cut down to the programs this
        /// test starts, so nothing else running on the machine is ended.
        /// </summary>
        [Theory]
        [InlineData("miTerminateAllUnrecognised")]
        [InlineData("miTerminateSelectedAndUnrecognised")]
        public void AllUnrecognisedEndsTheProgramsNotInTheSnapshotOnly(string menuItem)
        {
            Process known = Start("/usr/bin/sleep");
            Process selected = Start("/usr/bin/sleep");
            Process unknown = Start(CopyOfSleep("unknown"));
            using (Page page = new Page(new FormTerminateApplications(), _client))
            {
                // The grid is bound through a BindingSource to the page's list, and removing items
                // from that list shrinks the grid. The loop runs backwards so each removal does
                // not shift an index still to be visited.
                SortableBindingList<AnalysedProcessItem> listed = (SortableBindingList<AnalysedProcessItem>)((BindingSource)page.Grid.DataSource).DataSource;
                for (int i = listed.Count - 1; i >= 0; i--)
                {
                    if (listed[i].ProcessId != known.Id && listed[i].ProcessId != selected.Id && listed[i].ProcessId != unknown.Id)
                    {
                        listed.RemoveAt(i);
                    }
                }
                Assert.Equal(3, page.Grid.Rows.Count);
                page.Grid.ClearSelection();
                RowOf(page.Grid, selected.Id).Selected = true;
                page.Click(menuItem);
            }
            Assert.True(unknown.WaitForExit(5000));
            Assert.False(known.HasExited);
            // Only the combined item ends the selected recognised process; for the other item,
            // WaitForExit gives up after five seconds and returns false.
            Assert.Equal(menuItem == "miTerminateSelectedAndUnrecognised", selected.WaitForExit(5000));
        }

        #endregion

        #region Helpers

        /// <summary>
        /// A page as the main window holds it: docked in the content panel of a shown window, and
        /// shown as FormsHouseKeeper.NavigateTo shows it.
        /// </summary>
        sealed class Page : IDisposable
        {
            readonly Form _host;
            public readonly FormBaseTabPage Form;
            public readonly DataGridView Grid;

            public Page(FormBaseTabPage page, DesktopDataClient client)
            {
                // The host window is shown before the page is initialised into its fill-docked
                // panel, as the page would be in the running main window.
                _host = new Form();
                _host.Size = new Size(800, 500);
                Panel content = new Panel();
                content.Dock = DockStyle.Fill;
                _host.Controls.Add(content);
                _host.Show();

                Form = page;
                Form.Initialise(content, _host, null, null, client);
                Form.Visible = true;
                Form.BeforeDisplaying();
                // Lets pending layout and data-binding messages run so the grid holds its rows
                // before the test reads it.
                Application.DoEvents();
                // Searches depth-first and keeps the last DataGridView found; Grid stays null on a
                // page without one.
                foreach (Control control in Controls(Form))
                {
                    if (control is DataGridView)
                    {
                        Grid = (DataGridView)control;
                    }
                }
            }

            /// <summary>
            /// Only items on the grid's context menu can be found and clicked through this class.
            /// </summary>
            ContextMenuStrip Menu
            {
                get { return Grid.ContextMenuStrip; }
            }

            ToolStripMenuItem Item(string name)
            {
                return Item(Menu.Items, name);
            }

            /// <summary>
            /// Depth-first through each menu item's drop-down; returns the first item with the name
            /// that is a ToolStripMenuItem, or null when none matches.
            /// </summary>
            static ToolStripMenuItem Item(ToolStripItemCollection items, string name)
            {
                foreach (ToolStripItem item in items)
                {
                    ToolStripMenuItem found = item.Name == name ? item as ToolStripMenuItem
                        : item is ToolStripMenuItem ? Item(((ToolStripMenuItem)item).DropDownItems, name) : null;
                    if (found != null)
                    {
                        return found;
                    }
                }
                return null;
            }

            /// <summary>
            /// Opens the grid's menu, as a right click does, and reads whether the item is offered.
            /// </summary>
            public bool MenuItemEnabled(string name)
            {
                // The menu is opened first so that any state it sets while opening is in place
                // before Enabled is read, and it is closed again afterwards.
                Menu.Show(Grid, new Point(10, 10));
                bool enabled = Item(name).Enabled;
                Menu.Close();
                return enabled;
            }

            public void Click(string name)
            {
                // Pumps messages after the click so work the handler posts has run before the test
                // asserts.
                Item(name).PerformClick();
                Application.DoEvents();
            }

            /// <summary>
            /// Clicks the item and answers the dialog it opens.
            /// </summary>
            public void Click(string name, Action<Form> answer)
            {
                // The answer is set up before the click, because a modal dialog keeps the click
                // from returning until the dialog closes.
                using (DialogAnswer dialog = new DialogAnswer(answer))
                {
                    Click(name);
                    dialog.Verify();
                }
            }

            public void Dispose()
            {
                _host.Dispose();
            }
        }

        /// <summary>
        /// Yields every control below the parent, each one before its own children, without the
        /// parent itself.
        /// </summary>
        static IEnumerable<Control> Controls(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                yield return control;
                foreach (Control child in Controls(control))
                {
                    yield return child;
                }
            }
        }

        /// <summary>
        /// Types the file name into an open or save dialog and presses its Open or Save button.
        /// </summary>
        static Action<Form> FileDialogAnswer(string fileName)
        {
            // Looks for an editable ComboBox of that exact type, which skips drop-down-only lists
            // such as the file-type list, and for a button labelled Open or Save; the last match
            // of each is used.
            return dialog =>
            {
                Button confirm = null;
                ComboBox name = null;
                foreach (Control control in Controls(dialog))
                {
                    if (control.GetType() == typeof(ComboBox) && ((ComboBox)control).DropDownStyle != ComboBoxStyle.DropDownList)
                    {
                        name = (ComboBox)control;
                    }
                    if (control is Button && (control.Text == "Open" || control.Text == "Save"))
                    {
                        confirm = (Button)control;
                    }
                }
                name.Text = fileName;
                confirm.PerformClick();
            };
        }

        /// <summary>
        /// Terminate events are logged as denied and all others as allowed, each stamped with the
        /// current UTC time.
        /// </summary>
        static void Log(string kind)
        {
            DotNetUsermodeResponse response = new DotNetUsermodeResponse();
            response.Allow = kind != "terminate";
            EventLoggerFacade.Instance.Log(new EventEntry(new DesktopRuntimeConfiguration(), DecisionTests.Context(kind), response,
                true, string.Empty, false, DateTime.UtcNow, "alice", Environment.MachineName));
        }

        /// <summary>
        /// Reads the whole stored configuration and writes it back with only Locked changed,
        /// asserting that the client accepted it.
        /// </summary>
        void SetLocked(bool locked)
        {
            DesktopRuntimeConfiguration config;
            _client.GetRuntimeConfiguration(out config);
            config.Locked = locked;
            Assert.True(_client.SetRuntimeConfiguration(config));
        }

        /// <summary>
        /// A copy of sleep under a name no snapshot holds.
        /// </summary>
        string CopyOfSleep(string name)
        {
            // Each name is copied at most once per folder, so repeated calls return the same file.
            string program = Path.Combine(_folder, name);
            if (!File.Exists(program))
            {
                File.Copy("/usr/bin/sleep", program);
                // The copy is marked executable before it is returned, and the call waits for
                // chmod to finish so that a following start does not race it.
                Process.Start("chmod", "+x " + program).WaitForExit();
            }
            return program;
        }

        /// <summary>
        /// Starts the program with the snapshot holding sleep alone, so sleep is recognised.
        /// </summary>
        Process Start(string program)
        {
            // Replaces the stored snapshot on every call, which discards anything an earlier call
            // or test submitted.
            SortableBindingList<AnalysedProcessItem> snapshot = new SortableBindingList<AnalysedProcessItem>();
            snapshot.Add(new ProcessSnapshot().CreateItemFromFileName("/usr/bin/sleep"));
            Assert.True(_client.SubmitProcessSnapshot(snapshot));
            // The 300-second argument keeps the process alive for the whole test; Dispose ends it
            // afterwards.
            Process process = Process.Start(program, "300");
            _started.Add(process);
            return process;
        }

        static List<string> FileNames(DataGridView grid)
        {
            List<string> names = new List<string>();
            foreach (DataGridViewRow row in grid.Rows)
            {
                // Column 1 holds the program's file name.
                names.Add((string)row.Cells[1].Value);
            }
            return names;
        }

        /// <summary>
        /// Matches on the ProcessId column. When no row matches and mustExist is true, Assert.False
        /// fails with the process id; otherwise null is returned.
        /// </summary>
        static DataGridViewRow RowOf(DataGridView grid, int pid, bool mustExist = true)
        {
            foreach (DataGridViewRow row in grid.Rows)
            {
                if ((int)row.Cells["ProcessId"].Value == pid)
                {
                    return row;
                }
            }
            Assert.False(mustExist, "no row for process " + pid);
            return null;
        }

        #endregion
    }
}
