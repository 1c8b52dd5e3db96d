/*
 * Hub for the report period's data screens. Each button opens one screen through the main form and
 * passes this screen along. Back returns to the start screen.
 */
using System;
using System.Windows.Forms;

namespace at.zenterix.uwwtd2008.components
{
    /// <summary>
    /// The screen from which the data screens of the current report period open.
    /// </summary>
    public class CtrlDataEditMain : UWWTDBaseCtrl
    {
        private Label labTitle;
        private Button butReceivingAreas;
        private Button butAgglomerations;
        private Button butUwwtps;

        public CtrlDataEditMain()
        {
            InitializeComponent();
        }

        public override void OnBackButtonClick()
        {
            // Replaces the base handling, so Back always lands on the start screen.
            UWWTD2008MainForm.getMainForm(this).OpenOpenerWindow();
        }

        private void OnReceivingAreasClick(object sender, EventArgs e)
        {
            UWWTD2008MainForm main = UWWTD2008MainForm.getMainForm(this);
            // Screen<T>() supplies the screen instance and OpenScreen shows it, with this screen
            // as the second argument.
            main.OpenScreen(main.Screen<CtrlReceivingAreasList>(), this);
        }

        private void OnAgglomerationsClick(object sender, EventArgs e)
        {
            UWWTD2008MainForm main = UWWTD2008MainForm.getMainForm(this);
            main.OpenScreen(main.Screen<CtrlAgglomerationsEdit>(), this);
        }

        private void OnUwwtpsClick(object sender, EventArgs e)
        {
            UWWTD2008MainForm.getMainForm(this).OpenUWWTDEdit(this);
        }

        private void InitializeComponent()
        {
            this.labTitle = new System.Windows.Forms.Label();
            this.butReceivingAreas = new System.Windows.Forms.Button();
            this.butAgglomerations = new System.Windows.Forms.Button();
            this.butUwwtps = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labTitle
            // 
            this.labTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
            this.labTitle.Location = new System.Drawing.Point(30, 30);
            this.labTitle.Name = "labTitle";
            this.labTitle.AutoSize = true;
            this.labTitle.Text = "Data of the report period";
            // 
            // butReceivingAreas
            // 
            this.butReceivingAreas.Location = new System.Drawing.Point(30, 90);
            this.butReceivingAreas.Name = "butReceivingAreas";
            this.butReceivingAreas.Size = new System.Drawing.Size(300, 30);
            this.butReceivingAreas.Text = "Receiving areas Art. 5(8) / 5(4)";
            this.butReceivingAreas.Click += new System.EventHandler(this.OnReceivingAreasClick);
            // 
            // butAgglomerations
            // 
            this.butAgglomerations.Location = new System.Drawing.Point(30, 130);
            this.butAgglomerations.Name = "butAgglomerations";
            this.butAgglomerations.Size = new System.Drawing.Size(300, 30);
            this.butAgglomerations.Text = "Agglomerations";
            this.butAgglomerations.Click += new System.EventHandler(this.OnAgglomerationsClick);
            // 
            // butUwwtps
            // 
            this.butUwwtps.Location = new System.Drawing.Point(30, 170);
            this.butUwwtps.Name = "butUwwtps";
            this.butUwwtps.Size = new System.Drawing.Size(300, 30);
            this.butUwwtps.Text = "UWWTPs and discharge points";
            this.butUwwtps.Click += new System.EventHandler(this.OnUwwtpsClick);
            // 
            // CtrlDataEditMain
            // 
            this.Controls.Add(this.labTitle);
            this.Controls.Add(this.butReceivingAreas);
            this.Controls.Add(this.butAgglomerations);
            this.Controls.Add(this.butUwwtps);
            this.Name = "CtrlDataEditMain";
            this.Size = new System.Drawing.Size(800, 600);
            this.ResumeLayout(false);
        }
    }
}
