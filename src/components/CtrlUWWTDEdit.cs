/*
 * Edits the UWWTPs of the current report period in the shared data set and shows the discharge
 * points of the selected UWWTP. PerformDataBinding loads both tables once per data set, relates
 * them, binds the grid and detail fields, and hooks a filtered view of the discharge points to the
 * UWWTP position. Insert and edit stay in memory until Save; Delete writes at once. saveData
 * writes through a data adapter, adds agglomeration links for new linked rows, reloads the table,
 * then has the splitter panel refresh the link table.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace at.zenterix.uwwtd2008.components
{
    /// <summary>
    /// The UWWTPs of the current report period with the discharge points of the selected one.
    /// Opened from an agglomeration, a new UWWTP is linked to that agglomeration.
    /// </summary>
    public class CtrlUWWTDEdit : UWWTDBaseCtrl
    {
        public const String TNAME_UWWTDS = "uwwtds";
        public const String TNAME_DISCPOINTS = "t_dischargepoints";
        /// <summary>
        /// Checked with Contains before it is added, because a data set keeps its relations when
        /// this screen is bound to it again.
        /// </summary>
        public const String RNAME_UWWTD_DP = "r_dp_uwwtd_pos";
        /// <summary>
        /// The single "?" is filled by the repID parameter that CreateSelectCommand adds.
        /// </summary>
        public const String SELECT_UWWTDS = "SELECT * FROM T_UWWTPS WHERE repID = ?";

        private DataSet dataSet;
        /// <summary>
        /// A view over every discharge point; OnUwwtpChanged narrows it by RowFilter to the
        /// selected UWWTP.
        /// </summary>
        private DataView discPoints;

        private DataGridView gridUwwtps;
        private DataGridViewTextBoxColumn uwwCode;
        private DataGridViewTextBoxColumn uwwName;
        private Button cmdInsert;
        private Button cmdDelete;
        private Label labCode;
        private TextBox txtCode;
        private Label labName;
        private TextBox txtName;
        private Label labState;
        private ComboBox comboState;
        private Label labCollectingSystem;
        private ComboBox comboCollectingSystem;
        private LinkLabel linkSave;
        private DataGridView gridDischargePoints;
        private DataGridViewTextBoxColumn dcpCode;
        private DataGridViewTextBoxColumn dcpName;
        private Button cmdDischargePoints;

        public CtrlUWWTDEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The grid, the text boxes and the combo boxes all bind to (dataSet, "uwwtds"), so they
        /// share this one manager; it needs dataSet to be set.
        /// </summary>
        private CurrencyManager Uwwtps
        {
            get { return (CurrencyManager)BindingContext[dataSet, TNAME_UWWTDS]; }
        }

        /// <summary>
        /// Adds repID as the only parameter, read from CurrentRep at call time, so the SQL must
        /// hold exactly one placeholder.
        /// </summary>
        private IDbCommand CreateSelectCommand(string sql, IDbConnection conn)
        {
            IDbCommand cmd = mDataFactory.CreateCommand(sql, conn);
            cmd.Parameters.Add(mDataFactory.CreateParameter("@repID", DbType.Int32, 0, "repID", (int)CurrentRep.RepID));
            return cmd;
        }

        /// <summary>
        /// Reloads the discharge points of the report period in the given data set.
        /// </summary>
        public void UpdateDiscPoints(DataSet dataSet, IDbConnection conn)
        {
            mDataFactory.FillDataAdapter(mDataFactory.CreateDataAdapter(
                CreateSelectCommand("SELECT * FROM T_DischargePoints WHERE repID = ?", conn)), dataSet, TNAME_DISCPOINTS);
        }

        public override void PerformDataBinding(DataSet dataSet)
        {
            this.dataSet = dataSet;
            IDbConnection conn = mDataFactory.GetConnection();
            try
            {
                // Tables are loaded only once per data set, so coming back to this screen keeps
                // unsaved edits; a new data set from the splitter panel loads them again.
                if (!dataSet.Tables.Contains(TNAME_UWWTDS))
                {
                    mDataFactory.FillDataAdapter(mDataFactory.CreateDataAdapter(CreateSelectCommand(SELECT_UWWTDS, conn)), dataSet, TNAME_UWWTDS);
                }
                if (!dataSet.Tables.Contains(TNAME_DISCPOINTS))
                {
                    UpdateDiscPoints(dataSet, conn);
                }
            }
            finally
            {
                // Closed in finally, so a failing fill does not leave the connection open.
                conn.Close();
            }
            if (!dataSet.Relations.Contains(RNAME_UWWTD_DP))
            {
                // The relation is added after both fills because both tables must exist;
                // createConstraints is false, so discharge points whose uwwID matches no UWWTP are
                // allowed.
                dataSet.Relations.Add(new DataRelation(RNAME_UWWTD_DP, dataSet.Tables[TNAME_UWWTDS].Columns["uwwID"],
                    dataSet.Tables[TNAME_DISCPOINTS].Columns["uwwID"], false));
            }
            gridUwwtps.AutoGenerateColumns = false;
            gridUwwtps.DataSource = dataSet;
            gridUwwtps.DataMember = TNAME_UWWTDS;
            gridDischargePoints.AutoGenerateColumns = false;
            // Mono's related currency manager fails on an empty UWWTP list, so the grid shows a
            // view of the discharge points that follows the UWWTP position.
            discPoints = new DataView(dataSet.Tables[TNAME_DISCPOINTS]);
            gridDischargePoints.DataSource = discPoints;
            // Removing before adding keeps exactly one handler when this screen is bound again to
            // the same data set.
            Uwwtps.PositionChanged -= OnUwwtpChanged;
            Uwwtps.PositionChanged += OnUwwtpChanged;
            // Binding raises no PositionChanged, so the filter for the first position is set here.
            OnUwwtpChanged(this, null);
            // Each Clear comes before its Add, because binding the same property twice throws
            // ArgumentException.
            txtCode.DataBindings.Clear();
            txtCode.DataBindings.Add("Text", dataSet, TNAME_UWWTDS + ".uwwCode");
            txtName.DataBindings.Clear();
            txtName.DataBindings.Add("Text", dataSet, TNAME_UWWTDS + ".uwwName");
            comboState.DataBindings.Clear();
            // The list source and its members are set before the SelectedValue binding, so the
            // bound lovID can be matched to an item.
            comboState.DataSource = mDataFactory.getLovViewByKey("STAT");
            comboState.DisplayMember = "lovWert";
            comboState.ValueMember = "lovID";
            comboState.DataBindings.Add("SelectedValue", dataSet, TNAME_UWWTDS + ".uwwState");
            comboCollectingSystem.DataBindings.Clear();
            comboCollectingSystem.DataSource = mDataFactory.getUWWTPCONNValues();
            comboCollectingSystem.DisplayMember = "lovWert";
            comboCollectingSystem.ValueMember = "lovID";
            comboCollectingSystem.DataBindings.Add("SelectedValue", dataSet, TNAME_UWWTDS + ".uwwCollectingSystem");
        }

        private void OnUwwtpChanged(object sender, EventArgs e)
        {
            // Example: a current row with uwwID 17 gives the filter "uwwID = 17"; an empty list or
            // a row whose uwwID is still DBNull gives "uwwID = -1".
            object uwwID = Uwwtps.Position < 0 ? null : ((DataRowView)Uwwtps.Current)["uwwID"];
            discPoints.RowFilter = "uwwID = " + (uwwID == null || uwwID is DBNull ? "-1" : uwwID.ToString());
        }

        public override void OpenForm()
        {
            if (dataSet == null || CurrentRep == null)
            {
                MessageBox.Show(UWWTD2008MainForm.getMainForm(this), "Please select a valid ReportPeriod first", "No ReportPeriod selected", MessageBoxButtons.OK, MessageBoxIcon.Error);
                UWWTD2008MainForm.getMainForm(this).OpenDataEditMain();
            }
        }

        public override void OnBackButtonClick()
        {
            // Pushes an edit still pending in a text box into the row, so GetChanges sees it.
            Uwwtps.EndCurrentEdit();
            if (dataSet.Tables[TNAME_UWWTDS].GetChanges() != null)
            {
                if (!checkExitWithoutSave("UWWTPs")) return;
                // Only the UWWTP table is rolled back; discharge points are left as they are.
                dataSet.Tables[TNAME_UWWTDS].RejectChanges();
            }
            base.OnBackButtonClick();
        }

        /// <summary>
        /// A new UWWTP is active and its code starts with the member-state key; opened from a
        /// saved agglomeration, it belongs to that agglomeration.
        /// </summary>
        private void OnInsert(object sender, EventArgs e)
        {
            // PrevControl is an agglomeration screen only when this screen was opened from there;
            // any other previous screen makes a UWWTP without a link.
            CtrlAgglomerationsEdit agglo = PrevControl as CtrlAgglomerationsEdit;
            // A link row is later made by joining T_Agglomerations on aggID, which finds nothing
            // for an agglomeration that has not been stored yet.
            if (agglo != null && agglo.CurrentAggID >= 0 && agglo.CurrentDataSet.Tables[CtrlAgglomerationsEdit.TNAME_AGGLO]
                .Rows.Find(agglo.CurrentAggID).RowState == DataRowState.Added)
            {
                MessageBox.Show(this, "Please save the agglomeration first", "UWWTP", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            Uwwtps.EndCurrentEdit();
            DataRow newRow = dataSet.Tables[TNAME_UWWTDS].NewRow();
            newRow["repID"] = CurrentRep.RepID;
            newRow["uwwState"] = mDataFactory.getLovRowByKey("STAT", "1")["lovID"];
            newRow["uwwCode"] = CurrentRep.Reporter.State.Key;
            if (agglo != null && agglo.CurrentAggID >= 0)
            {
                newRow["aggID"] = agglo.CurrentAggID;
            }
            dataSet.Tables[TNAME_UWWTDS].Rows.Add(newRow);
            // Moving to the new last row shows it in the detail fields and sets the discharge
            // point filter through OnUwwtpChanged.
            Uwwtps.Position = Uwwtps.Count - 1;
        }

        private void OnDelete(object sender, EventArgs e)
        {
            // Nothing is asked when the list is empty; declining the question leaves the row
            // untouched.
            if (Uwwtps.Position < 0 || !ShowConfirmDelete()) return;
            Uwwtps.EndCurrentEdit();
            ((DataRowView)Uwwtps.Current).Row.Delete();
            // A deletion is written at once, while inserts and edits wait for Save.
            saveData();
        }

        private void OnSave(object sender, LinkLabelLinkClickedEventArgs e)
        {
            String errorText = "";
            Uwwtps.EndCurrentEdit();
            // The state passed is not read by ValidateForm below.
            if (!ValidateForm(ref errorText, DataRowState.Detached))
            {
                MessageBox.Show(this, "Please correct Form Errors before save:\r\n" + errorText, "Form not valid", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            saveData();
            ShowSaveConfirmation();
        }

        /// <summary>
        /// Writes the UWWTPs and reloads them; each new UWWTP that belongs to an agglomeration
        /// gets its link in T_UWWTP_AGGLO.
        /// </summary>
        private void saveData()
        {
            // Collected before the update, since the rows stop being Added once they are written.
            DataRow[] linked = dataSet.Tables[TNAME_UWWTDS].Select("aggID IS NOT NULL", "", DataViewRowState.Added);
            IDbConnection conn = mDataFactory.GetConnection();
            try
            {
                // Kept so the same row index can be selected again after the table is refilled.
                int position = Uwwtps.Position;
                IDbDataAdapter adap = mDataFactory.CreateFullDataAdapter(CreateSelectCommand(SELECT_UWWTDS, conn));
                mDataFactory.UpdateDataAdapter(adap, dataSet, TNAME_UWWTDS);
                foreach (DataRow row in linked)
                {
                    // The new uwwID exists only in the database, so the written UWWTP is found
                    // again by period and code; each UWWTP of the period with that code gets a
                    // link row.
                    IDbCommand cmd = mDataFactory.CreateCommand("INSERT INTO T_UWWTP_AGGLO (repID, uwwID, aggID, aucUwwCode, aucUwwName, aucAggCode, aucAggName) " +
                        "SELECT u.repID, u.uwwID, a.aggID, u.uwwCode, u.uwwName, a.aggCode, a.aggName FROM T_UWWTPS u, T_Agglomerations a " +
                        "WHERE u.repID = ? AND u.uwwCode = ? AND a.aggID = ?", conn);
                    cmd.Parameters.Add(mDataFactory.CreateParameter("@repID", DbType.Int32, 0, "repID", (int)CurrentRep.RepID));
                    cmd.Parameters.Add(mDataFactory.CreateParameter("@uwwCode", DbType.String, 32, "uwwCode", row["uwwCode"]));
                    cmd.Parameters.Add(mDataFactory.CreateParameter("@aggID", DbType.Int32, 0, "aggID", row["aggID"]));
                    cmd.ExecuteNonQuery();
                }
                // Refilled with the same adapter to bring in values the database set, such as
                // uwwID.
                mDataFactory.FillDataAdapter(adap, dataSet, TNAME_UWWTDS);
                // Restored only while in range; after deleting the last of four rows, position 3
                // is not set again.
                if (position < Uwwtps.Count) Uwwtps.Position = position;
            }
            finally
            {
                conn.Close();
            }
            // Runs after the connection is closed; the splitter panel opens its own connection for
            // the link table.
            UWWTD2008MainForm.getMainForm(this).getSplitterPanel().updateUWWAggloTable(dataSet);
        }

        private void OnDischargePoints(object sender, EventArgs e)
        {
            if (Uwwtps.Position < 0) return;
            // A UWWTP not yet saved has no stored uwwID that discharge points could refer to.
            if (((DataRowView)Uwwtps.Current).Row.RowState == DataRowState.Added)
            {
                MessageBox.Show(this, "Please save the UWWTP first", "UWWTP", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            UWWTD2008MainForm main = UWWTD2008MainForm.getMainForm(this);
            main.OpenScreen(main.Screen<CtrlDischargePointsEdit>(), this);
        }

        /// <summary>
        /// Checks the UWWTP under the binding position: its code starts with the member-state key
        /// and is not used twice, and its collecting system is given.
        /// </summary>
        protected override bool ValidateForm(ref String errorText, DataRowState state)
        {
            // An empty list always passes.
            if (Uwwtps.Position < 0) return true;
            DataRow row = ((DataRowView)Uwwtps.Current).Row;
            String code = row["uwwCode"] as String;
            if (code == null) code = "";
            bool result = true;
            // Example with key "XY": "XY1" passes, while "XY" (too short) and "AB12" fail.
            if (code.Length < 3 || !code.StartsWith(CurrentRep.Reporter.State.Key))
            {
                errorText += "Code for this UWWTP has to start with " + CurrentRep.Reporter.State.Key;
                result = false;
            }
            else if (dataSet.Tables[TNAME_UWWTDS].Select("uwwCode = '" + code.Replace("'", "''") + "'").Length > 1)
            {
                errorText += "Code for UWWTP already used";
                result = false;
            }
            txtCode.BackColor = result ? UWWTD2008.ColNorm : UWWTD2008.ColError;
            // Checked even when the code failed, so both messages can appear; the line break is
            // added only when a message is already present.
            if (row["uwwCollectingSystem"] is DBNull)
            {
                if (errorText.Length > 1) errorText += "\r\n";
                errorText += "Collecting system is Master Data";
                comboCollectingSystem.BackColor = UWWTD2008.ColMandatory;
                result = false;
            }
            else
                comboCollectingSystem.BackColor = UWWTD2008.ColNorm;
            return result;
        }

        private void InitializeComponent()
        {
            this.gridUwwtps = new System.Windows.Forms.DataGridView();
            this.uwwCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.uwwName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cmdInsert = new System.Windows.Forms.Button();
            this.cmdDelete = new System.Windows.Forms.Button();
            this.labCode = new System.Windows.Forms.Label();
            this.txtCode = new System.Windows.Forms.TextBox();
            this.labName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.labState = new System.Windows.Forms.Label();
            this.comboState = new System.Windows.Forms.ComboBox();
            this.labCollectingSystem = new System.Windows.Forms.Label();
            this.comboCollectingSystem = new System.Windows.Forms.ComboBox();
            this.linkSave = new System.Windows.Forms.LinkLabel();
            this.gridDischargePoints = new System.Windows.Forms.DataGridView();
            this.dcpCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dcpName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cmdDischargePoints = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridUwwtps)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridDischargePoints)).BeginInit();
            this.SuspendLayout();
            // 
            // gridUwwtps
            // 
            this.gridUwwtps.AllowUserToAddRows = false;
            this.gridUwwtps.AllowUserToDeleteRows = false;
            this.gridUwwtps.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.uwwCode, this.uwwName });
            this.gridUwwtps.Location = new System.Drawing.Point(8, 8);
            this.gridUwwtps.MultiSelect = false;
            this.gridUwwtps.Name = "gridUwwtps";
            this.gridUwwtps.ReadOnly = true;
            this.gridUwwtps.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridUwwtps.Size = new System.Drawing.Size(600, 180);
            // 
            // uwwCode
            // 
            this.uwwCode.DataPropertyName = "uwwCode";
            this.uwwCode.HeaderText = "UWWTP ID";
            this.uwwCode.Name = "uwwCode";
            this.uwwCode.Width = 180;
            // 
            // uwwName
            // 
            this.uwwName.DataPropertyName = "uwwName";
            this.uwwName.HeaderText = "Name";
            this.uwwName.Name = "uwwName";
            this.uwwName.Width = 360;
            // 
            // cmdInsert
            // 
            this.cmdInsert.Location = new System.Drawing.Point(8, 194);
            this.cmdInsert.Name = "cmdInsert";
            this.cmdInsert.Size = new System.Drawing.Size(120, 25);
            this.cmdInsert.Text = "New UWWTP";
            this.cmdInsert.Click += new System.EventHandler(this.OnInsert);
            // 
            // cmdDelete
            // 
            this.cmdDelete.Location = new System.Drawing.Point(134, 194);
            this.cmdDelete.Name = "cmdDelete";
            this.cmdDelete.Size = new System.Drawing.Size(120, 25);
            this.cmdDelete.Text = "Delete UWWTP";
            this.cmdDelete.Click += new System.EventHandler(this.OnDelete);
            // 
            // labCode
            // 
            this.labCode.Location = new System.Drawing.Point(8, 234);
            this.labCode.Name = "labCode";
            this.labCode.Size = new System.Drawing.Size(140, 20);
            this.labCode.Text = "UWWTP ID";
            // 
            // txtCode
            // 
            this.txtCode.Location = new System.Drawing.Point(150, 231);
            this.txtCode.Name = "txtCode";
            this.txtCode.Size = new System.Drawing.Size(200, 20);
            // 
            // labName
            // 
            this.labName.Location = new System.Drawing.Point(8, 262);
            this.labName.Name = "labName";
            this.labName.Size = new System.Drawing.Size(140, 20);
            this.labName.Text = "Name";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(150, 259);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(300, 20);
            // 
            // labState
            // 
            this.labState.Location = new System.Drawing.Point(8, 290);
            this.labState.Name = "labState";
            this.labState.Size = new System.Drawing.Size(140, 20);
            this.labState.Text = "State";
            // 
            // comboState
            // 
            this.comboState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboState.Location = new System.Drawing.Point(150, 287);
            this.comboState.Name = "comboState";
            this.comboState.Size = new System.Drawing.Size(200, 21);
            // 
            // labCollectingSystem
            // 
            this.labCollectingSystem.Location = new System.Drawing.Point(8, 318);
            this.labCollectingSystem.Name = "labCollectingSystem";
            this.labCollectingSystem.Size = new System.Drawing.Size(140, 20);
            this.labCollectingSystem.Text = "Collecting system";
            // 
            // comboCollectingSystem
            // 
            this.comboCollectingSystem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboCollectingSystem.Location = new System.Drawing.Point(150, 315);
            this.comboCollectingSystem.Name = "comboCollectingSystem";
            this.comboCollectingSystem.Size = new System.Drawing.Size(200, 21);
            // 
            // linkSave
            // 
            this.linkSave.Location = new System.Drawing.Point(540, 315);
            this.linkSave.Name = "linkSave";
            this.linkSave.Size = new System.Drawing.Size(60, 20);
            this.linkSave.TabStop = true;
            this.linkSave.Text = "Save";
            this.linkSave.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnSave);
            // 
            // gridDischargePoints
            // 
            this.gridDischargePoints.AllowUserToAddRows = false;
            this.gridDischargePoints.AllowUserToDeleteRows = false;
            this.gridDischargePoints.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.dcpCode, this.dcpName });
            this.gridDischargePoints.Location = new System.Drawing.Point(8, 350);
            this.gridDischargePoints.Name = "gridDischargePoints";
            this.gridDischargePoints.ReadOnly = true;
            this.gridDischargePoints.Size = new System.Drawing.Size(600, 150);
            // 
            // dcpCode
            // 
            this.dcpCode.DataPropertyName = "dcpCode";
            this.dcpCode.HeaderText = "Discharge point ID";
            this.dcpCode.Name = "dcpCode";
            this.dcpCode.Width = 180;
            // 
            // dcpName
            // 
            this.dcpName.DataPropertyName = "dcpName";
            this.dcpName.HeaderText = "Name";
            this.dcpName.Name = "dcpName";
            this.dcpName.Width = 360;
            // 
            // cmdDischargePoints
            // 
            this.cmdDischargePoints.Location = new System.Drawing.Point(8, 506);
            this.cmdDischargePoints.Name = "cmdDischargePoints";
            this.cmdDischargePoints.Size = new System.Drawing.Size(200, 25);
            this.cmdDischargePoints.Text = "Edit discharge points";
            this.cmdDischargePoints.Click += new System.EventHandler(this.OnDischargePoints);
            // 
            // CtrlUWWTDEdit
            // 
            this.Controls.Add(this.gridUwwtps);
            this.Controls.Add(this.cmdInsert);
            this.Controls.Add(this.cmdDelete);
            this.Controls.Add(this.labCode);
            this.Controls.Add(this.txtCode);
            this.Controls.Add(this.labName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.labState);
            this.Controls.Add(this.comboState);
            this.Controls.Add(this.labCollectingSystem);
            this.Controls.Add(this.comboCollectingSystem);
            this.Controls.Add(this.linkSave);
            this.Controls.Add(this.gridDischargePoints);
            this.Controls.Add(this.cmdDischargePoints);
            this.Name = "CtrlUWWTDEdit";
            this.Size = new System.Drawing.Size(800, 600);
            ((System.ComponentModel.ISupportInitialize)(this.gridUwwtps)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridDischargePoints)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
