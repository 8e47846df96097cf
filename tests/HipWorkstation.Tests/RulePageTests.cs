/*
 * Drives the five rule pages the way a user does. RulePage hosts a FormProcessPair or a
 * FormHostEditor in a shown window. Each test queues a DialogAnswer callback that fills in and
 * confirms the modal editor the page opens, then reads the rule file back through Facade. Seed
 * writes a known rule with a ContextHelper before the page opens, so the page starts from known
 * contents. The kind strings are mapped in the same order by Helper, Rule and RulesInFile, and any
 * unknown kind falls through to the windows hook types.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using MinoNix.Hip.Globals;
using MinoNix.Hip.Workstation.Framework;
using MinoNix.Hip.Workstation.GUI;
using Xunit;
using static HipWorkstation.Tests.GuiTests;

namespace HipWorkstation.Tests
{
    /// <summary>
    /// The five rule pages, driven as a user drives them: the page opens the single-rule editor,
    /// whose fields are filled in and OK pressed while it is shown, and the page writes the rule
    /// file. Needs a display (xvfb-run).
    /// </summary>
    public class RulePageTests
    {
        // Files the editor accepts only if they exist on this machine.
        const string Host = "/bin/sh";
        const string Subject = "/bin/ls";
        /// <summary>
        /// The seed host, chosen to differ from the host a test adds, so the added rule is not a
        /// duplicate of the seed.
        /// </summary>
        const string OtherHost = "/bin/cat";

        #region Adding, modifying and deleting through the page

        /// <summary>
        /// One rule is seeded for OtherHost and one is added for Host through the page. Both the
        /// grid and the rule file must then hold two rules, and the added one must carry the
        /// editor's values.
        /// </summary>
        [Theory]
        [InlineData("launched")]
        [InlineData("terminated")]
        [InlineData("modified")]
        [InlineData("registry")]
        [InlineData("hook")]
        public void RuleAddedOnThePageIsWrittenToItsRuleFile(string kind)
        {
            DecisionTests.ClearRules();
            RuleEntry other = Seed(kind, OtherHost);
            using (RulePage page = new RulePage(kind))
            using (DialogAnswer answer = new DialogAnswer(dialog =>
                {
                    // Only process-pair pages have a subject box.
                    Fill(dialog, Host, page.HasSubject ? Subject : null);
                    Find<TextBox>(dialog, "tbRuleNotes").Text = "added";
                    Find<Button>(dialog, "btnOK").PerformClick();
                }))
            {
                page.Page.AddNew();
                answer.Verify();
                Assert.Equal(2, page.Grid.Rows.Count);
            }

            IList<RuleEntry> rules = RulesInFile(kind);
            Assert.Equal(2, rules.Count);
            // The file's order is not relied on; the added rule is whichever one does not carry
            // the seeded Id.
            RuleEntry added = rules[0].Id == other.Id ? rules[1] : rules[0];
            Assert.Equal(Host, added.HostDriveProcessName);
            Assert.Equal("added", added.RuleNotes);
            Assert.True(added.RuleAllowed);
            // Only pair kinds have a subject, so the cast is made only for them.
            if (HasSubjectFor(Helper(kind)))
            {
                Assert.Equal(Subject, ((BaseProcessPairRuleEntry)added).SubjectDriveProcessName);
            }
        }

        /// <summary>
        /// The editor opened on the seeded rule shows its host. Clearing the allowed box and
        /// changing the notes must rewrite that same rule, keeping its Id, rather than add a new
        /// one.
        /// </summary>
        [Theory]
        [InlineData("launched")]
        [InlineData("registry")]
        public void RuleModifiedOnThePageIsWrittenToItsRuleFile(string kind)
        {
            DecisionTests.ClearRules();
            RuleEntry seeded = Seed(kind, Host);
            using (RulePage page = new RulePage(kind))
            using (DialogAnswer answer = new DialogAnswer(dialog =>
                {
                    Assert.Equal(Host, Find<TextBox>(dialog, "tbHost").Text);
                    Find<CheckBox>(dialog, "chkRuleAllowed").Checked = false;
                    Find<TextBox>(dialog, "tbRuleNotes").Text = "modified";
                    Find<Button>(dialog, "btnOK").PerformClick();
                }))
            {
                // The current cell is set on the first row so that ModifyExisting acts on the
                // seeded rule.
                page.Grid.CurrentCell = page.Grid.Rows[0].Cells[1];
                page.Page.ModifyExisting();
                answer.Verify();
            }

            IList<RuleEntry> rules = RulesInFile(kind);
            Assert.Single(rules);
            Assert.Equal(seeded.Id, rules[0].Id);
            Assert.False(rules[0].RuleAllowed);
            Assert.Equal("modified", rules[0].RuleNotes);
            Assert.Equal(Host, rules[0].HostDriveProcessName);
        }

        /// <summary>
        /// Deleting the only rule, with Yes given to the confirmation, empties the grid. The rule
        /// file is kept, now holding no rules.
        /// </summary>
        [Theory]
        [InlineData("launched")]
        [InlineData("registry")]
        public void RuleDeletedOnThePageLeavesItsRuleFile(string kind)
        {
            DecisionTests.ClearRules();
            Seed(kind, Host);
            using (RulePage page = new RulePage(kind))
            using (DialogAnswer answer = new DialogAnswer(question => question.DialogResult = DialogResult.Yes))
            {
                page.Grid.CurrentCell = page.Grid.Rows[0].Cells[1];
                page.Page.DeleteExisting();
                answer.Verify();
                Assert.Equal(0, page.Grid.Rows.Count);
            }

            Assert.True(File.Exists(RuleFile(kind)));
            Assert.Empty(RulesInFile(kind));
        }

        /// <summary>
        /// Pressing OK with the same host and subject as the seeded rule raises a warning box,
        /// which is answered OK. The editor stays open and is then cancelled, so the file still
        /// holds only the seed.
        /// </summary>
        [Theory]
        [InlineData("launched")]
        [InlineData("registry")]
        public void DuplicateRuleIsRefusedByTheEditor(string kind)
        {
            DecisionTests.ClearRules();
            Seed(kind, Host);
            using (RulePage page = new RulePage(kind))
            using (DialogAnswer answer = new DialogAnswer(dialog =>
                {
                    Fill(dialog, Host, page.HasSubject ? Subject : null);
                    using (DialogAnswer warning = new DialogAnswer(box => box.DialogResult = DialogResult.OK))
                    {
                        Find<Button>(dialog, "btnOK").PerformClick();
                        warning.Verify();
                    }
                    // Still visible after OK shows that the editor refused to close on the
                    // duplicate.
                    Assert.True(dialog.Visible);
                    dialog.DialogResult = DialogResult.Cancel;
                }))
            {
                // The context finds the seeded rule for Host and none for OtherHost before
                // anything is added.
                Assert.Single(page.Context.GetRulesFor(Item(Host), Item(Subject)));
                Assert.Empty(page.Context.GetRulesFor(Item(OtherHost), Item(Subject)));
                page.Page.AddNew();
                answer.Verify();
            }

            Assert.Single(RulesInFile(kind));
        }

        /// <summary>
        /// With no rows there is nothing to modify. DoEvents gives any dialog a chance to appear,
        /// and the callback must never have run.
        /// </summary>
        [Theory]
        [InlineData("launched")]
        [InlineData("registry")]
        public void ModifyOnAnEmptyPageDoesNothing(string kind)
        {
            DecisionTests.ClearRules();
            using (RulePage page = new RulePage(kind))
            using (DialogAnswer answer = new DialogAnswer(dialog => { }))
            {
                page.Page.ModifyExisting();
                Application.DoEvents();
                Assert.False(answer.Answered);
            }
        }

        [Fact]
        public void RuleMadeOnThePageDecidesTheDriversRequest()
        {
            DecisionTests.ClearRules();
            using (RulePage page = new RulePage("launched"))
            using (DialogAnswer answer = new DialogAnswer(dialog =>
                {
                    Fill(dialog, "/usr/bin/bash", "/usr/bin/head");
                    Find<Button>(dialog, "btnOK").PerformClick();
                }))
            {
                page.Page.AddNew();
                answer.Verify();
            }

            // Without a rule this mode blocks the launch, and asks no one.
            RequestLoopTests.SetModes(DesktopConsts.AntiHookRunningModes.Normal, DesktopConsts.AntiHookSecurityModes.HighSecurity);
            // The rule made on the page is the only reason this launch is allowed.
            Assert.True(RequestLoopTests.Intercept("CreateProcess", "/usr/bin/bash", "/usr/bin/head"));
        }

        /// <summary>
        /// Reading the rule file must not make the page reload. Messages are pumped for about one
        /// second, 20 times 50 ms, so any file watcher event would be handled, and the grid must
        /// still show the same DataSource object.
        /// </summary>
        [Theory]
        [InlineData("launched")]
        [InlineData("registry")]
        public void ReadingTheRuleFileDoesNotReloadThePage(string kind)
        {
            DecisionTests.ClearRules();
            Seed(kind, Host);
            using (RulePage page = new RulePage(kind))
            {
                object shown = page.Grid.DataSource;
                File.ReadAllBytes(RuleFile(kind));
                for (int i = 0; i < 20; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                }
                Assert.Same(shown, page.Grid.DataSource);
            }
        }

        #endregion

        #region Captions of the editor

        [Theory]
        [InlineData("launched", "Allow host application [sh] to launch any program")]
        [InlineData("terminated", "Allow host application [sh] to terminate any program")]
        [InlineData("modified", "Allow host application [sh] to modify any program")]
        public void AllowCaptionFollowsTheRulesAllSubjectsBox(string kind, string caption)
        {
            // The rule is made for all subjects, and the caption shows the host's file name in
            // brackets, "[sh]" for this path.
            RuleEntry rule = Rule(kind, Item(@"C:\bin\sh"), true);
            using (FormSingleRuleEditor form = new FormSingleRuleEditor(Helper(kind).CreateInstanceOfEntryEditor(rule)))
            {
                form.Show();
                Assert.True(Find<CheckBox>(form, "chkAllowHostForAllSubjects").Checked);
                Assert.Equal(caption, Find<CheckBox>(form, "chkRuleAllowed").Text);
            }
        }

        [Theory]
        [InlineData("launched", "Allow host application to launch a program")]
        [InlineData("terminated", "Allow host application to terminate a program")]
        [InlineData("modified", "Allow host application to modify a program")]
        public void HostWithoutDescriptionIsLeftOutOfTheAllowCaption(string kind, string caption)
        {
            // A ProcessItem with only a folder path and empty fields reports "[Not available]" as
            // its description, and the caption then leaves out the bracketed name.
            ProcessItem nameless = new ProcessItem(@"C:\bin\", string.Empty, string.Empty, string.Empty, string.Empty);
            Assert.Equal("[Not available]", nameless.ShortFileDescription);
            EntryEditor editor = Helper(kind).CreateInstanceOfEntryEditor(Rule(kind, nameless, false));
            Assert.Equal(caption, editor.GetTextForAllowCheckBox(true, false));
        }

        #endregion

        #region Helpers

        /// <summary>
        /// A rule page as the main window holds it: docked in a panel of a shown window.
        /// </summary>
        sealed class RulePage : IDisposable
        {
            readonly Form _host;
            public readonly FormBaseTabPage Page;
            public readonly ContextHelper Context;

            /// <summary>
            /// Builds a shown 800 by 500 window with a panel that fills it, and initialises the
            /// page into that panel. The final DoEvents lets the page finish loading before a test
            /// uses its grid.
            /// </summary>
            public RulePage(string kind)
            {
                _host = new Form();
                _host.Size = new System.Drawing.Size(800, 500);
                Panel content = new Panel();
                content.Dock = DockStyle.Fill;
                _host.Controls.Add(content);
                _host.Show();

                Context = Helper(kind);
                // A pair page is used when the helper is a ProcessPairContextHelper, and the
                // host-only editor otherwise.
                Page = HasSubjectFor(Context) ? (FormBaseTabPage)new FormProcessPair() : new FormHostEditor();
                Page.Initialise(content, _host, Context, null, null);
                Page.Visible = true;
                Application.DoEvents();
            }

            public bool HasSubject
            {
                get { return HasSubjectFor(Context); }
            }

            public DataGridView Grid
            {
                get { return Page.GetCurrentGridView(); }
            }

            /// <summary>
            /// The page's watcher lives as long as the page in the program; here it is stopped, so
            /// later tests writing the file do not call into a closed page.
            /// </summary>
            public void Dispose()
            {
                // Reaches the page's private watcher field by its name through reflection; if that
                // field is renamed, GetField returns null and Dispose throws.
                FieldInfo field = Page.GetType().GetField("_fileSystemWatcher", BindingFlags.NonPublic | BindingFlags.Instance);
                FileSystemWatcher watcher = (FileSystemWatcher)field.GetValue(Page);
                watcher.EnableRaisingEvents = false;
                watcher.Dispose();
                // The window is disposed only after its watcher has stopped raising events.
                _host.Dispose();
            }
        }

        static bool HasSubjectFor(ContextHelper context)
        {
            return context is ProcessPairContextHelper;
        }

        /// <summary>
        /// The subject is set before the host, so the editor sees a complete rule when the host
        /// change makes it read the form.
        /// </summary>
        static void Fill(Form dialog, string host, string subject)
        {
            // A null subject means a host-only page, whose editor has no subject box.
            if (subject != null)
            {
                Find<TextBox>(dialog, "tbSubject").Text = subject;
            }
            Find<TextBox>(dialog, "tbHost").Text = host;
            // OK must be enabled once the required fields are filled in.
            Assert.True(Find<Button>(dialog, "btnOK").Enabled);
        }

        /// <summary>
        /// Only the path is set; every other field of the item is empty.
        /// </summary>
        static ProcessItem Item(string path)
        {
            return new ProcessItem(path, string.Empty, string.Empty, string.Empty, string.Empty);
        }

        static ContextHelper Helper(string kind)
        {
            switch (kind)
            {
                case "launched": return new LaunchedProcessContextHelper();
                case "terminated": return new TerminatedProcessContextHelper();
                case "modified": return new ModifiedProcessContextHelper();
                case "registry": return new RegistryContextHelper();
                default: return new WindowsHookContextHelper();
            }
        }

        /// <summary>
        /// Every rule built here has the notes "seeded", both timestamps set to now and Subject as
        /// its subject. Registry and hook rules take no subject and always pass true where the pair
        /// kinds pass forAllSubjects.
        /// </summary>
        static RuleEntry Rule(string kind, ProcessItem host, bool forAllSubjects)
        {
            DateTime now = DateTime.Now;
            ProcessItem subject = Item(Subject);
            switch (kind)
            {
                case "launched": return new LaunchedProcessRuleEntry(true, true, forAllSubjects, host, "seeded", now, now, subject);
                case "terminated": return new TerminatedProcessRuleEntry(true, true, forAllSubjects, host, "seeded", now, now, subject);
                case "modified": return new ModifiedProcessRuleEntry(true, true, forAllSubjects, host, "seeded", now, now, subject);
                case "registry": return new RegistryRuleEntry(true, true, true, host, "seeded", now, now);
                default: return new WindowsHookRuleEntry(true, true, true, host, "seeded", now, now);
            }
        }

        /// <summary>
        /// Writes one rule for the host to the page's rule file and reloads the cache from it.
        /// </summary>
        static RuleEntry Seed(string kind, string host)
        {
            // Seeded rules are made for one subject only, not for all subjects.
            RuleEntry rule = Rule(kind, Item(host), false);
            ContextHelper context = Helper(kind);
            // The write must succeed, or the test stops here before the page opens.
            Assert.True(context.SubmitRules(new List<RuleEntry> { rule }, false));
            context.GetBindingSource(true);
            return rule;
        }

        static string RuleFile(string kind)
        {
            // The rule file's name is derived from the rule entry type behind the kind's helper.
            return FileNameRuleEntry.GetFileName(Helper(kind).GetUnderlyingRuleEntryType());
        }

        /// <summary>
        /// Reads the current rules through Facade and copies them into a List of RuleEntry, so
        /// every kind is compared the same way.
        /// </summary>
        static IList<RuleEntry> RulesInFile(string kind)
        {
            switch (kind)
            {
                case "launched": return new List<RuleEntry>(Facade.Instance.GetRules<LaunchedProcessRuleEntry>(true));
                case "terminated": return new List<RuleEntry>(Facade.Instance.GetRules<TerminatedProcessRuleEntry>(true));
                case "modified": return new List<RuleEntry>(Facade.Instance.GetRules<ModifiedProcessRuleEntry>(true));
                case "registry": return new List<RuleEntry>(Facade.Instance.GetRules<RegistryRuleEntry>(true));
                default: return new List<RuleEntry>(Facade.Instance.GetRules<WindowsHookRuleEntry>(true));
            }
        }

        #endregion
    }
}
