/*
 * Shows the event log from _service in a read-only grid and lets the user refresh, clear or export
 * it through the grid's context menu. RefreshGui fetches a fresh list on each call and rebinds the
 * grid; BeforeDisplaying and the Refresh and Delete actions all go through it. Load reads the
 * runtime configuration once, and the menu's Opening handler uses its Locked flag to enable or
 * disable Delete log. Each export fetches the entries from the service again instead of reading
 * the grid, so a file can differ from what is currently shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using MinoNix.Hip.Globals;
using MinoNix.Hip.Workstation.Framework;
using MinoNix.Enforce.Desktop.RegistrationClient;

namespace MinoNix.Hip.Workstation.GUI
{
    public partial class FormEventLog : MinoNix.Hip.Workstation.GUI.FormBaseTabPage
    {
        /// <summary>
        /// Replaced by a new BindingSource on every refresh; holds the list last bound to the grid.
        /// </summary>
        private BindingSource _bindingSource;
        /// <summary>
        /// Set on Load and read each time the context menu opens.
        /// </summary>
        private DesktopRuntimeConfiguration _configuration;

        public FormEventLog()
        {
            InitializeComponent();
        }

        public override void Initialise(Control parent, Form host, ContextHelper context,
            EventHandler<GuiNeedsToUpdateEditorButtonsEventArgs> guiNeedsToUpdateEditorButtons,
            DesktopDataClient service)
        {
            base.Initialise(parent, host, context, guiNeedsToUpdateEditorButtons, service);

            toolStripLabelTitle.Text = "Event Log";

            // With automatic generation off, the grid keeps only the nine designer columns, bound
            // to entry properties through their DataPropertyName values, instead of adding a
            // column for every public property of EventEntry.
            dataGridViewRules.AutoGenerateColumns = false;

            // All three exports share this dialog and set DefaultExt and Filter themselves before
            // showing it, so it starts in the application's base directory.
            saveFileDialog.InitialDirectory = AppDomain.CurrentDomain.BaseDirectory;
        }

        private void FormEventLog_Load(object sender, EventArgs e)
        {
            LoadRuntimeConfiguration();
        }

        /// <summary>
        /// Each call builds a new BindingSource over a newly fetched list, so the grid reflects the
        /// service's log at that moment and not any earlier binding.
        /// </summary>
        void RefreshGui()
        {
            BindingSource bindingSource = new BindingSource();

            List<EventEntry> entries;
            _service.GetEventLog(out entries);

            bindingSource.DataSource = entries;

            _bindingSource = bindingSource;

            dataGridViewRules.DataSource = _bindingSource;
        }


        /// <summary>
        /// Nothing on this page is edited, so no apply step is reported.
        /// </summary>
        public override bool HasApply
        {
            get { return false; }
        }


        public override void BeforeDisplaying()
        {
            this.RefreshGui();
        }

        /// <summary>
        /// Returns null, while the grid still shows its own menu through its ContextMenuStrip
        /// property.
        /// </summary>
        public override ContextMenuStrip GetCurrentContextMenuStrip()
        {
            return null;
        }

        private void deleteLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Button2 is the default, so pressing Enter answers No and the log is cleared only on
            // an explicit Yes; the grid is then rebound to show the emptied log.
            if (DialogResult.Yes == MessageBox.Show(this, "Would you like to delete all log entries?",
                ProductInformation.FrontendTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
                MessageBoxDefaultButton.Button2))
            {
                _service.DeleteLog();

                RefreshGui();
            }
        }

        private void refreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RefreshGui();
        }

        public override string TabPageHelpTopic
        {
            get { return "CC Tools.html"; }
        }

        private void textFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            saveFileDialog.DefaultExt = "txt";
            saveFileDialog.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";

            if (DialogResult.OK == saveFileDialog.ShowDialog(this))
            {
                try
                {
                    string fileName = saveFileDialog.FileName;

                    // The false argument overwrites any existing file, and the text is written as
                    // UTF-16. If the service returns null entries, the file is left empty with no
                    // title line.
                    using (StreamWriter sr = new StreamWriter(fileName, false, Encoding.Unicode))
                    {
                        List<EventEntry> entries;
                        _service.GetEventLog(out entries);

                        if (entries != null)
                        {
                            string line = String.Format("*** {0} Log File *** ", ProductInformation.FrontendTitle);
                            sr.WriteLine(line);
                            foreach (var entry in entries)
                            {
                                // Each entry becomes one line of seven bracketed fields in the
                                // order when, host, target, description, user, running mode,
                                // security mode; the asked and stored-as-rule grid columns are not
                                // written.
                                line = String.Format("[{0}][{1}][{2}][{3}][{4}][{5}][{6}]", entry.When, entry.Host,
                                    entry.Target, entry.EventDescription, entry.UserContext, entry.RunningMode,
                                    entry.SecurityMode);
                                sr.WriteLine(line);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A service or file error ends the export with its message shown; anything
                    // already written stays in the file.
                    MessageBox.Show(this, ex.Message, ProductInformation.FrontendTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void excelFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            saveFileDialog.DefaultExt = "csv";
            saveFileDialog.Filter = "csv excel files (*.csv)|*.csv|All files (*.*)|*.*";

            if (DialogResult.OK == saveFileDialog.ShowDialog(this))
            {
                try
                {
                    string fileName = saveFileDialog.FileName;

                    using (StreamWriter sr = new StreamWriter(fileName, false, Encoding.Unicode))
                    {
                        // The header is written before the entries are fetched, so an empty or
                        // null log still yields a one-line file.
                        string str = String.Format("{0}, {1}, {2}, {3}, {4}, {5}, {6}", "Date", "Host", "Target",
                            "Event Description", "User Context", "Running Mode", "Security Mode");

                        sr.WriteLine(str);

                        List<EventEntry> entries;
                        _service.GetEventLog(out entries);

                        if (entries != null)
                        {
                            foreach (var entry in entries)
                            {
                                str = String.Format("{0}, {1}, {2}, {3}, {4}, {5}, {6}", entry.When, entry.Host,
                                    entry.Target, entry.EventDescription, entry.UserContext, entry.RunningMode,
                                    entry.SecurityMode);
                                sr.WriteLine(str);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, ProductInformation.FrontendTitle, MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
        }

        private void xmlFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            saveFileDialog.DefaultExt = "xml";
            saveFileDialog.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*";

            if (DialogResult.OK == saveFileDialog.ShowDialog(this))
            {
                try
                {
                    string fileName = saveFileDialog.FileName;

                    // Deleting first and then opening with AppendText makes the export replace an
                    // existing file; File.Delete does not throw when the file is absent.
                    File.Delete(fileName);

                    using (StreamWriter sr = File.AppendText(fileName))
                    {
                        List<EventEntry> entries;
                        _service.GetEventLog(out entries);

                        if (entries != null)
                        {
                            // Create an XML TextWriter on top of the StreamWriter.
                            using (XmlTextWriter writer = new XmlTextWriter(sr))
                            {
                                writer.Formatting = Formatting.Indented;
                                // The true argument writes standalone="yes" in the declaration;
                                // root then holds one event element per entry, each with seven
                                // child elements.
                                writer.WriteStartDocument(true);
                                writer.WriteStartElement("root");

                                foreach (EventEntry entry in entries)
                                {
                                    //write the Xml nodes
                                    writer.WriteStartElement("event");
                                    writer.WriteElementString("when", entry.When);
                                    writer.WriteElementString("host", entry.Host);
                                    writer.WriteElementString("target", entry.Target);
                                    writer.WriteElementString("eventDescription", entry.EventDescription);
                                    writer.WriteElementString("userContext", entry.UserContext);
                                    writer.WriteElementString("runningMode", entry.RunningMode);
                                    writer.WriteElementString("securityMode", entry.SecurityMode);
                                    writer.WriteEndElement();
                                }
                                // Closes root; disposing the XmlTextWriter then flushes and closes
                                // the underlying stream.
                                writer.WriteEndElement();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, ProductInformation.FrontendTitle, MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// If the service call throws, a default configuration taken as locked stands in, so
        /// _configuration is never null when the menu opens and deleting the log is not offered.
        /// </summary>
        private void LoadRuntimeConfiguration()
        {
            try
            {
                _service.GetRuntimeConfiguration(out _configuration);
            }
            catch (Exception)
            {
                _configuration = new DesktopRuntimeConfiguration();
                _configuration.Locked = true;
            }
        }

        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // Evaluated on every opening, so Delete log is disabled whenever the loaded
            // configuration is locked, including the fallback configuration used when loading
            // failed.
            deleteLogToolStripMenuItem.Enabled = !_configuration.Locked;
        }
    }
}
