/*
 * Edits the member state's rows of t_bigcity in a grid and writes them to T_BigCity. The grid and
 * the BigCities currency manager bind to the same table, so the manager's Position and Current are
 * the grid's selected row. New rows and cell edits stay in memory until the Save link validates
 * added and changed rows and writes them. Delete writes at once. Going back with unsaved changes
 * asks first and then rejects them.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace at.zenterix.uwwtd2008.components
{
    /// <summary>
    /// The big cities and big dischargers of the member state, edited in the shared data set's
    /// table t_bigcity, which the agglomeration screen's big-city lists show.
    /// </summary>
    public class CtrlBigCityEdit : UWWTDBaseCtrl
    {
        public const String TNAME_BIGCITY = "t_bigcity";

        private DataSet dataSet;
        private DataGridView gridBigCities;
        private DataGridViewTextBoxColumn bigCityID;
        private DataGridViewTextBoxColumn bigCity;
        private Button cmdInsert;
        private Button cmdDelete;
        private LinkLabel linkSave;

        public CtrlBigCityEdit()
        {
            InitializeComponent();
        }

        private CurrencyManager BigCities
        {
            // Looked up on each access; the handlers use it to commit the grid's pending cell edit
            // and to read or set the selected row.
            get { return (CurrencyManager)BindingContext[dataSet, TNAME_BIGCITY]; }
        }

        public override void PerformDataBinding(DataSet dataSet)
        {
            this.dataSet = dataSet;
            gridBigCities.AutoGenerateColumns = false;
            gridBigCities.DataSource = dataSet;
            gridBigCities.DataMember = TNAME_BIGCITY;
        }

        public override void OnBackButtonClick()
        {
            // Commits a cell still being edited, so that GetChanges below counts it.
            BigCities.EndCurrentEdit();
            if (dataSet.Tables[TNAME_BIGCITY].GetChanges() != null)
            {
                if (!checkExitWithoutSave("Big Cities")) return;
                // Drops added rows and restores modified and deleted ones, so the next visit shows
                // the stored state.
                dataSet.Tables[TNAME_BIGCITY].RejectChanges();
            }
            base.OnBackButtonClick();
        }

        private void OnInsert(object sender, EventArgs e)
        {
            BigCities.EndCurrentEdit();
            DataRow newRow = dataSet.Tables[TNAME_BIGCITY].NewRow();
            // Both fields start as the state key. ValidateForm demands that an ID start with the
            // key and have at least three characters, so the user must extend it.
            newRow["bigCountryCode"] = CurrentRep.Reporter.State.Key;
            newRow["bigCityID"] = CurrentRep.Reporter.State.Key;
            dataSet.Tables[TNAME_BIGCITY].Rows.Add(newRow);
            // Selects the last row, where the appended row shows unless the grid is sorted.
            BigCities.Position = BigCities.Count - 1;
        }

        private void OnDelete(object sender, EventArgs e)
        {
            if (BigCities.Position < 0 || !ShowConfirmDelete()) return;
            BigCities.EndCurrentEdit();
            ((DataRowView)BigCities.Current).Row.Delete();
            // saveData writes every pending change of the table, not only this deletion, and
            // nothing validates them first.
            saveData();
        }

        private void OnSave(object sender, LinkLabelLinkClickedEventArgs e)
        {
            String errorText = "";
            BigCities.EndCurrentEdit();
            if (!ValidateForm(ref errorText, DataRowState.Detached))
            {
                MessageBox.Show(this, "Please correct Form Errors before save:\r\n" + errorText, "Form not valid", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            saveData();
            ShowSaveConfirmation();
        }

        /// <summary>
        /// Writes the member state's big cities and reloads t_bigcity from the database.
        /// </summary>
        private void saveData()
        {
            IDbConnection conn = mDataFactory.GetConnection();
            try
            {
                IDbCommand cmd = mDataFactory.CreateCommand("SELECT * FROM T_BigCity WHERE bigCountryCode = ?", conn);
                // The positional ? placeholder takes this parameter, so the adapter reads back
                // only the current state's rows.
                cmd.Parameters.Add(mDataFactory.CreateParameter("@bigCountryCode", DbType.String, 4, "bigCountryCode", CurrentRep.Reporter.State.Key));
                IDbDataAdapter adap = mDataFactory.CreateFullDataAdapter(cmd);
                // Writing before filling makes the reload read what was just stored. The finally
                // block closes the connection even if either call throws.
                mDataFactory.UpdateDataAdapter(adap, dataSet, TNAME_BIGCITY);
                mDataFactory.FillDataAdapter(adap, dataSet, TNAME_BIGCITY);
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Every big city needs a name and an ID that starts with the member-state key and is used
        /// once.
        /// </summary>
        protected override bool ValidateForm(ref String errorText, DataRowState state)
        {
            bool result = true;
            // Only added and modified rows are checked; unchanged and deleted rows are skipped.
            foreach (DataRow row in dataSet.Tables[TNAME_BIGCITY].Select("", "", DataViewRowState.Added | DataViewRowState.ModifiedCurrent))
            {
                String id = row["bigCityID"] as String;
                // A DBNull ID becomes null through as. With a key of AT, the ID AT fails for
                // length and AT12 passes.
                if (id == null || id.Length < 3 || !id.StartsWith(CurrentRep.Reporter.State.Key))
                {
                    errorText += "The ID of a big city has to start with " + CurrentRep.Reporter.State.Key + "\r\n";
                    result = false;
                }
                else if (dataSet.Tables[TNAME_BIGCITY].Select("bigCityID = '" + id.Replace("'", "''") + "'").Length > 1)
                {
                    errorText += "The ID " + id + " is already used\r\n";
                    result = false;
                }
                // A DBNull or empty name fails. The loop continues, so every row's errors are
                // listed.
                if (!(row["bigCity"] is String) || ((String)row["bigCity"]).Length < 1)
                {
                    errorText += "Please provide a name for big city " + id + "\r\n";
                    result = false;
                }
            }
            return result;
        }

        private void InitializeComponent()
        {
            this.gridBigCities = new System.Windows.Forms.DataGridView();
            this.bigCityID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bigCity = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cmdInsert = new System.Windows.Forms.Button();
            this.cmdDelete = new System.Windows.Forms.Button();
            this.linkSave = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.gridBigCities)).BeginInit();
            this.SuspendLayout();
            // 
            // gridBigCities
            // 
            this.gridBigCities.AllowUserToAddRows = false;
            this.gridBigCities.AllowUserToDeleteRows = false;
            this.gridBigCities.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.bigCityID, this.bigCity });
            this.gridBigCities.Location = new System.Drawing.Point(8, 8);
            this.gridBigCities.MultiSelect = false;
            this.gridBigCities.Name = "gridBigCities";
            this.gridBigCities.Size = new System.Drawing.Size(600, 300);
            // 
            // bigCityID
            // 
            this.bigCityID.DataPropertyName = "bigCityID";
            this.bigCityID.HeaderText = "Big city ID";
            this.bigCityID.Name = "bigCityID";
            this.bigCityID.Width = 180;
            // 
            // bigCity
            // 
            this.bigCity.DataPropertyName = "bigCity";
            this.bigCity.HeaderText = "Big city / big discharger";
            this.bigCity.Name = "bigCity";
            this.bigCity.Width = 360;
            // 
            // cmdInsert
            // 
            this.cmdInsert.Location = new System.Drawing.Point(8, 314);
            this.cmdInsert.Name = "cmdInsert";
            this.cmdInsert.Size = new System.Drawing.Size(120, 25);
            this.cmdInsert.Text = "New big city";
            this.cmdInsert.Click += new System.EventHandler(this.OnInsert);
            // 
            // cmdDelete
            // 
            this.cmdDelete.Location = new System.Drawing.Point(134, 314);
            this.cmdDelete.Name = "cmdDelete";
            this.cmdDelete.Size = new System.Drawing.Size(120, 25);
            this.cmdDelete.Text = "Delete big city";
            this.cmdDelete.Click += new System.EventHandler(this.OnDelete);
            // 
            // linkSave
            // 
            this.linkSave.Location = new System.Drawing.Point(548, 318);
            this.linkSave.Name = "linkSave";
            this.linkSave.Size = new System.Drawing.Size(60, 20);
            this.linkSave.TabStop = true;
            this.linkSave.Text = "Save";
            this.linkSave.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnSave);
            // 
            // CtrlBigCityEdit
            // 
            this.Controls.Add(this.gridBigCities);
            this.Controls.Add(this.cmdInsert);
            this.Controls.Add(this.cmdDelete);
            this.Controls.Add(this.linkSave);
            this.Name = "CtrlBigCityEdit";
            this.Size = new System.Drawing.Size(800, 600);
            ((System.ComponentModel.ISupportInitialize)(this.gridBigCities)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
