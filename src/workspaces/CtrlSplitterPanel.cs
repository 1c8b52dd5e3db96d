using System;
using System.Data;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using at.zenterix.uwwtd2008.components;
using at.zenterix.uwwtd2008.DataAccess;
using at.zenterix.uwwtd2008.Items;

namespace at.zenterix.uwwtd2008.workspaces
{
    /// <summary>
    /// The main window's work area: on the left the Back button and the member state of the
    /// current report period, on the right the screen shown. All screens share this panel's data
    /// set, which holds the current report period's data.
    /// </summary>
    public class CtrlSplitterPanel : UserControl
    {
        private SplitContainer splitContainer;
        private Button butBack;
        private Label labMemberState;
        private UWWTDBaseCtrl content = null;
        private DataSet dataSet = null;

        public CtrlSplitterPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the screen in the right part, in its own size (scrolled where the part is smaller),
        /// hands it the shared data set (when a report period is current) and opens it.
        /// </summary>
        public void setContentPane(UWWTDBaseCtrl ctrl)
        {
            content = ctrl;
            splitContainer.Panel2.Controls.Clear();
            ctrl.Location = new System.Drawing.Point(0, 0);
            splitContainer.Panel2.Controls.Add(ctrl);
            if (dataSet != null)
            {
                ctrl.PerformDataBinding(dataSet);
            }
            ctrl.OpenForm();
            ParseAsOnDotNet(ctrl);
        }

        /// <summary>
        /// Mono's Binding converts a box's text with the column type's converter, which refuses
        /// empty text and group separators ("500,000") and so keeps the focus in the box; for an
        /// emptied date box it writes DateTime.MinValue. As on .NET, every binding of the screen
        /// parses empty text for a type other than text as DBNull, and a number's text with
        /// NumberStyles.Any in the current culture.
        /// </summary>
        private static void ParseAsOnDotNet(Control control)
        {
            foreach (Binding binding in control.DataBindings)
            {
                binding.Parse -= ParseText;
                binding.Parse += ParseText;
            }
            foreach (Control child in control.Controls) ParseAsOnDotNet(child);
        }

        private static void ParseText(object sender, ConvertEventArgs e)
        {
            string text = e.Value as string;
            if (text == null || e.DesiredType == typeof(string)) return;
            MethodInfo parse = e.DesiredType.GetMethod("Parse", new[] { typeof(string), typeof(NumberStyles), typeof(IFormatProvider) });
            if (text == "") e.Value = DBNull.Value;
            else if (parse != null) e.Value = parse.Invoke(null, new object[] { text, NumberStyles.Any, CultureInfo.CurrentCulture });
        }

        public void setMemberState(string name)
        {
            labMemberState.Text = name == null ? "" : name;
        }

        /// <summary>
        /// Starts a new data set for the current report period, so every screen loads its tables
        /// anew; it holds the member state's big cities and the period's receiving areas, which
        /// screens read without loading them. The screen shown is bound to the new set.
        /// </summary>
        public void UpdateDataSet()
        {
            ReportPeriod rep = UWWTDBaseCtrl.CurrentRep;
            if (rep == null)
            {
                dataSet = null;
                return;
            }
            DataAccessFactory factory = DataAccessFactory.Instance;
            DataSet ds = new DataSet();
            IDbConnection conn = factory.GetConnection();
            try
            {
                IDbCommand cmd = factory.CreateCommand("SELECT * FROM T_BigCity WHERE bigCountryCode = ?", conn);
                cmd.Parameters.Add(factory.CreateParameter("@bigCountryCode", DbType.String, 4, "bigCountryCode", rep.Reporter.State.Key));
                factory.FillDataAdapter(factory.CreateDataAdapter(cmd), ds, "t_bigcity");
                cmd = factory.CreateCommand("SELECT * FROM T_ReceivingAreas WHERE repID = ?", conn);
                cmd.Parameters.Add(factory.CreateParameter("@repID", DbType.Int32, 0, "repID", (int)rep.RepID));
                factory.FillDataAdapter(factory.CreateDataAdapter(cmd), ds, "t_receivingareas");
            }
            finally
            {
                conn.Close();
            }
            dataSet = ds;
            if (content != null && UWWTD2008MainForm.getMainForm(this) != null)
            {
                setContentPane(content);
            }
        }

        /// <summary>
        /// Reloads the links between UWWTPs and agglomerations of the given data set.
        /// </summary>
        public void updateUWWAggloTable(DataSet dataSet)
        {
            IDbConnection conn = DataAccessFactory.Instance.GetConnection();
            try
            {
                UWWTD2008MainForm.getMainForm(this).Screen<CtrlAgglomerationsEdit>().UpdateUwwAgglo(dataSet, conn);
            }
            finally
            {
                conn.Close();
            }
        }

        private void OnBackClick(object sender, EventArgs e)
        {
            if (content != null)
            {
                content.OnBackButtonClick();
            }
        }

        private void InitializeComponent()
        {
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.butBack = new System.Windows.Forms.Button();
            this.labMemberState = new System.Windows.Forms.Label();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Panel1.Controls.Add(this.labMemberState);
            this.splitContainer.Panel1.Controls.Add(this.butBack);
            this.splitContainer.Panel2.AutoScroll = true;
            this.splitContainer.SplitterDistance = 140;
            // 
            // butBack
            // 
            this.butBack.Location = new System.Drawing.Point(10, 10);
            this.butBack.Name = "butBack";
            this.butBack.Size = new System.Drawing.Size(120, 28);
            this.butBack.Text = "Back";
            this.butBack.Click += new System.EventHandler(this.OnBackClick);
            // 
            // labMemberState
            // 
            this.labMemberState.Location = new System.Drawing.Point(10, 50);
            this.labMemberState.Name = "labMemberState";
            this.labMemberState.Size = new System.Drawing.Size(120, 40);
            // 
            // CtrlSplitterPanel
            // 
            this.Controls.Add(this.splitContainer);
            this.Name = "CtrlSplitterPanel";
            this.Size = new System.Drawing.Size(1000, 700);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
