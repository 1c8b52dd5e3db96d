/*
 * Start screen with two buttons. One opens the reporter screen through the main form's screen
 * lookup, and the other opens the data-edit main screen. Back does nothing here.
 */
using System;
using System.Windows.Forms;

namespace at.zenterix.uwwtd2008.components
{
    /// <summary>
    /// The start screen: opens the reporter screen and the data screens.
    /// </summary>
    public class CtrlOpener : UWWTDBaseCtrl
    {
        private Label labTitle;
        private Button butReporter;
        private Button butData;

        public CtrlOpener()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The start screen has nothing to go back to.
        /// </summary>
        public override void OnBackButtonClick()
        {
        }

        private void OnReporterClick(object sender, EventArgs e)
        {
            UWWTD2008MainForm main = UWWTD2008MainForm.getMainForm(this);
            main.OpenScreen(main.Screen<CtrlReporterEdit>(), this);
        }

        private void OnDataClick(object sender, EventArgs e)
        {
            // Uses the same main-form call that CtrlCollectionEdit falls back to, not OpenScreen.
            UWWTD2008MainForm.getMainForm(this).OpenDataEditMain();
        }

        private void InitializeComponent()
        {
            this.labTitle = new System.Windows.Forms.Label();
            this.butReporter = new System.Windows.Forms.Button();
            this.butData = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labTitle
            // 
            this.labTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
            this.labTitle.Location = new System.Drawing.Point(30, 30);
            this.labTitle.Name = "labTitle";
            this.labTitle.AutoSize = true;
            this.labTitle.Text = "Urban Waste Water Treatment Directive - Reporting";
            // 
            // butReporter
            // 
            this.butReporter.Location = new System.Drawing.Point(30, 90);
            this.butReporter.Name = "butReporter";
            this.butReporter.Size = new System.Drawing.Size(300, 30);
            this.butReporter.Text = "Reporter, report periods and contacts";
            this.butReporter.Click += new System.EventHandler(this.OnReporterClick);
            // 
            // butData
            // 
            this.butData.Location = new System.Drawing.Point(30, 130);
            this.butData.Name = "butData";
            this.butData.Size = new System.Drawing.Size(300, 30);
            this.butData.Text = "Data of the current report period";
            this.butData.Click += new System.EventHandler(this.OnDataClick);
            // 
            // CtrlOpener
            // 
            this.Controls.Add(this.labTitle);
            this.Controls.Add(this.butReporter);
            this.Controls.Add(this.butData);
            this.Name = "CtrlOpener";
            this.Size = new System.Drawing.Size(800, 600);
            this.ResumeLayout(false);
        }
    }
}
