using System;
using System.Collections.Generic;
using System.Data;
using at.zenterix.uwwtd2008.DataAccess;
using at.zenterix.uwwtd2008.Items;
using System.Windows.Forms;
using at.zenterix.uwwtd2008.components;
using at.zenterix.uwwtd2008.workspaces;

namespace at.zenterix.uwwtd2008
{
    /// <summary>
    /// The main window. Its splitter panel shows one screen at a time; the screens are made once
    /// and kept, so going back returns to a screen as it was left.
    /// </summary>
    public class UWWTD2008MainForm : Form
    {
        private static UWWTD2008MainForm instance = null;

        private CtrlSplitterPanel splitterPanel;
        private MenuStrip mainMenu;
        private ToolStripMenuItem menuFile;
        private ToolStripMenuItem menuExit;
        private ToolStripMenuItem menuData;
        private ToolStripMenuItem menuExportText;
        private ToolStripMenuItem menuImportText;
        private ToolStripMenuItem menuExportXml;
        private ToolStripMenuItem menuImportXml;

        private Dictionary<Type, UWWTDBaseCtrl> screens = new Dictionary<Type, UWWTDBaseCtrl>();

        public UWWTD2008MainForm()
        {
            InitializeComponent();
            instance = this;
            if (UWWTDBaseCtrl.CurrentRep != null)
            {
                splitterPanel.setMemberState(UWWTDBaseCtrl.CurrentRep.Reporter.State.Value);
            }
            splitterPanel.UpdateDataSet();
            OpenOpenerWindow();
        }

        public static UWWTD2008MainForm Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The main form that the control sits in, or null.
        /// </summary>
        public static UWWTD2008MainForm getMainForm(Control control)
        {
            while (control != null && !(control is UWWTD2008MainForm))
            {
                control = control.Parent;
            }
            return control as UWWTD2008MainForm;
        }

        public CtrlSplitterPanel getSplitterPanel()
        {
            return splitterPanel;
        }

        /// <summary>
        /// Shows the start screen.
        /// </summary>
        public void OpenOpenerWindow()
        {
            OpenScreen(Screen<CtrlOpener>(), null);
        }

        /// <summary>
        /// Shows the screen from which the data screens open.
        /// </summary>
        public void OpenDataEditMain()
        {
            OpenScreen(Screen<CtrlDataEditMain>(), Screen<CtrlOpener>());
        }

        public void OpenUWWTDEdit(UWWTDBaseCtrl caller)
        {
            OpenScreen(Screen<CtrlUWWTDEdit>(), caller);
        }

        public void OpenEditBigCity(UWWTDBaseCtrl caller)
        {
            OpenScreen(Screen<CtrlBigCityEdit>(), caller);
        }

        public void OpenEditCollection(UWWTDBaseCtrl caller)
        {
            OpenScreen(Screen<CtrlCollectionEdit>(), caller);
        }

        /// <summary>
        /// The screen of that type, made when it is first needed and kept until the window closes.
        /// </summary>
        public T Screen<T>() where T : UWWTDBaseCtrl, new()
        {
            UWWTDBaseCtrl screen;
            if (!screens.TryGetValue(typeof(T), out screen))
            {
                screen = new T();
                screens[typeof(T)] = screen;
            }
            return (T)screen;
        }

        /// <summary>
        /// Shows the screen; Back on it returns to the caller.
        /// </summary>
        public void OpenScreen(UWWTDBaseCtrl screen, UWWTDBaseCtrl caller)
        {
            screen.PrevControl = caller;
            splitterPanel.setContentPane(screen);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (UWWTDBaseCtrl screen in screens.Values) screen.Dispose();
                if (instance == this) instance = null;
            }
            base.Dispose(disposing);
        }

        private void OnExit(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Mono validates every control of the window before it closes and cancels the close on
        /// the first failure, without a message; .NET validates only the focused control. The
        /// window closes from every screen.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            e.Cancel = false;
            base.OnFormClosing(e);
        }

        /// <summary>
        /// The current report period's row of the reporter data set; without a current period the
        /// user is told so and null is returned.
        /// </summary>
        private DataRow CurrentPeriodRow()
        {
            if (UWWTDBaseCtrl.CurrentRep == null)
            {
                MessageBox.Show(this, "Please select a valid ReportPeriod first", "No ReportPeriod selected", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            return DataAccessFactory.Instance.getRepPeridodforRepID((int)UWWTDBaseCtrl.CurrentRep.RepID);
        }

        /// <summary>
        /// Asks for the folder or file of an import or export of the current period, runs it and
        /// shows its counts and log; after an import the screens load the period's data anew.
        /// Without a current period the user is told so before any dialog.
        /// </summary>
        private void Transfer(string title, bool import, Func<string> ask, Func<ReportTransfer, string, LoggingClass> run)
        {
            DataRow period = CurrentPeriodRow();
            if (period == null) return;
            string path = ask();
            if (path == null) return;
            try
            {
                LoggingClass log = run(new ReportTransfer(period), path);
                if (import) splitterPanel.UpdateDataSet();
                LoggingDialog dlg = new LoggingDialog();
                dlg.setLog(title, log);
                dlg.ShowDialog(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, title + " failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private string AskFolder(string description)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            dlg.Description = description;
            return dlg.ShowDialog(this) == DialogResult.OK ? dlg.SelectedPath : null;
        }

        private string AskFile(FileDialog dlg)
        {
            dlg.Filter = "XML report (*.xml)|*.xml|All files (*.*)|*.*";
            return dlg.ShowDialog(this) == DialogResult.OK ? dlg.FileName : null;
        }

        private void OnExportText(object sender, EventArgs e)
        {
            Transfer("Export text files", false, () => AskFolder("Folder for the text files of the report period"), (t, folder) => t.ExportText(folder));
        }

        private void OnImportText(object sender, EventArgs e)
        {
            Transfer("Import text files", true, () => AskFolder("Folder that holds the text files to import"), (t, folder) => t.ImportText(folder));
        }

        private void OnExportXml(object sender, EventArgs e)
        {
            Transfer("Export XML report", false, () => AskFile(new SaveFileDialog()), (t, file) => t.ExportXml(file));
        }

        private void OnImportXml(object sender, EventArgs e)
        {
            Transfer("Import XML report", true, () => AskFile(new OpenFileDialog()), (t, file) => t.ImportXml(file));
        }

        private void InitializeComponent()
        {
            this.splitterPanel = new at.zenterix.uwwtd2008.workspaces.CtrlSplitterPanel();
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.menuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuData = new System.Windows.Forms.ToolStripMenuItem();
            this.menuExportText = new System.Windows.Forms.ToolStripMenuItem();
            this.menuImportText = new System.Windows.Forms.ToolStripMenuItem();
            this.menuExportXml = new System.Windows.Forms.ToolStripMenuItem();
            this.menuImportXml = new System.Windows.Forms.ToolStripMenuItem();
            this.mainMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitterPanel
            // 
            this.splitterPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitterPanel.Name = "splitterPanel";
            // 
            // mainMenu
            // 
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.menuFile, this.menuData });
            this.mainMenu.Name = "mainMenu";
            // 
            // menuFile
            // 
            this.menuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.menuExit });
            this.menuFile.Name = "menuFile";
            this.menuFile.Text = "&File";
            // 
            // menuExit
            // 
            this.menuExit.Name = "menuExit";
            this.menuExit.Text = "E&xit";
            this.menuExit.Click += new System.EventHandler(this.OnExit);
            // 
            // menuData
            // 
            this.menuData.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.menuExportText, this.menuImportText, this.menuExportXml, this.menuImportXml });
            this.menuData.Name = "menuData";
            this.menuData.Text = "&Import / Export";
            // 
            // menuExportText
            // 
            this.menuExportText.Name = "menuExportText";
            this.menuExportText.Text = "Export text files...";
            this.menuExportText.Click += new System.EventHandler(this.OnExportText);
            // 
            // menuImportText
            // 
            this.menuImportText.Name = "menuImportText";
            this.menuImportText.Text = "Import text files...";
            this.menuImportText.Click += new System.EventHandler(this.OnImportText);
            // 
            // menuExportXml
            // 
            this.menuExportXml.Name = "menuExportXml";
            this.menuExportXml.Text = "Export XML report...";
            this.menuExportXml.Click += new System.EventHandler(this.OnExportXml);
            // 
            // menuImportXml
            // 
            this.menuImportXml.Name = "menuImportXml";
            this.menuImportXml.Text = "Import XML report...";
            this.menuImportXml.Click += new System.EventHandler(this.OnImportXml);
            // 
            // UWWTD2008MainForm
            // 
            this.ClientSize = new System.Drawing.Size(1024, 740);
            this.Controls.Add(this.splitterPanel);
            this.Controls.Add(this.mainMenu);
            this.MainMenuStrip = this.mainMenu;
            this.Name = "UWWTD2008MainForm";
            this.Text = "UWWTD 2008 Reporting";
            this.mainMenu.ResumeLayout(false);
            this.mainMenu.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
