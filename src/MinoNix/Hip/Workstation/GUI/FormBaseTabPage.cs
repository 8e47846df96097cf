/*
 * Turns a form into a page that another form embeds. Initialise makes the form a borderless child
 * control that fills the given parent and starts hidden. It also stores the host form, context,
 * data client and button-update callback for subclasses to use. Subclasses override the virtual
 * grid, menu, edit, apply and help-topic members, whose defaults do nothing, return null, report
 * that Apply exists and report that no reload is needed. F1 and ShowHelp both open the product
 * help file, at the page's topic when one is set.
 */
using System;
using System.Windows.Forms;
using MinoNix.Enforce.Desktop.RegistrationClient;
using MinoNix.Hip.Globals;
namespace MinoNix.Hip.Workstation.GUI
{
    public class FormBaseTabPage : Form
    {
        private System.ComponentModel.IContainer components;
        protected System.Windows.Forms.ToolStrip toolStripHeader;
        protected System.Windows.Forms.ToolStripLabel toolStripLabelTitle;

        private Form _host;
        /// <summary>
        /// How much larger the host was than this page when Initialise ran.
        /// </summary>
        private int _widthDelta;
        private int _heightDelta;

        protected ContextHelper _context;
        /// <summary>
        /// Subclasses raise this when their rows change so the host can refresh its editor buttons.
        /// It may be null.
        /// </summary>
        protected EventHandler<GuiNeedsToUpdateEditorButtonsEventArgs> _guiNeedsToUpdateEditorButtons;
        protected DesktopDataClient _service;

        #region Windows Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormBaseTabPage));
            this.toolStripHeader = new System.Windows.Forms.ToolStrip();
            this.toolStripLabelTitle = new System.Windows.Forms.ToolStripLabel();
            this.toolStripHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripHeader
            // 
            this.toolStripHeader.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelTitle});
            this.toolStripHeader.Location = new System.Drawing.Point(0, 0);
            this.toolStripHeader.Name = "toolStripHeader";
            this.toolStripHeader.Size = new System.Drawing.Size(292, 25);
            this.toolStripHeader.TabIndex = 0;
            this.toolStripHeader.Text = "toolStrip1";
            // 
            // toolStripLabelTitle
            // 
            this.toolStripLabelTitle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripLabelTitle.Name = "toolStripLabelTitle";
            this.toolStripLabelTitle.Size = new System.Drawing.Size(90, 22);
            this.toolStripLabelTitle.Text = "PageLabel";
            // 
            // FormBaseTabPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Controls.Add(this.toolStripHeader);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormBaseTabPage";
            this.Text = "FormBaseTabPage";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.FormBaseTabPage_HelpRequested);
            this.toolStripHeader.ResumeLayout(false);
            this.toolStripHeader.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public FormBaseTabPage()
        {
            InitializeComponent();
        }

        public virtual void Initialise(Control parent, Form host, ContextHelper context, EventHandler<GuiNeedsToUpdateEditorButtonsEventArgs> guiNeedsToUpdateEditorButtons, DesktopDataClient service)
        {
            _host = host;
            _context = context;
            _service = service;
            // Must be cleared before Parent is set, because Windows Forms will not add a top-level
            // form to another control.
            TopLevel = false;
            Parent = parent;
            FormBorderStyle = FormBorderStyle.None;
            Dock = DockStyle.Fill;
            // Example: a host of 800×600 and a page of 292×266 give deltas of 508 and 334, so the
            // next line sets 292×266 again. Dock.Fill then sizes the page to its parent.
            _widthDelta = host.Width - Width;
            _heightDelta = host.Height - Height;
            Size = new System.Drawing.Size(host.Width - _widthDelta, host.Height - _heightDelta);
            parent.Controls.Add(this);
            // Added hidden, so the page shows nothing until Visible is set elsewhere.
            Visible = false;
            _guiNeedsToUpdateEditorButtons = guiNeedsToUpdateEditorButtons;
        }

        public Form Host
        {
            get { return _host; }
        }

        /// <summary>
        /// These defaults suit a page with no grid, menu or edit actions.
        /// </summary>
        public virtual DataGridView GetCurrentGridView()
        {
            return null;
        }

        public virtual ContextMenuStrip GetCurrentContextMenuStrip()
        {
            return null;
        }

        public virtual void AddNew()
        {

        }

        public virtual void ModifyExisting()
        {

        }

        public virtual void DeleteExisting()
        {

        }

        public virtual void ApplyChanges()
        {

        }

        public virtual void BeforeDisplaying()
        {

        }

        public virtual bool MustReloadConfiguration
        {
            get
            {
                return false;
            }
        }

        public virtual bool HasApply
        {
            get
            {
                return true;
            }
        }

        public virtual string TabPageHelpTopic
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Shows the page's help, as F1 on the page does.
        /// </summary>
        public void ShowHelp()
        {
            // The handler ignores its event arguments, so an empty point is enough.
            FormBaseTabPage_HelpRequested(this, new HelpEventArgs(System.Drawing.Point.Empty));
        }

        private void FormBaseTabPage_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            try
            {
                string helpFilePath = ProductInformation.HelpFileName;
                // An empty topic opens the help file at its default page. Any other value
                // navigates to that topic.
                if (TabPageHelpTopic != string.Empty)
                {
                    Help.ShowHelp(null, helpFilePath, HelpNavigator.Topic, TabPageHelpTopic);
                }
                else
                {
                    Help.ShowHelp(null, helpFilePath);
                }
            }
            catch (Exception ex)
            {
                // A failure to open help is reported in a message box instead of being thrown out
                // of the F1 handler.
                MessageBox.Show(this, ex.Message, ProductInformation.DesktopTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

    }
}
