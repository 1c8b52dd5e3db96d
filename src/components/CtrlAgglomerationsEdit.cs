/*
 * Shows the agglomeration rows of the current report period in a grid, with a detail form bound to
 * the selected row and a second grid of the treatment plants linked to that row.
 * PerformDataBinding must run first: it fills the shared DataSet with the "agglo" and "uwwagglo"
 * tables, relates them by aggID and binds the controls through the form's BindingContext. OpenForm
 * then attaches CurrentRowChanged to the "agglo" currency manager. The currentRow field holds the
 * selected DataRowView, which stays in edit mode while selected so its edits can be committed or
 * cancelled. OnSave validates the row, writes the table back, refills it and reselects the row by
 * aggCode, while OnBackButtonClick asks before discarding changes and detaches the handler.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using at.zenterix.uwwtd2008.DataAccess;
using System.Data;
using System.ComponentModel;

namespace at.zenterix.uwwtd2008.components
{
    public class CtrlAgglomerationsEdit : UWWTDBaseCtrl
    {
        /// <summary>
        /// The query ends in "repID = " so callers append the report period ID; PerformDataBinding
        /// loads with it and OnSave builds its update adapter from it, so both work on the same
        /// rows.
        /// </summary>
        public const string SelectString = "SELECT * FROM T_AGGLOMERATIONS WHERE  repID = ";

        private GroupBox groupBox1;
        private DataGridView gridAgglos;
        private Button cmdDeleteAgglo;
        private GroupBox groupBox2;
        private Label label2;
        private TextBox mtxtAggloID;
        private Label label4;
        private Label label3;
        private TextBox mtxtAggloName;
        private Label label5;
        private TextBox mtxtAggloLoad;
        private TextBox mtxtAggloCalc;
        private Label label6;
        private Label label7;
        private ComboBox mcomboAggloChanges;
        private ComboBox mcomboAggloRegion;
        private TextBox mtxtAggloComments;
        private Label labChangesComment;
        private Label label9;
        private ComboBox mcomboBoxCity;
        private GroupBox groupBox3;
        private ComboBox mcomboBoxSelectCity;
        private Label labSelectBigCity;
        private Label label11;
        private Label label14;
        private Label label13;
        private Label label12;
        private TextBox mtxtAggloLatitude;
        private TextBox mtxtAggloLongitude;
        private TextBox mtxtAggloDate;
        private DataGridView mgridAggloUWWTD;
        private Button mbutConUWWTD;
        /// <summary>
        /// Both the DataSet table name and the prefix of every binding path, such as
        /// "agglo.aggName", and the key of every BindingContext lookup; renaming it changes all of
        /// them together.
        /// </summary>
        public const string TNAME_AGGLO = "agglo";
        private Button cmdInsertAgglo;
        private Button butEditBigCity;
        private LinkLabel linkLabel1;
        private LinkLabel linkLabel2;
        private Label label1;
        private ComboBox comboState;
        private DataGridViewTextBoxColumn aggCode;
        private DataGridViewTextBoxColumn aggName;
        private DataGridViewTextBoxColumn aggGenerated;
        private DataGridViewComboBoxColumn bigCity;
        private DataGridViewComboBoxColumn status;
        private DataGridViewTextBoxColumn uwwCode;
        private DataGridViewTextBoxColumn uwwName;
        private IContainer components;
        /// <summary>
        /// Passed in by PerformDataBinding rather than created here; this control adds tables and a
        /// relation to it and works on it in place.
        /// </summary>
        private DataSet dataSet;
        /// <summary>
        /// The selected agglomeration, kept in BeginEdit state while selected; null when nothing is
        /// selected and briefly during insert and save.
        /// </summary>
        private DataRowView currentRow;
        /// <summary>
        /// The "t_bigcity" table of the same DataSet, read on every PerformDataBinding call; it
        /// feeds the big city grid column and the select-city combo box.
        /// </summary>
        private DataTable bigCities;
        /// <summary>
        /// Stored in a field so OpenForm adds and OnBackButtonClick removes the same handler on the
        /// "agglo" currency manager.
        /// </summary>
        private EventHandler currentRowEventHandler;

        public CtrlAgglomerationsEdit()
        {
            this.currentRowEventHandler = new EventHandler(CurrentRowChanged);
            InitializeComponent();
        }

        public long CurrentAggID
        {
            // Returns -1 when nothing is selected; otherwise aggID is parsed from its string form.
            // CurrentRowChanged puts this value into the plant grid's filter, e.g. aggID 12 gives
            // "aggID = 12" and no selection gives "aggID = -1".
            get { return currentRow == null ? -1 : long.Parse(currentRow["aggID"].ToString()); }
        }

        public int CurrentAggloBindingContextPosition
        {
            // Position of the "agglo" currency manager; it is -1 while the list is empty.
            get { return BindingContext[dataSet, TNAME_AGGLO].Position; }
        }

        public System.Data.DataSet CurrentDataSet
        {
            get
            {
                return dataSet;
            }
        }



        public override void OnBackButtonClick()
        {
            // EndEdit first so that pending field edits on the selected row count in HasChanges
            // below.
            if (currentRow != null)
                currentRow.EndEdit();
            if (dataSet.HasChanges())
            {
                // A false answer keeps the user on this screen, so edit mode is reopened on the
                // row that was just ended.
                if (!checkExitWithoutSave("Agglomerations"))
                {
                    if (currentRow != null)
                        currentRow.BeginEdit();
                    return;
                }
                else
                {
                    // RejectChanges works on the whole DataSet, so unsaved changes in every table
                    // it holds are discarded, not only agglomerations.
                    dataSet.RejectChanges();
                }
            }
            UWWTD2008MainForm m = UWWTD2008MainForm.getMainForm(this);
            if (m == null) return;
            // Detached so that moving through the same DataSet on other screens no longer runs
            // CurrentRowChanged here.
            BindingContext[dataSet, TNAME_AGGLO].CurrentChanged -= this.currentRowEventHandler;
            // Return to the control that opened this one when there is one, else to the main data
            // edit page.
            if (this.PrevControl != null)
            {
                m.getSplitterPanel().setContentPane(this.PrevControl);
            }
            else
            {
                m.OpenDataEditMain();
            }
        }

        private void ConnectUWWTD_Click(object sender, EventArgs e)
        {
            // The cast needs the main form to sit four parents above this control; this control is
            // passed to the opened screen.
            UWWTD2008MainForm m = (UWWTD2008MainForm)Parent.Parent.Parent.Parent;
            m.OpenUWWTDEdit(this);
        }

        private void EditBigCity(object sender, EventArgs e)
        {
            UWWTD2008MainForm m = (UWWTD2008MainForm)Parent.Parent.Parent.Parent;
            m.OpenEditBigCity(this);
        }


        private void OnCollectionEdit(object sender, LinkLabelLinkClickedEventArgs e)
        {
            UWWTD2008MainForm m = (UWWTD2008MainForm)Parent.Parent.Parent.Parent;
            m.OpenEditCollection(this);
        }

        /// <summary>
        /// Without a DataSet from PerformDataBinding or without a report period there is nothing to
        /// edit, so the user is told and sent to the main data edit page.
        /// </summary>
        public override void OpenForm()
        {
            if (dataSet == null || UWWTDBaseCtrl.CurrentRep == null)
            {
                MessageBox.Show(UWWTD2008MainForm.getMainForm(this), "Please select a valid ReportPeriod first", "No ReportPeriod selected", MessageBoxButtons.OK, MessageBoxIcon.Error);
                UWWTD2008MainForm.getMainForm(this).OpenDataEditMain();
                return;
            }
            // Attached on each opening and removed in OnBackButtonClick, so the handler runs only
            // while the screen is shown.
            BindingContext[dataSet, TNAME_AGGLO].CurrentChanged += this.currentRowEventHandler;
            // this will update the dataview!
            this.BindingContext[dataSet].Position = this.BindingContext[dataSet].Position;
            // When this check holds, only the yes/no big city combo box is resynced from the
            // remembered row; otherwise CurrentRowChanged rebuilds the selection, the plant filter
            // and the validation colours.
            if (currentRow != null &&
                this.BindingContext[dataSet, TNAME_AGGLO].Position >= 0 &&
                this.BindingContext[dataSet, TNAME_AGGLO].Current is DataRowView &&
                ((DataRowView)this.BindingContext[dataSet, TNAME_AGGLO].Current).Row.Equals(this.currentRow))
            {
                checkBigCityYN(currentRow);
            }
            else
                CurrentRowChanged(this, null);
            // Run last so the delete button and the read-only state of the code box match the row
            // selected above.
            updateComponentView();
        }

        /// <summary>
        /// Fills "uwwagglo" with the code and name of each plant and the aggID it is linked to,
        /// joining the link table to the plant table with both limited to the current report
        /// period. The connection is neither opened nor closed here; the caller owns it.
        /// </summary>
        public void UpdateUwwAgglo(DataSet dataSet, IDbConnection conn)
        {
            IDbCommand selectUWWAggloCommand = mDataFactory.CreateCommand(
"Select t2.uwwCode, t2.uwwName, t1.aggID FROM T_UWWTP_AGGLO t1 " +
                "INNER JOIN T_UWWTPS t2 ON t1.uwwID = t2.uwwID WHERE t1.repID = " + CurrentRep.RepID +
                " AND t2.repID = " + CurrentRep.RepID, conn);
            IDbDataAdapter adap = mDataFactory.CreateDataAdapter(selectUWWAggloCommand);
            mDataFactory.FillDataAdapter(adap, dataSet, "uwwagglo");
        }

        public override void PerformDataBinding(DataSet dataSet)
        {
            // Set when a table or the relation is added; only then are the controls rebound, so a
            // repeated call with a DataSet that already holds everything leaves the bindings as
            // they are.
            bool doRebinding = false;
            IDbConnection conn = mDataFactory.GetConnection();
            try
            {
                this.dataSet = dataSet;
                if (!dataSet.Tables.Contains(TNAME_AGGLO))
                {
                    IDbCommand selectAggloCommand = mDataFactory.CreateCommand(SelectString + CurrentRep.RepID, conn);
                    mDataFactory.FillDataAdapter(mDataFactory.CreateDataAdapter(selectAggloCommand), dataSet, TNAME_AGGLO);
                    // Rows added by InsertAgglo get an aggID at once, before they are saved;
                    // CurrentAggID parses that value for the plant filter.
                    dataSet.Tables[TNAME_AGGLO].Columns["aggID"].AutoIncrement = true;
                    doRebinding = true;
                }
                if (!dataSet.Tables.Contains("uwwagglo"))
                {

                    UpdateUwwAgglo(dataSet, conn);
                    doRebinding = true;
                }
                // The DataRelation constructor used here also adds a unique constraint on
                // agglo.aggID and a foreign key on uwwagglo.aggID, which is why OnSave switches
                // EnforceConstraints off while it refills.
                if (!dataSet.Relations.Contains("UWWTDAgglos"))
                {
                    DataColumn parentCol = dataSet.Tables[TNAME_AGGLO].Columns["aggID"];
                    DataColumn childCol = dataSet.Tables["uwwagglo"].Columns["aggID"];
                    DataRelation uwwTDAgglo = new DataRelation("UWWTDAgglos",
                        parentCol, childCol);
                    dataSet.Relations.Add(uwwTDAgglo);
                    doRebinding = true;
                }
                bigCities = dataSet.Tables["t_bigcity"];
            }
            finally
            {
                // Closed in finally so that a failing fill does not leave the connection open.
                conn.Close();
            }

            if (doRebinding)
            {
                // Cleared so that the next CurrentRowChanged takes the selection from the freshly
                // bound currency manager.
                currentRow = null;
                mcomboAggloRegion.DataSource = mDataFactory.getNUTSTableForCurrentReporter();
                mcomboAggloRegion.DisplayMember = "nutRegion";
                mcomboAggloRegion.ValueMember = "nutID";
                // Only the designer columns are shown, each bound through its DataPropertyName.
                gridAgglos.AutoGenerateColumns = false;
                gridAgglos.DataSource = dataSet;
                gridAgglos.DataMember = TNAME_AGGLO;
                mgridAggloUWWTD.AutoGenerateColumns = false;
                // Mono's related currency manager reads the parent's current row and throws on an
                // empty agglomeration list, so the grid shows a view of the plant links that
                // CurrentRowChanged filters to the selected agglomeration.
                mgridAggloUWWTD.DataSource = new DataView(dataSet.Tables["uwwagglo"]);
                ((DataGridViewComboBoxColumn)gridAgglos.Columns[3]).DataSource = bigCities;
                ((DataGridViewComboBoxColumn)gridAgglos.Columns[3]).DisplayMember = "bigCity";
                ((DataGridViewComboBoxColumn)gridAgglos.Columns[3]).ValueMember = "bigID";
                // The status column shows the lovWert text of the "STAT" list for the lovID stored
                // in aggState.
                DataGridViewComboBoxColumn statusCol = (DataGridViewComboBoxColumn)gridAgglos.Columns["status"];
                statusCol.DataSource = mDataFactory.getLovViewByKey("STAT");
                statusCol.DisplayMember = "lovWert";
                statusCol.ValueMember = "lovID";
                // Each control's bindings are cleared before adding, since a second binding to the
                // same property of a control throws an ArgumentException on rebinding.
                mtxtAggloID.DataBindings.Clear();
                mtxtAggloID.DataBindings.Add("Text", dataSet, TNAME_AGGLO + ".aggCode");
                mtxtAggloName.DataBindings.Clear();
                mtxtAggloName.DataBindings.Add("Text", dataSet, TNAME_AGGLO + ".aggName");
                mtxtAggloLoad.DataBindings.Clear();
                mtxtAggloLoad.DataBindings.Add("Text", dataSet, TNAME_AGGLO + ".aggGenerated");
                mtxtAggloLongitude.DataBindings.Clear();
                Binding bind;
                // With formatting on and a null value of "", a DBNull shows as an empty box; the
                // base class's Format and Parse handlers convert between text and the decimal
                // column, and the value is written when the box validates.
                bind = new Binding("Text", dataSet, TNAME_AGGLO + ".aggLongitude", true, DataSourceUpdateMode.OnValidation, "");
                bind.Format += new ConvertEventHandler(this.formatStringDecimal);
                bind.Parse += new ConvertEventHandler(this.parseStringDecimal);
                mtxtAggloLongitude.DataBindings.Add(bind);
                mtxtAggloLatitude.DataBindings.Clear();
                bind = new Binding("Text", dataSet, TNAME_AGGLO + ".aggLatitude", true, DataSourceUpdateMode.OnValidation, "");
                bind.Format += new ConvertEventHandler(this.formatStringDecimal);
                bind.Parse += new ConvertEventHandler(this.parseStringDecimal);
                mtxtAggloLatitude.DataBindings.Add(bind);
                mtxtAggloCalc.DataBindings.Clear();
                mtxtAggloCalc.DataBindings.Add("Text", dataSet, TNAME_AGGLO + ".aggCalculation");
                mtxtAggloDate.DataBindings.Clear();
                // OnPropertyChanged writes at each text change rather than on leaving the box, and
                // "d" shows the date in the current culture's short date pattern.
                mtxtAggloDate.DataBindings.Add("Text", dataSet, TNAME_AGGLO + ".aggPeriodOver", true, DataSourceUpdateMode.OnPropertyChanged, "", "d");
                mcomboAggloRegion.DataBindings.Clear();
                // The region combo box stores nutID in aggNUTS and shows nutRegion from the NUTS
                // list of the current reporter.
                mcomboAggloRegion.DataBindings.Add("SelectedValue", dataSet, TNAME_AGGLO + ".aggNUTS");
                mcomboAggloChanges.DataBindings.Clear();
                // Bindings are cleared before DataSource is replaced, so the old binding does not
                // react to the new list.
                mcomboAggloChanges.DataSource = mDataFactory.getYNLovValues();
                mcomboAggloChanges.DisplayMember = "lovWert";
                mcomboAggloChanges.ValueMember = "lovID";
                mcomboAggloChanges.DataBindings.Add("SelectedValue", dataSet, TNAME_AGGLO + ".aggChanges");
                mtxtAggloComments.DataBindings.Clear();
                mtxtAggloComments.DataBindings.Add("Text", dataSet, TNAME_AGGLO + ".aggChangesComment");
                // This combo box is not bound to the row; checkBigCityYN derives its value from
                // bigID, and its handler shows or hides the city picker.
                mcomboBoxCity.DataSource = mDataFactory.getYNLovValues();
                mcomboBoxCity.DisplayMember = "lovWert";
                mcomboBoxCity.ValueMember = "lovKey";
                mcomboBoxSelectCity.DataBindings.Clear();
                mcomboBoxSelectCity.DataSource = bigCities;
                mcomboBoxSelectCity.DisplayMember = "bigCity";
                mcomboBoxSelectCity.ValueMember = "bigID";
                // The city picker writes the chosen bigID straight into the row.
                mcomboBoxSelectCity.DataBindings.Add("SelectedValue", dataSet, TNAME_AGGLO + ".bigID");
                comboState.DataSource = mDataFactory.getLovViewByKey("STAT");
                comboState.DisplayMember = "lovWert";
                comboState.ValueMember = "lovID";
                comboState.DataBindings.Clear();
                comboState.DataBindings.Add("SelectedValue", dataSet, TNAME_AGGLO + ".aggState");
                // Keeps the yes/no combo box in step when bigID changes through the grid, the city
                // picker or code.
                dataSet.Tables[TNAME_AGGLO].ColumnChanged += new DataColumnChangeEventHandler(CtrlAgglomerationsEdit_ColumnChanged);
            }
        }

        void CtrlAgglomerationsEdit_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            // The check uses currentRow, not e.Row, so a bigID change in any row resyncs the combo
            // box against the selected row.
            if (e.Column.ColumnName.Equals("bigID") && currentRow != null)
            {
                checkBigCityYN(currentRow);
            }
        }

        /// <summary>
        /// Setting SelectedValue raises HasBigCity_SelectedValueChanged, which shows or hides the
        /// city picker and its button.
        /// </summary>
        private void checkBigCityYN(DataRowView row)
        {
            // Yes/no value 0 means no big city is linked and 1 means one is; these match the
            // lovKey member used by mcomboBoxCity, which holds them as text: Mono, unlike .NET,
            // selects no item for the numbers 0 and 1.
            if (row["bigID"] is DBNull || row["bigID"] == null)
            {
                mcomboBoxCity.SelectedValue = "0";
            }
            else
            {
                mcomboBoxCity.SelectedValue = "1";
            }
        }

        private void AggloChanges_SelectedValueChanged(object sender, EventArgs e)
        {
            DataTable ynTable = mDataFactory.getYNLovValues();
            // The comments box appears only when the selected lovID equals the lovID of the yes/no
            // row whose lovKey is 1; Equals on boxed values is false when the two numeric types
            // differ, so both must come from columns of the same type.
            if (mcomboAggloChanges.SelectedValue != null && mcomboAggloChanges.SelectedValue.Equals(ynTable.Select("lovKey = 1")[0]["lovID"]))
            {
                mtxtAggloComments.Visible = true;
                labChangesComment.Visible = true;
            }
            else
            {
                mtxtAggloComments.Visible = false;
                labChangesComment.Visible = false;
            }
        }

        private void HasBigCity_SelectedValueChanged(object sender, EventArgs e)
        {
            if (mcomboBoxCity.SelectedValue == null || mcomboBoxCity.SelectedValue is DBNull)
            {
                return;
            }
            else if (mcomboBoxCity.SelectedValue is DataRowView)
            {
                // raised repeatedly while the selected value is being set in several places
                return;
            }
            // The combo box holds lovKey as text, so "1" parses to 1 and shows the picker; "0"
            // hides it.
            if (int.Parse(mcomboBoxCity.SelectedValue.ToString()) == 1)
            {
                mcomboBoxSelectCity.Visible = true;
                labSelectBigCity.Visible = true;
                butEditBigCity.Visible = true;
                mcomboBoxSelectCity.Refresh();
            }
            else
            {
                // Choosing no clears a linked big city: setting bigID to DBNull raises
                // ColumnChanged, which calls checkBigCityYN and sets "0" again on this combo box.
                if (currentRow != null && !(currentRow["bigID"] is DBNull))
                {
                    currentRow["bigID"] = DBNull.Value;
                    mcomboBoxSelectCity.SelectedValue = DBNull.Value;
                    gridAgglos.Refresh();
                }
                mcomboBoxSelectCity.Visible = false;
                labSelectBigCity.Visible = false;
                butEditBigCity.Visible = false;
            }
        }

        private void updateEditAggloItems()
        {
            // Reopens edit on the selected row and repaints the plant grid.
            if (currentRow != null)
                currentRow.BeginEdit();
            mgridAggloUWWTD.Refresh();
        }

        private void InsertAgglo_Click(object sender, EventArgs e)
        {
            // Any unsaved field edits on the selected row are thrown away before the new row is
            // made.
            if (currentRow != null) currentRow.CancelEdit();
            currentRow = null;
            DataRow newRow = dataSet.Tables[TNAME_AGGLO].NewRow();
            // The defaults let a new row pass the code prefix check: aggCode starts as the
            // reporter's state key, status takes the "STAT" entry with key "1", the yes/no answer
            // key "0" and every boolean flag false; ValidateForm still asks for a longer code, a
            // name, load, coordinates and date.
            newRow["repID"] = CurrentRep.RepID;
            newRow["aggState"] = mDataFactory.getLovRowByKey("STAT", "1")["lovID"];
            newRow["aggCode"] = UWWTDBaseCtrl.CurrentRep.Reporter.State.Key;
            newRow["aggPressureTest"] = false;
            newRow["aggVideoInspections"] = false;
            newRow["aggOtherMeasures"] = false;
            newRow["aggDilutionRates"] = false;
            newRow["aggCapacity"] = false;
            newRow["aggAccOverflows"] = false;
            newRow["aggChanges"] = mDataFactory.getLovRowByKey("YN", "0")["lovID"];
            dataSet.Tables[TNAME_AGGLO].Rows.Add(newRow);
            // The new row is last in the list, so moving to Count - 1 selects it and normally
            // raises CurrentChanged.
            this.BindingContext[dataSet, TNAME_AGGLO].Position = this.BindingContext[dataSet, TNAME_AGGLO].Count - 1;
            // Mono raises no CurrentChanged for the first row of a list.
            if (currentRow == null) CurrentRowChanged(this, null);
        }

        private void DeleteAgglo_Click(object sender, EventArgs e)
        {
            // Nothing is selected, so there is nothing to delete.
            if (currentRow == null) return;
            if (ShowConfirmDelete())
            {
                // CancelEdit before Delete throws away unsaved field edits; the deletion is then
                // written at once through OnSave, without checking the row that becomes current.
                currentRow.CancelEdit();
                currentRow.Delete();
                // A null sender skips validation in OnSave, and a null event argument skips its
                // save confirmation.
                OnSave(null, null);
            }
        }

        private void CurrentRowChanged(Object sender, EventArgs e)
        {
            // The previous row is committed and released only when its state shows changes; an
            // unchanged row keeps its reference until it is replaced below.
            if (currentRow != null &&
                currentRow.Row.RowState != DataRowState.Unchanged &&
                currentRow.Row.RowState != DataRowState.Detached)
            {
                currentRow.EndEdit();
                currentRow = null;
            }
            if (this.BindingContext[dataSet, TNAME_AGGLO].Position >= 0)
            {
                DataRowView r = this.BindingContext[dataSet, TNAME_AGGLO].Current as DataRowView;
                // A deleted row is not taken as the selection; otherwise the row is synced to the
                // yes/no combo box and put into edit mode so its later edits can be cancelled.
                if (r != null && r.Row.RowState != DataRowState.Deleted)
                {
                    currentRow = r;
                    checkBigCityYN(currentRow);
                    currentRow.BeginEdit();
                }
            }
            ((DataView)mgridAggloUWWTD.DataSource).RowFilter = "aggID = " + CurrentAggID;
            updateComponentView();
            String x = "";
            // Run for its side effect of colouring the fields; the error text and result are not
            // used here.
            ValidateForm(ref x, currentRow != null ? currentRow.Row.RowState : DataRowState.Detached);
        }

        private void updateComponentView()
        {
            // The base class handles the state that depends on the currency manager; below, the
            // delete button is enabled only with a selected row.
            base.updateComponentView(this.BindingContext[dataSet, TNAME_AGGLO]);
            if (currentRow != null)
            {
                cmdDeleteAgglo.Enabled = true;
                // The code stays editable only on a row added since the last save, so saved codes
                // cannot be changed here.
                mtxtAggloID.ReadOnly = currentRow.Row.RowState != DataRowState.Added;
            }
            else
            {
                // With no row selected the focus moves to the insert button.
                cmdInsertAgglo.Focus();
                cmdDeleteAgglo.Enabled = false;
            }
        }

        #region Designer Code
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.gridAgglos = new System.Windows.Forms.DataGridView();
            this.cmdDeleteAgglo = new System.Windows.Forms.Button();
            this.cmdInsertAgglo = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.comboState = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.butEditBigCity = new System.Windows.Forms.Button();
            this.mtxtAggloDate = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.mtxtAggloLatitude = new System.Windows.Forms.TextBox();
            this.mtxtAggloLongitude = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.mcomboBoxSelectCity = new System.Windows.Forms.ComboBox();
            this.labSelectBigCity = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.mcomboBoxCity = new System.Windows.Forms.ComboBox();
            this.mtxtAggloComments = new System.Windows.Forms.TextBox();
            this.labChangesComment = new System.Windows.Forms.Label();
            this.mcomboAggloRegion = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.mcomboAggloChanges = new System.Windows.Forms.ComboBox();
            this.mtxtAggloCalc = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.mtxtAggloLoad = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.mtxtAggloName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.mtxtAggloID = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.mgridAggloUWWTD = new System.Windows.Forms.DataGridView();
            this.mbutConUWWTD = new System.Windows.Forms.Button();
            this.linkLabel2 = new System.Windows.Forms.LinkLabel();
            this.aggCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.aggName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.aggGenerated = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bigCity = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.status = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.uwwCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.uwwName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridAgglos)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mgridAggloUWWTD)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.gridAgglos);
            this.groupBox1.Controls.Add(this.cmdDeleteAgglo);
            this.groupBox1.Controls.Add(this.cmdInsertAgglo);
            this.groupBox1.Location = new System.Drawing.Point(3, 2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(689, 200);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            // 
            // gridAgglos
            // 
            this.gridAgglos.AllowUserToAddRows = false;
            this.gridAgglos.AllowUserToOrderColumns = true;
            this.gridAgglos.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gridAgglos.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridAgglos.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {this.aggCode,
            this.aggName,
            this.aggGenerated,
            this.bigCity,
            this.status});
            this.gridAgglos.Location = new System.Drawing.Point(8, 11);
            this.gridAgglos.MultiSelect = false;
            this.gridAgglos.Name = "gridAgglos";
            this.gridAgglos.RowHeadersVisible = false;
            this.gridAgglos.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.gridAgglos.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridAgglos.ShowCellToolTips = false;
            this.gridAgglos.ShowRowErrors = false;
            this.gridAgglos.Size = new System.Drawing.Size(673, 150);
            this.gridAgglos.TabIndex = 3;
            // 
            // cmdDeleteAgglo
            // 
            this.cmdDeleteAgglo.Location = new System.Drawing.Point(400, 167);
            this.cmdDeleteAgglo.Name = "cmdDeleteAgglo";
            this.cmdDeleteAgglo.Size = new System.Drawing.Size(140, 23);
            this.cmdDeleteAgglo.TabIndex = 2;
            this.cmdDeleteAgglo.Text = "Delete agglomeration";
            this.cmdDeleteAgglo.UseVisualStyleBackColor = true;
            this.cmdDeleteAgglo.Click += new System.EventHandler(this.DeleteAgglo_Click);
            this.cmdInsertAgglo.Location = new System.Drawing.Point(147, 167);
            this.cmdInsertAgglo.Name = "cmdInsertAgglo";
            this.cmdInsertAgglo.Size = new System.Drawing.Size(140, 23);
            this.cmdInsertAgglo.TabIndex = 1;
            this.cmdInsertAgglo.Text = "Insert agglomeration";
            this.cmdInsertAgglo.UseVisualStyleBackColor = true;
            this.cmdInsertAgglo.Click += new System.EventHandler(this.InsertAgglo_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.comboState);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.linkLabel1);
            this.groupBox2.Controls.Add(this.butEditBigCity);
            this.groupBox2.Controls.Add(this.mtxtAggloDate);
            this.groupBox2.Controls.Add(this.label14);
            this.groupBox2.Controls.Add(this.label13);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Controls.Add(this.mtxtAggloLatitude);
            this.groupBox2.Controls.Add(this.mtxtAggloLongitude);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.mcomboBoxSelectCity);
            this.groupBox2.Controls.Add(this.labSelectBigCity);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.mcomboBoxCity);
            this.groupBox2.Controls.Add(this.mtxtAggloComments);
            this.groupBox2.Controls.Add(this.labChangesComment);
            this.groupBox2.Controls.Add(this.mcomboAggloRegion);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.mcomboAggloChanges);
            this.groupBox2.Controls.Add(this.mtxtAggloCalc);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.mtxtAggloLoad);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.mtxtAggloName);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.mtxtAggloID);
            this.groupBox2.Location = new System.Drawing.Point(0, 208);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(692, 495);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Master Data of the agglomeration";
            // 
            // comboState
            // 
            this.comboState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboState.FormattingEnabled = true;
            this.comboState.Location = new System.Drawing.Point(486, 85);
            this.comboState.Name = "comboState";
            this.comboState.Size = new System.Drawing.Size(197, 21);
            this.comboState.TabIndex = 5;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(239, 88);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(241, 13);
            this.label1.TabIndex = 30;
            this.label1.Text = "Status of the agglomeration for the reference date";
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((byte)(0)));
            this.linkLabel1.Location = new System.Drawing.Point(629, 463);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(45, 20);
            this.linkLabel1.TabIndex = 14;
            ((System.Windows.Forms.Label)(linkLabel1)).TabStop = true;
            this.linkLabel1.Text = "Save";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnSave);
            // 
            // butEditBigCity
            // 
            this.butEditBigCity.Location = new System.Drawing.Point(586, 374);
            this.butEditBigCity.Name = "butEditBigCity";
            this.butEditBigCity.Size = new System.Drawing.Size(88, 56);
            this.butEditBigCity.TabIndex = 17;
            this.butEditBigCity.Text = "Edit/Insert the big city/ big discharger";
            this.butEditBigCity.UseVisualStyleBackColor = true;
            this.butEditBigCity.Click += new System.EventHandler(this.EditBigCity);
            // 
            // mtxtAggloDate
            // 
            this.mtxtAggloDate.Location = new System.Drawing.Point(414, 465);
            this.mtxtAggloDate.Name = "mtxtAggloDate";
            this.mtxtAggloDate.Size = new System.Drawing.Size(136, 20);
            this.mtxtAggloDate.TabIndex = 13;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(120, 468);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(291, 13);
            this.label14.TabIndex = 25;
            this.label14.Text = "Date of relevant deadline of UWWTD  or Transitional Period";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(366, 442);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(45, 13);
            this.label13.TabIndex = 23;
            this.label13.Text = "Latitude";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(158, 442);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(54, 13);
            this.label12.TabIndex = 22;
            this.label12.Text = "Longitude";
            // 
            // mtxtAggloLatitude
            // 
            this.mtxtAggloLatitude.Location = new System.Drawing.Point(413, 439);
            this.mtxtAggloLatitude.MaxLength = 20;
            this.mtxtAggloLatitude.Name = "mtxtAggloLatitude";
            this.mtxtAggloLatitude.Size = new System.Drawing.Size(136, 20);
            this.mtxtAggloLatitude.TabIndex = 12;
            this.mtxtAggloLatitude.Validating += new System.ComponentModel.CancelEventHandler(this.validateStringDecimal);
            // 
            // mtxtAggloLongitude
            // 
            this.mtxtAggloLongitude.Location = new System.Drawing.Point(218, 439);
            this.mtxtAggloLongitude.MaxLength = 20;
            this.mtxtAggloLongitude.Name = "mtxtAggloLongitude";
            this.mtxtAggloLongitude.Size = new System.Drawing.Size(136, 20);
            this.mtxtAggloLongitude.TabIndex = 11;
            this.mtxtAggloLongitude.Validating += new System.ComponentModel.CancelEventHandler(this.validateStringDecimal);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(8, 442);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(144, 13);
            this.label11.TabIndex = 19;
            this.label11.Text = "Coordinates (decimal degree)";
            // 
            // mcomboBoxSelectCity
            // 
            this.mcomboBoxSelectCity.DisplayMember = "bigID";
            this.mcomboBoxSelectCity.FormattingEnabled = true;
            this.mcomboBoxSelectCity.Location = new System.Drawing.Point(365, 402);
            this.mcomboBoxSelectCity.Name = "mcomboBoxSelectCity";
            this.mcomboBoxSelectCity.Size = new System.Drawing.Size(214, 21);
            this.mcomboBoxSelectCity.TabIndex = 10;
            this.mcomboBoxSelectCity.ValueMember = "bigID";
            // 
            // labSelectBigCity
            // 
            this.labSelectBigCity.AutoSize = true;
            this.labSelectBigCity.Location = new System.Drawing.Point(140, 405);
            this.labSelectBigCity.Name = "labSelectBigCity";
            this.labSelectBigCity.Size = new System.Drawing.Size(222, 13);
            this.labSelectBigCity.TabIndex = 17;
            this.labSelectBigCity.Text = "in case of  yes, select big city / big discharger";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(95, 376);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(267, 13);
            this.label9.TabIndex = 16;
            this.label9.Text = "Is this agglomeration part of a big city / big discharger ?";
            // 
            // mcomboBoxCity
            // 
            this.mcomboBoxCity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mcomboBoxCity.FormattingEnabled = true;
            this.mcomboBoxCity.Location = new System.Drawing.Point(365, 374);
            this.mcomboBoxCity.Name = "mcomboBoxCity";
            this.mcomboBoxCity.Size = new System.Drawing.Size(98, 21);
            this.mcomboBoxCity.TabIndex = 9;
            this.mcomboBoxCity.SelectedValueChanged += new System.EventHandler(this.HasBigCity_SelectedValueChanged);
            // 
            // mtxtAggloComments
            // 
            this.mtxtAggloComments.Location = new System.Drawing.Point(11, 268);
            this.mtxtAggloComments.MaxLength = 4096;
            this.mtxtAggloComments.Multiline = true;
            this.mtxtAggloComments.Name = "mtxtAggloComments";
            this.mtxtAggloComments.Size = new System.Drawing.Size(673, 100);
            this.mtxtAggloComments.TabIndex = 8;
            this.mtxtAggloComments.Visible = false;
            // 
            // labChangesComment
            // 
            this.labChangesComment.AutoSize = true;
            this.labChangesComment.Location = new System.Drawing.Point(8, 252);
            this.labChangesComment.Name = "labChangesComment";
            this.labChangesComment.Size = new System.Drawing.Size(451, 13);
            this.labChangesComment.TabIndex = 13;
            this.labChangesComment.Text = "Comments on significant changes of the generated load compare to the previous rep" +
"orted load";
            this.labChangesComment.Visible = false;
            // 
            // mcomboAggloRegion
            // 
            this.mcomboAggloRegion.FormattingEnabled = true;
            this.mcomboAggloRegion.Location = new System.Drawing.Point(486, 53);
            this.mcomboAggloRegion.Name = "mcomboAggloRegion";
            this.mcomboAggloRegion.Size = new System.Drawing.Size(197, 21);
            this.mcomboAggloRegion.TabIndex = 4;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(147, 231);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(435, 13);
            this.label7.TabIndex = 11;
            this.label7.Text = "Are there any significant changes of the generated load compared to the previous " +
"Report ?";
            // 
            // mcomboAggloChanges
            // 
            this.mcomboAggloChanges.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mcomboAggloChanges.FormattingEnabled = true;
            this.mcomboAggloChanges.Location = new System.Drawing.Point(586, 228);
            this.mcomboAggloChanges.Name = "mcomboAggloChanges";
            this.mcomboAggloChanges.Size = new System.Drawing.Size(98, 21);
            this.mcomboAggloChanges.TabIndex = 7;
            this.mcomboAggloChanges.SelectedValueChanged += new System.EventHandler(this.AggloChanges_SelectedValueChanged);
            // 
            // mtxtAggloCalc
            // 
            this.mtxtAggloCalc.Location = new System.Drawing.Point(10, 128);
            this.mtxtAggloCalc.MaxLength = 4096;
            this.mtxtAggloCalc.Multiline = true;
            this.mtxtAggloCalc.Name = "mtxtAggloCalc";
            this.mtxtAggloCalc.Size = new System.Drawing.Size(674, 93);
            this.mtxtAggloCalc.TabIndex = 6;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(7, 113);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(219, 13);
            this.label6.TabIndex = 8;
            this.label6.Text = "Method used to calculate the generated load";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(23, 56);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(107, 13);
            this.label5.TabIndex = 7;
            this.label5.Text = "Generated load (p.e.)";
            // 
            // mtxtAggloLoad
            // 
            this.mtxtAggloLoad.Location = new System.Drawing.Point(136, 53);
            this.mtxtAggloLoad.Name = "mtxtAggloLoad";
            this.mtxtAggloLoad.Size = new System.Drawing.Size(197, 20);
            this.mtxtAggloLoad.TabIndex = 3;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(400, 60);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(80, 13);
            this.label4.TabIndex = 5;
            this.label4.Text = "Region (NUTS)";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(351, 22);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(134, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Name of the agglomeration";
            // 
            // mtxtAggloName
            // 
            this.mtxtAggloName.Location = new System.Drawing.Point(486, 19);
            this.mtxtAggloName.MaxLength = 255;
            this.mtxtAggloName.Name = "mtxtAggloName";
            this.mtxtAggloName.Size = new System.Drawing.Size(197, 20);
            this.mtxtAggloName.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 19);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(117, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "ID of the agglomeration";
            // 
            // mtxtAggloID
            // 
            this.mtxtAggloID.Location = new System.Drawing.Point(136, 19);
            this.mtxtAggloID.MaxLength = 32;
            this.mtxtAggloID.Name = "mtxtAggloID";
            this.mtxtAggloID.ReadOnly = true;
            this.mtxtAggloID.Size = new System.Drawing.Size(197, 20);
            this.mtxtAggloID.TabIndex = 1;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.mgridAggloUWWTD);
            this.groupBox3.Controls.Add(this.mbutConUWWTD);
            this.groupBox3.Location = new System.Drawing.Point(0, 709);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(692, 182);
            this.groupBox3.TabIndex = 4;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "List UWWTDs";
            // 
            // mgridAggloUWWTD
            // 
            this.mgridAggloUWWTD.AllowUserToAddRows = false;
            this.mgridAggloUWWTD.AllowUserToResizeRows = false;
            this.mgridAggloUWWTD.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.mgridAggloUWWTD.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.mgridAggloUWWTD.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {this.uwwCode,
            this.uwwName});
            this.mgridAggloUWWTD.Location = new System.Drawing.Point(6, 21);
            this.mgridAggloUWWTD.MultiSelect = false;
            this.mgridAggloUWWTD.Name = "mgridAggloUWWTD";
            this.mgridAggloUWWTD.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.mgridAggloUWWTD.Size = new System.Drawing.Size(677, 124);
            this.mgridAggloUWWTD.TabIndex = 2;
            // 
            // mbutConUWWTD
            // 
            this.mbutConUWWTD.Location = new System.Drawing.Point(271, 155);
            this.mbutConUWWTD.Name = "mbutConUWWTD";
            this.mbutConUWWTD.Size = new System.Drawing.Size(140, 23);
            this.mbutConUWWTD.TabIndex = 15;
            this.mbutConUWWTD.Text = "Connect UWWTD";
            this.mbutConUWWTD.UseVisualStyleBackColor = true;
            this.mbutConUWWTD.Click += new System.EventHandler(this.ConnectUWWTD_Click);
            // 
            // linkLabel2
            // 
            this.linkLabel2.AutoSize = true;
            this.linkLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabel2.Location = new System.Drawing.Point(7, 894);
            this.linkLabel2.Name = "linkLabel2";
            this.linkLabel2.Size = new System.Drawing.Size(283, 20);
            this.linkLabel2.TabIndex = 16;
            ((System.Windows.Forms.Label)(linkLabel2)).TabStop = true;
            this.linkLabel2.Text = "Collection, Conduction and Connection";
            this.linkLabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnCollectionEdit);
            // 
            // aggCode
            // 
            this.aggCode.DataPropertyName = "aggCode";
            this.aggCode.HeaderText = "ID of Agglomeration";
            this.aggCode.Name = "aggCode";
            this.aggCode.ReadOnly = true;
            this.aggCode.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // aggName
            // 
            this.aggName.DataPropertyName = "aggName";
            this.aggName.FillWeight = 300F;
            this.aggName.HeaderText = "Name of Agglomeration";
            this.aggName.Name = "aggName";
            this.aggName.ReadOnly = true;
            this.aggName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // aggGenerated
            // 
            this.aggGenerated.DataPropertyName = "aggGenerated";
            this.aggGenerated.HeaderText = "Generated Load (p.e.)";
            this.aggGenerated.Name = "aggGenerated";
            this.aggGenerated.ReadOnly = true;
            this.aggGenerated.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // bigCity
            // 
            this.bigCity.DataPropertyName = "bigID";
            this.bigCity.HeaderText = "Big City/Big Discharger";
            this.bigCity.Name = "bigCity";
            this.bigCity.ReadOnly = true;
            // 
            // status
            // 
            this.status.DataPropertyName = "aggState";
            this.status.HeaderText = "Status of the agglomeration for the reference date";
            this.status.Name = "status";
            this.status.ReadOnly = true;
            this.status.Resizable = DataGridViewTriState.True;
            // 
            // uwwCode
            // 
            this.uwwCode.DataPropertyName = "uwwCode";
            this.uwwCode.HeaderText = "ID of UWWTP";
            this.uwwCode.Name = "uwwCode";
            this.uwwCode.ReadOnly = true;
            this.uwwCode.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // uwwName
            // 
            this.uwwName.DataPropertyName = "uwwName";
            this.uwwName.HeaderText = "Name of UWWTP";
            this.uwwName.Name = "uwwName";
            this.uwwName.ReadOnly = true;
            this.uwwName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // CtrlAgglomerationsEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.linkLabel2);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "CtrlAgglomerationsEdit";
            this.Size = new System.Drawing.Size(712, 923);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridAgglos)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mgridAggloUWWTD)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Validation runs before EndEdit, so an invalid record stays in edit mode and the user can
        /// keep correcting it. A deletion (no sender) is written without it.
        /// </summary>
        private void OnSave(object sender, LinkLabelLinkClickedEventArgs e)
        {
            String invalid = "";
            // A null sender, as from DeleteAgglo_Click, skips validation.
            if (sender != null && !ValidateForm(ref invalid, (currentRow != null ? currentRow.Row.RowState : DataRowState.Detached)))
            {
                MessageBox.Show(this, "Please correct Form Errors before save:\r\n" + invalid, "Form not valid", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The row is committed and the field cleared so that CurrentRowChanged at the end
            // selects afresh from the refilled table.
            if (currentRow != null)
                currentRow.EndEdit();
            currentRow = null;
            if (dataSet.HasChanges())
            {
                UWWTD2008.SetVarConversionLocaleSetting(1U);
                IDbConnection conn = mDataFactory.GetConnection();
                try
                {
                    // Constraints are off while the adapter writes the changes and refills the
                    // table, so the relation's unique and foreign key constraints are not checked
                    // in between; restoring the old value in finally checks them again and can
                    // throw a ConstraintException.
                    bool oldEnforceConstraint = dataSet.EnforceConstraints;
                    IDbCommand selectAggloCommand = mDataFactory.CreateCommand(SelectString + CurrentRep.RepID, conn);
                    IDbDataAdapter adap = mDataFactory.CreateFullDataAdapter(selectAggloCommand);
                    dataSet.EnforceConstraints = false;
                    try
                    {
                        // The code of the current row is taken before the update because refilling
                        // can move rows; it is used afterwards to find the row again.
                        String orgAggCode = null;
                        if (BindingContext[dataSet, TNAME_AGGLO].Position >= 0)
                        {
                            orgAggCode = ((DataRowView)BindingContext[dataSet, TNAME_AGGLO].Current)["aggCode"] as String;
                        }
                        mDataFactory.UpdateDataAdapter(adap, dataSet, TNAME_AGGLO);
                        mDataFactory.FillDataAdapter(adap, dataSet, TNAME_AGGLO);
                        if (orgAggCode != null)
                        {
                            // Single quotes are doubled for the filter expression, e.g. a code O'X
                            // becomes 'O''X'.
                            DataRow[] rows = dataSet.Tables[TNAME_AGGLO].Select("repID = " + UWWTDBaseCtrl.CurrentRep.RepID + " AND aggCode='" + orgAggCode.Replace("'", "''") + "'");
                            // int.MaxValue acts as "not found": Count is never greater than it, so
                            // the position stays where it was when no row matches.
                            int position = int.MaxValue;
                            if (rows.Length > 0)
                                position = dataSet.Tables[TNAME_AGGLO].Rows.IndexOf(rows[0]);
                            if (BindingContext[dataSet, TNAME_AGGLO].Count > position)
                                BindingContext[dataSet, TNAME_AGGLO].Position = position;
                        }
                    }
                    finally
                    {
                        dataSet.EnforceConstraints = oldEnforceConstraint;
                    }
                }
                finally
                {
                    conn.Close();
                }
            }
            // The saved DataSet is handed to the splitter panel's updateUWWAggloTable when the
            // main form is found.
            UWWTD2008MainForm m = UWWTD2008MainForm.getMainForm(this);
            if (m != null)
                m.getSplitterPanel().updateUWWAggloTable(dataSet);
            // Reselects the current row, filters the plant grid and recolours the fields after the
            // refill.
            CurrentRowChanged(this, null);
            // The confirmation appears only when the save link was clicked, not after a deletion.
            if (e != null)
                ShowSaveConfirmation();
        }

        protected override void validateStringDecimal(Object sender, CancelEventArgs e)
        {
            base.validateStringDecimal(sender, e);
        }

        protected override bool ValidateForm(ref String errorText, DataRowState state)
        {
            // An empty list counts as valid, while a current item that is not a DataRowView does
            // not.
            if (BindingContext[dataSet, TNAME_AGGLO].Position < 0) return true;
            DataRowView r = BindingContext[dataSet, TNAME_AGGLO].Current as DataRowView;
            if (r == null) return false;
            String aggCode = currentRow["aggCode"] as String;
            if (aggCode == null)
                aggCode = "";
            String aggName = currentRow["aggName"] as String;
            if (aggName == null)
                aggName = "";
            bool result = true;
            // The code checks run in order prefix, uniqueness, length, and only the first one that
            // fails is reported; e.g. with state key "XY" the code "XY" passes the prefix and,
            // when unused, fails the length check of at least three characters.
            if (!aggCode.StartsWith(UWWTDBaseCtrl.CurrentRep.Reporter.State.Key))
            {
                // Rows added since the last save are marked as mandatory rather than in error; a
                // colour is set only on an enabled box, while the normal colour is set on every
                // branch that passes.
                if (mtxtAggloID.Enabled) mtxtAggloID.BackColor = state == DataRowState.Added ? UWWTD2008.ColMandatory : UWWTD2008.ColError;
                // A line break goes in front of every message except the first, so the collected
                // text shows one message per line.
                if (errorText.Length > 1) errorText += "\r\n";
                errorText += "Code for this Agglomeration has to start with " + UWWTDBaseCtrl.CurrentRep.Reporter.State.Key;
                result = false;
            }
            else if (dataSet.Tables[TNAME_AGGLO].Select("aggCode = '" + aggCode.Replace("'", "''") + "'").Length > 0 &&
                        dataSet.Tables[TNAME_AGGLO].Select("aggCode = '" + aggCode.Replace("'", "''") + "'")[0] != r.Row)
            {
                if (mtxtAggloID.Enabled) mtxtAggloID.BackColor = UWWTD2008.ColError;
                if (errorText.Length > 1) errorText += "\r\n";
                errorText += "Code for Agglomeration already used";
                result = false;
            }
            else if (aggCode.Length < 3)
            {
                if (mtxtAggloID.Enabled) mtxtAggloID.BackColor = state == DataRowState.Added ? UWWTD2008.ColMandatory : UWWTD2008.ColError;
                if (errorText.Length > 1) errorText += "\r\n";
                errorText += "Please specify a valid Agglomeration Code";
                result = false;
            }
            else
                mtxtAggloID.BackColor = UWWTD2008.ColNorm;
            if (aggName.Length < 3)
            {
                if (mtxtAggloName.Enabled) mtxtAggloName.BackColor = state == DataRowState.Added ? UWWTD2008.ColMandatory : UWWTD2008.ColError;
                if (errorText.Length > 1) errorText += "\r\n";
                errorText += "Please provide a name for this Agglomeration";
                result = false;
            }
            else
                mtxtAggloName.BackColor = UWWTD2008.ColNorm;
            // Generated load, longitude and latitude must each hold a value; DBNull fails.
            if (currentRow["aggGenerated"] == null || currentRow["aggGenerated"] is DBNull)
            {
                if (mtxtAggloLoad.Enabled) mtxtAggloLoad.BackColor = state == DataRowState.Added ? UWWTD2008.ColMandatory : UWWTD2008.ColError;
                if (errorText.Length > 1) errorText += "\r\n";
                errorText += "Generated Load is Master Data";
                result = false;
            }
            else
                mtxtAggloLoad.BackColor = UWWTD2008.ColNorm;


            if (currentRow["aggLongitude"] == null || currentRow["aggLongitude"] is DBNull)
            {
                if (mtxtAggloLongitude.Enabled) mtxtAggloLongitude.BackColor = state == DataRowState.Added ? UWWTD2008.ColMandatory : UWWTD2008.ColError;
                if (errorText.Length > 1) errorText += "\r\n";
                errorText += "Longitude is Master Data";
                result = false;
            }
            else
                mtxtAggloLongitude.BackColor = UWWTD2008.ColNorm;
            if (currentRow["aggLatitude"] == null || currentRow["aggLatitude"] is DBNull)
            {
                if (mtxtAggloLatitude.Enabled) mtxtAggloLatitude.BackColor = state == DataRowState.Added ? UWWTD2008.ColMandatory : UWWTD2008.ColError;
                if (errorText.Length > 1) errorText += "\r\n";
                errorText += "Latitude is Master Data";
                result = false;
            }
            else
                mtxtAggloLatitude.BackColor = UWWTD2008.ColNorm;
            if (currentRow["aggPeriodOver"] is DateTime)
            {
                DateTime tmpDate = (DateTime)currentRow["aggPeriodOver"]; // If Null or DBNull? will be seen as not Datetime
                // Both limits are inclusive, since only dates before MIN_VALID_DATE or after
                // MAX_VALID_DATE fail.
                if (tmpDate.CompareTo(UWWTD2008.MIN_VALID_DATE) < 0)
                {
                    mtxtAggloDate.BackColor = UWWTD2008.ColError;
                    if (errorText.Length > 1) errorText += "\r\n";
                    errorText += "Period Date is too early";
                    result = false;
                }
                else if (tmpDate.CompareTo(UWWTD2008.MAX_VALID_DATE) > 0)
                {
                    mtxtAggloDate.BackColor = UWWTD2008.ColError;
                    if (errorText.Length > 1) errorText += "\r\n";
                    errorText += "Period Date is too late";
                    result = false;
                }
                else
                    mtxtAggloDate.BackColor = UWWTD2008.ColNorm;
            }
            else
            {
                // A missing date is marked mandatory whatever the row state.
                mtxtAggloDate.BackColor = UWWTD2008.ColMandatory;
                if (errorText.Length > 1) errorText += "\r\n";
                errorText += "Date of relevant deadline of UWWTD is Master Data";
                result = false;
            }

            return result;
        }

    #region IDisposable Members
    protected override void Dispose(Boolean disposing)
    {
        // Disposes the designer container when there is one, then the base control, which also
        // disposes the child controls.
        if (disposing && this.components != null)
            this.components.Dispose();

        base.Dispose(disposing);
    }
    #endregion
}
}
