/*
 * Edits the discharge-point rows of a shared DataSet for the UWWTD that is selected in the
 * previous control. PerformDataBinding must run first: it loads the discharge-point table once,
 * wraps it in a DataView, and binds the grid and every field to that view. OpenForm then filters
 * the view to the selected uwwID and copies positions from PrevControl. Each change of the current
 * row goes through CurrentDataRowChanged, which keeps exactly one row in edit mode and refreshes
 * the radios and field colours. Saving validates the row, commits it, writes the table through a
 * data adapter and reloads it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace at.zenterix.uwwtd2008.components {
    /// <summary>
    /// This class provides the component to edit discharge points
    /// </summary>
    public class CtrlDischargePointsEdit : UWWTDBaseCtrl {

        /// <summary>
        /// Keys into the shared DataSet. Only the discharge-point table is loaded by this control;
        /// the UWWTD and receiving-area tables are read from the DataSet as they were given.
        /// </summary>
        public const String TNAME_DISCPOINTS = "t_dischargepoints";
        public const String TNAME_RA = "t_receivingareas";
        public const String TNAME_UWWTDS = "uwwtds";


        /// <summary>
        /// Joined to TNAME_UWWTDS with a dot to form the binding path of the child relation, whose
        /// position OpenForm copies from PrevControl.
        /// </summary>
        public const String RNAME_UWWTD_DP = "r_dp_uwwtd_pos";
        /// <summary>
        /// Query prefix; the report ID is appended as text, so RepID 7 gives "... WHERE repID = 7".
        /// The initial load and the adapter in saveData both use it.
        /// </summary>
        public const String SELECT_DISCPOINTS = "select * FROM T_DischargePoints WHERE repID = ";

        private DataSet dataSet;
        /// <summary>
        /// Row view currently held in BeginEdit, or null when no row is selected. Most handlers
        /// return early on null. CurrentDataRowChanged cancels its edit before switching rows, so
        /// edits that were not saved are dropped when the selection moves.
        /// </summary>
        private DataRowView currentRow;
        /// <summary>
        /// View over the discharge-point table, filtered by OpenForm to one uwwID. The grid and all
        /// field bindings share it, and therefore share one currency manager whose position defines
        /// the current row.
        /// </summary>
        private DataView tabDiscPoints;
        private System.ComponentModel.IContainer components;
        private GroupBox groupBox1;
        private Button button2;
        private Button button1;
        private GroupBox groupBox2;
        private Label label1;
        private TextBox txtCode;
        private Label label2;
        private ComboBox comboNuts;
        private TextBox txtName;
        private Label label3;
        private Label label4;
        private TextBox txtLatitude;
        private TextBox txtLongitude;
        private Label label5;
        private Label label6;
        private GroupBox groupRA;
        private RadioButton optSensitive;
        private RadioButton optNormal;
        private ComboBox comboRcaID;
        private Label lblReceivingArea;
        private RadioButton optArt58;
        private RadioButton optLessSensitive;
        private GroupBox grpReceivingWaters;
        private ComboBox comboSurfaceWaters;
        private Label label8;
        private Label label10;
        private ComboBox comboWaterBodyType;
        private Label label9;
        private Label label13;
        private TextBox txtGroundWater;
        private Label label12;
        private TextBox txtWaterBodyType;
        private Label label11;
        private ComboBox comboIrrigation;
        private Label label15;
        private TextBox txtWFDSubUnit;
        private Label label14;
        private TextBox txtReceivingWater;
        private TextBox txtWFDRBD;
        private Label label16;
        private TextBox txtRemarks;
        private Label label17;
        private TextBox txtWaterBodyTypeReferenceDate;
        private Label label23;
        private Label label22;
        private Label label21;
        private Label label20;
        private Label label18;
        private TextBox txtWFDRBDReferenceDate;
        private TextBox txtWFDSubUnitReferenceDate;
        private TextBox txtReceivingWaterReferenceDate;
        private TextBox txtGroundWaterReferenceDate;
        private ComboBox comboState;
        private DataGridView gridDischargePoints;
        private LinkLabel linkSave;
        private Panel panelLSASpecific;
        private ComboBox comboCOMAccept;
        private Label label24;
        private ComboBox comboMSProvide;
        private Label label19;
        private ComboBox comboNotAffect;
        private Label label7;
        private DataGridViewTextBoxColumn dcpCode;
        private DataGridViewTextBoxColumn dcpName;

        /// <summary>
        /// Creates a new CtrlDischargePointsEdit instance.
        /// </summary>
        public CtrlDischargePointsEdit() {
            InitializeComponent();
        }

        /// <summary>
        /// Goes back to the showedit control.
        /// </summary>
        public override void OnBackButtonClick() {
            // Without a main form there is nowhere to navigate, so the click is ignored.
            UWWTD2008MainForm mainForm = UWWTD2008MainForm.getMainForm(this);
            if (mainForm == null) {
                return;
            }
            // EndEdit commits the proposed values so RowState shows whether the row differs from
            // its stored state. If checkExitWithoutSave returns false the control stays open, and
            // BeginEdit puts the row back into edit mode as CurrentDataRowChanged left it.
            if (currentRow != null) {
                currentRow.EndEdit();
                if (currentRow.Row.RowState != DataRowState.Unchanged && !checkExitWithoutSave("Dischargepoints")) {
                    if (currentRow != null) {
                        currentRow.BeginEdit();
                    }
                    return;
                }
            }
            // HasChanges looks at the whole DataSet, but only the discharge-point table is rolled
            // back. Unsaved added, modified and deleted discharge points are all discarded on
            // leaving.
            if (dataSet.HasChanges()) {
                dataSet.Tables[TNAME_DISCPOINTS].RejectChanges();
            }
            // Returns to the control that opened this one, or to the main data-edit screen when
            // there is none.
            if (PrevControl != null) {
                mainForm.getSplitterPanel().setContentPane(PrevControl);
            } else {
                mainForm.OpenDataEditMain();
            }
        }

        public override void OpenForm() {
            // Check if a UWWTD is selected
            if (BindingContext[dataSet, TNAME_UWWTDS].Position < 0) {
                MessageBox.Show(this, "Please select a valid UWWTD to open this Form",
                    "No UWWTD selected", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                OnBackButtonClick();
                return;
            }

            // Each control keeps its own BindingContext, so positions are copied from
            // PrevControl's context. This requires PrevControl to be set. The parent position is
            // copied first because the relation's position depends on it.
            BindingContext[dataSet, TNAME_UWWTDS].Position
                = PrevControl.BindingContext[dataSet, TNAME_UWWTDS].Position;
            BindingContext[dataSet, TNAME_UWWTDS + "." + RNAME_UWWTD_DP].Position
                = PrevControl.BindingContext[dataSet, TNAME_UWWTDS + "." + RNAME_UWWTD_DP].Position;

            // The uwwID value is appended as text, so uwwID 42 gives the filter "uwwID = 42".
            tabDiscPoints.RowFilter
                = "uwwID = " + (BindingContext[dataSet, TNAME_UWWTDS].Current as DataRowView).Row["uwwID"];

            // Both handlers are called directly so the control reflects the newly filtered view.
            // The row handler runs first because OnSurfaceWatersChanged does nothing while
            // currentRow is null.
            CurrentDataRowChanged(this, null);
            OnSurfaceWatersChanged(null, null);
        }

        /// <summary>
        /// Only the first call fills the discharge-point table. Later calls reuse the rows already
        /// in the DataSet, but they build a new view and re-create every binding.
        /// </summary>
        public override void PerformDataBinding(DataSet dataSet) {
            // Initialize internally used variables
            this.dataSet = dataSet;

            // The connection is closed in the finally block even when the fill throws.
            IDbConnection dbcon = mDataFactory.GetConnection();
            try {
                // Load required DataTables
                if (!dataSet.Tables.Contains(TNAME_DISCPOINTS)) {
                    mDataFactory.FillDataAdapter(
                        mDataFactory.CreateDataAdapter(
                            mDataFactory.CreateCommand(
                                SELECT_DISCPOINTS + CurrentRep.RepID, dbcon)
                        ), dataSet, TNAME_DISCPOINTS);
                }
            }
            finally {
                dbcon.Close();
            }

            // A new view needs its own currency manager, so the CurrentChanged handler below is
            // attached to that new manager.
            tabDiscPoints = new DataView(dataSet.Tables[TNAME_DISCPOINTS]);

            // Initialize the gui elements
            // Start with the list of discharge points
            gridDischargePoints.AutoGenerateColumns = false;
            // Columns are not generated, so only the designer's two read-only columns, code and
            // name, appear.
            gridDischargePoints.DataSource = tabDiscPoints;

            // Add all binding
            // DischargePoint
            BindingContext[tabDiscPoints].CurrentChanged
                += new EventHandler(CurrentDataRowChanged);
            // Each DataBindings collection is cleared before Add. WinForms refuses a second
            // binding to the same property, so a repeated PerformDataBinding would fail otherwise.
            txtCode.DataBindings.Clear();
            // With OnValidation the row is updated when the text box validates. A DBNull value is
            // shown as an empty string.
            txtCode.DataBindings.Add("Text", tabDiscPoints, "dcpCode", true,
                DataSourceUpdateMode.OnValidation, "");

            txtName.DataBindings.Clear();
            txtName.DataBindings.Add("Text", tabDiscPoints, "dcpName", true,
                DataSourceUpdateMode.OnValidation, "");

            comboNuts.DataBindings.Clear();
            // DataSource, DisplayMember and ValueMember are set before SelectedValue is bound, so
            // the bound ID can be matched to a list item. The null value -1 is shown for a DBNull
            // column.
            comboNuts.DataSource = mDataFactory.getNUTSTableForCurrentReporter();
            comboNuts.DisplayMember = "nutRegion";
            comboNuts.ValueMember = "nutID";
            comboNuts.DataBindings.Add("SelectedValue", tabDiscPoints, "dcpNuts",
                true, DataSourceUpdateMode.OnValidation, -1);
            
            txtLatitude.DataBindings.Clear();
            // Latitude and longitude go through the base class's Format and Parse handlers for
            // text-to-decimal conversion instead of the default conversion.
            Binding latitudeBind = new Binding("Text", tabDiscPoints, "dcpLatitude",
                true, DataSourceUpdateMode.OnValidation);
            latitudeBind.Format += formatStringDecimal;
            latitudeBind.Parse += parseStringDecimal;
            txtLatitude.DataBindings.Add(latitudeBind);

            txtLongitude.DataBindings.Clear();
            Binding longitudeBind = new Binding("Text", tabDiscPoints, "dcpLongitude",
                true, DataSourceUpdateMode.OnValidation);
            longitudeBind.Format += formatStringDecimal;
            longitudeBind.Parse += parseStringDecimal;
            txtLongitude.DataBindings.Add(longitudeBind);

            comboState.DataBindings.Clear();
            comboState.DataSource = mDataFactory.getLovSTAT();
            comboState.DisplayMember = "lovWert";
            comboState.ValueMember = "lovID";
            comboState.DataBindings.Add("SelectedValue", tabDiscPoints, "dcpState",
                true, DataSourceUpdateMode.OnValidation, -1);

            // Receiving Waters
            comboRcaID.DataBindings.Clear();
            // Receiving areas come straight from the DataSet's receiving-area table, which must
            // already be loaded.
            comboRcaID.DataSource = dataSet.Tables[TNAME_RA];
            comboRcaID.DisplayMember = "rcaName";
            comboRcaID.ValueMember = "rcaID";
            comboRcaID.DataBindings.Add("SelectedValue", tabDiscPoints, "rcaID",
                true, DataSourceUpdateMode.OnValidation, -1);

            mDataFactory.getYNLovValues();

            comboSurfaceWaters.DataBindings.Clear();
            comboSurfaceWaters.DataSource = mDataFactory.getYNLovValues();
            comboSurfaceWaters.DisplayMember = "lovWert";
            comboSurfaceWaters.ValueMember = "lovID";
            comboSurfaceWaters.DataBindings.Add("SelectedValue", tabDiscPoints, "dcpSurfaceWaters",
                true, DataSourceUpdateMode.OnValidation, -1);

            comboWaterBodyType.DataBindings.Clear();
            // The water body type combo is left unbound here; OnSurfaceWatersChanged chooses its
            // list and binds it.
            comboWaterBodyType.DataSource = null;

            // Discharges on land
            comboIrrigation.DataBindings.Clear();
            comboIrrigation.DataSource = mDataFactory.getLovViewByKey("LAND");
            comboIrrigation.DisplayMember = "lovWert";
            comboIrrigation.ValueMember = "lovID";
            comboIrrigation.DataBindings.Add("SelectedValue", tabDiscPoints, "dcpIrrigation",
                true, DataSourceUpdateMode.OnValidation, -1);

            txtWaterBodyType.DataBindings.Clear();
            // These ID and remark boxes use plain bindings with no null text or format string.
            txtWaterBodyType.DataBindings.Add("Text", tabDiscPoints, "dcpWaterBodyID");

            txtGroundWater.DataBindings.Clear();
            txtGroundWater.DataBindings.Add("Text", tabDiscPoints, "dcpGroundWater");

            txtReceivingWater.DataBindings.Clear();
            txtReceivingWater.DataBindings.Add("Text", tabDiscPoints, "dcpReceivingWater");

            txtWFDSubUnit.DataBindings.Clear();
            txtWFDSubUnit.DataBindings.Add("Text", tabDiscPoints, "dcpWFDSubUnit");

            txtWFDRBD.DataBindings.Clear();
            txtWFDRBD.DataBindings.Add("Text", tabDiscPoints, "dcpWFDRBD");

            txtRemarks.DataBindings.Clear();
            txtRemarks.DataBindings.Add("Text", tabDiscPoints, "dcpRemarks");

            txtReceivingWaterReferenceDate.DataBindings.Clear();
            // The format string "d" shows the reference dates in the current culture's short date
            // pattern. DBNull is shown as an empty string.
            txtReceivingWaterReferenceDate.DataBindings.Add("Text", tabDiscPoints, "dcpReceivingWaterReferenceDate",
                true, DataSourceUpdateMode.OnValidation, "", "d");

            txtWFDSubUnitReferenceDate.DataBindings.Clear();
            txtWFDSubUnitReferenceDate.DataBindings.Add("Text", tabDiscPoints, "dcpWFDSubUnitReferenceDate",
                true, DataSourceUpdateMode.OnValidation, "", "d");

            txtWFDRBDReferenceDate.DataBindings.Clear();
            txtWFDRBDReferenceDate.DataBindings.Add("Text", tabDiscPoints, "dcpWFDRBDReferenceDate",
                true, DataSourceUpdateMode.OnValidation, "", "d");

            txtWaterBodyTypeReferenceDate.DataBindings.Clear();
            txtWaterBodyTypeReferenceDate.DataBindings.Add("Text", tabDiscPoints, "dcpWaterBodyReferenceDate",
                true, DataSourceUpdateMode.OnValidation, "", "d");

            txtGroundWaterReferenceDate.DataBindings.Clear();
            txtGroundWaterReferenceDate.DataBindings.Add("Text", tabDiscPoints, "dcpGroundWaterReferenceDate",
                true, DataSourceUpdateMode.OnValidation, "", "d");

            // LSA Specific values
            comboNotAffect.DataBindings.Clear();
            comboNotAffect.DataSource = mDataFactory.getYNLovValues();
            comboNotAffect.DisplayMember = "lovWert";
            comboNotAffect.ValueMember = "lovID";
            comboNotAffect.DataBindings.Add("SelectedValue", tabDiscPoints, "dcpNotAffect",
                true, DataSourceUpdateMode.OnValidation, -1);

            comboMSProvide.DataBindings.Clear();
            comboMSProvide.DataSource = mDataFactory.getYNLovValues();
            comboMSProvide.DisplayMember = "lovWert";
            comboMSProvide.ValueMember = "lovID";
            comboMSProvide.DataBindings.Add("SelectedValue", tabDiscPoints, "dcpMSProvide",
                true, DataSourceUpdateMode.OnValidation, -1);

            comboCOMAccept.DataBindings.Clear();
            comboCOMAccept.DataSource = mDataFactory.getYNLovValues();
            comboCOMAccept.DisplayMember = "lovWert";
            comboCOMAccept.ValueMember = "lovID";
            comboCOMAccept.DataBindings.Add("SelectedValue", tabDiscPoints, "dcpCOMAccept",
                true, DataSourceUpdateMode.OnValidation, -1);
        }


        ////////////////////////////////////////////////////////////////////////

        private void RadioSelected(object sender, EventArgs e) {
            // Unchecking the previously selected radio also raises CheckedChanged. Only the radio
            // that became checked is handled here.
            if (!(sender is RadioButton) || !((RadioButton)sender).Checked) {
                return;
            }
            DataRow[] rows = null;
            if (currentRow == null) {
                return;
            }
            // Maps radios to receiving-area type keys: normal to NA, sensitive to SA, less
            // sensitive to LSA, Art. 5(8) to A58. The LSA panel is shown only for LSA, and the
            // receiving-area combo only for SA and LSA.
            DataTable ratyps = mDataFactory.getRATYPLovValues();
            if (sender == optNormal) {
                rows = ratyps.Select("lovKey = 'NA'");
                panelLSASpecific.Visible = false;
                comboRcaID.Visible = false;
            } else if (sender == optSensitive) {
                rows = ratyps.Select("lovKey = 'SA'");
                panelLSASpecific.Visible = false;
                comboRcaID.Visible = true;
            } else if (sender == optLessSensitive) {
                rows = ratyps.Select("lovKey = 'LSA'");
                panelLSASpecific.Visible = true;
                comboRcaID.Visible = true;
            } else if (sender == optArt58) {
                rows = ratyps.Select("lovKey = 'A58'");
                panelLSASpecific.Visible = false;
                comboRcaID.Visible = false;
            }

            // If the key does not match exactly one list row, both extra controls are hidden and
            // the row is left untouched. The lovID is written only when it differs, so re-checking
            // the stored type leaves the row's state as it was.
            if (rows == null || rows.Length != 1) {
                panelLSASpecific.Visible = false;
                comboRcaID.Visible = false;
            } else {
                if (!rows[0]["lovID"].Equals(currentRow["dcpTypeOfReceivingArea"])) {
                    currentRow["dcpTypeOfReceivingArea"] = rows[0]["lovID"];
                }
            }
        }

        /// <summary>
        /// Shows the stored receiving-area type by checking its radio. When there is no row, the
        /// type is DBNull, or no matching list entry exists, all radios are cleared and the
        /// receiving-area and receiving-waters groups are hidden.
        /// </summary>
        public void refreshRARadios() {
            DataRow[] rows = null;
            if (currentRow == null) {
                rows = new DataRow[0];
            } else {
                DataTable ratyps = mDataFactory.getRATYPLovValues();
                if (currentRow["dcpTypeOfReceivingArea"] is DBNull) {
                    rows = new DataRow[0];
                } else {
                    // The stored ID is appended as text, so ID 5 gives the filter "lovID = 5".
                    rows = ratyps.Select("lovID = " + currentRow["dcpTypeOfReceivingArea"]);
                }
            }

            if (rows.Length == 1) {
                // Checking the matching radio clears the others; checking Art. 5(8) first would
                // write that type into the row and leave it modified. A key not handled by the
                // switch selects Art. 5(8).
                lblReceivingArea.Visible = true;
                comboRcaID.Visible = true;
                grpReceivingWaters.Visible = true;
                switch (rows[0]["lovKey"] as string) {
                    case "NA":
                        optNormal.Checked = true;
                        panelLSASpecific.Visible = false;
                        comboRcaID.Visible = false;
                        lblReceivingArea.Visible = false;
                        break;
                    case "SA":
                        optSensitive.Checked = true;
                        panelLSASpecific.Visible = false;
                        comboRcaID.Visible = true;
                        lblReceivingArea.Visible = true;
                        break;
                    case "LSA":
                        optLessSensitive.Checked = true;
                        panelLSASpecific.Visible = true;
                        comboRcaID.Visible = true;
                        lblReceivingArea.Visible = true;
                        break;
                    case "A58":
                        optArt58.Checked = true;
                        panelLSASpecific.Visible = false;
                        comboRcaID.Visible = false;
                        lblReceivingArea.Visible = false;
                        break;
                    default:
                        optArt58.Checked = true;
                        break;
                }
            } else {
                optNormal.Checked = false;
                optSensitive.Checked = false;
                optLessSensitive.Checked = false;
                optArt58.Checked = false;
                lblReceivingArea.Visible = false;
                comboRcaID.Visible = false;
                grpReceivingWaters.Visible = false;
                panelLSASpecific.Visible = false;
                comboRcaID.Visible = false;
            }
        }


        ////////////////////////////////////////////////////////////////////////


        /// <summary>
        /// Notifies the component that the selected Discharge point has changed. This method updates
        /// all subcomponents.
        /// </summary>
        private void CurrentDataRowChanged(object sender, EventArgs e) {

            // Proposed values of the row being left are discarded, not committed. Only
            // LinkSaveClicked and OnBackButtonClick call EndEdit.
            if (currentRow != null) {
                currentRow.CancelEdit();
                currentRow = null;
            }

            // A negative position, such as an empty filtered view, leaves currentRow null, and the
            // dependent controls are then disabled.
            if (BindingContext[tabDiscPoints].Position >= 0) {
                DataRowView drv = BindingContext[tabDiscPoints].Current as DataRowView;
                if (drv != null) {
                    // Edit the new row
                    currentRow = drv;
                    currentRow.BeginEdit();
                }
            }

            // Update dependent components
            updateComponentView();
            refreshRARadios();
        }

        /// <summary>
        /// Updates the component's view to reflect the current state
        /// </summary>
        private void updateComponentView() {
            // The error text is not used here; ValidateForm is called only for its colouring and
            // read-only settings.
            String errors = "";
            base.updateComponentView(BindingContext[tabDiscPoints]);

            if (currentRow == null) {
                // Disable all controls that are only usefull when a current row is present
                groupRA.Enabled = false;
                panelLSASpecific.Visible = false;
                ValidateForm(ref errors, DataRowState.Detached);

                return;
            }

            groupRA.Enabled = true;

            // The code can be edited only on rows that have not been saved yet. Once a row is
            // stored, its code stays fixed.
            txtCode.ReadOnly = (currentRow.Row.RowState == DataRowState.Added)
                ? false : true;
            txtName.ReadOnly = false;

            // Check if content is valid (color text fields)
            ValidateForm(ref errors, currentRow.Row.RowState);
        }

        /// <summary>
        /// Updates the database with the new values
        /// </summary>
        private void LinkSaveClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            // The order matters: validate, EndEdit to commit the proposed values, then write. If
            // validation fails, nothing is committed and the row stays in edit mode.
            if (currentRow == null) {
                return;
            }
            String errText = "";
            if (!ValidateForm(ref errText, currentRow.Row.RowState)) {
                MessageBox.Show(this, "Please correct the following Form errors:\r\n"
                    + errText, "Form Validation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            currentRow.EndEdit();
            saveData();
            ShowSaveConfirmation();
            updateComponentView();
        }

        private void saveData() {
            // Save all data to the database
            IDbConnection dbcon = mDataFactory.GetConnection();
            try {
                // Constraints are turned off while the table is written and reloaded. The previous
                // setting is restored in the finally block even when the update throws.
                bool ec = dataSet.EnforceConstraints;
                IDbCommand insCmd = mDataFactory.CreateCommand(SELECT_DISCPOINTS + CurrentRep.RepID, dbcon);
                IDbDataAdapter insDa = mDataFactory.CreateFullDataAdapter(insCmd);
                try {
                    dataSet.EnforceConstraints = false;

                    // The position is saved before the reload and restored only if it is still
                    // inside the view. Saving with position 3 when only 3 rows remain leaves the
                    // position where the reload put it.
                    int pos = BindingContext[tabDiscPoints].Position;

                    mDataFactory.UpdateDataAdapter(insDa, dataSet, TNAME_DISCPOINTS);
                    mDataFactory.FillDataAdapter(insDa, dataSet, TNAME_DISCPOINTS);

                    if (pos < BindingContext[tabDiscPoints].Count) {
                        BindingContext[tabDiscPoints].Position = pos;
                    }
                    // A CtrlUWWTDEdit parent is told about the new discharge points, using the
                    // same open connection before it is closed.
                    if (Parent is CtrlUWWTDEdit) {
                        ((CtrlUWWTDEdit)Parent).UpdateDiscPoints(dataSet, dbcon);
                    }
                }
                finally {
                    dataSet.EnforceConstraints = ec;
                }
            }
            finally {
                dbcon.Close();
            }
        }

        /// <summary>
        /// Inserts a new Discharge Point for the selected UWWTD
        /// </summary>
        private void InsertNewRow(object sender, EventArgs e) {
            // Create a new data row
            DataRow newRow = dataSet.Tables[TNAME_DISCPOINTS].NewRow();
            // New rows start with the report and current UWWTD IDs, the STAT entry with key "1",
            // the RATYP entry with key "NA", and the reporter's state key as the code. The
            // prefilled code already meets the prefix rule in ValidateForm.
            newRow["repID"] = CurrentRep.RepID;
            newRow["uwwID"] = (BindingContext[dataSet, TNAME_UWWTDS].Current as DataRowView)["uwwID"];
            newRow["dcpState"] = mDataFactory.getLovRowByKey("STAT","1")["lovID"];
            newRow["dcpTypeOfReceivingArea"] = mDataFactory.getLovRowByKey("RATYP","NA")["lovID"];
            newRow["dcpCode"] = CurrentRep.Reporter.State.Key;
            dataSet.Tables[TNAME_DISCPOINTS].Rows.Add(newRow);
            // The new row shares the view's uwwID filter, so it appears in the view. With no Sort
            // set, it is the last row.
            BindingContext[tabDiscPoints].Position = tabDiscPoints.Count - 1;
            // Mono raises no CurrentChanged for the first row of a list.
            if (currentRow == null) CurrentDataRowChanged(this, null);
        }

        /// <summary>
        /// Rows never saved are simply removed from the table. Stored rows are marked deleted and
        /// saved at once. CancelEdit runs first in both cases so the proposed values are dropped
        /// before the row goes away.
        /// </summary>
        private void DeleteRow(object sender, EventArgs e) {
            if (currentRow == null) {
                return;
            }
            if (ShowConfirmDelete()) {
                if (currentRow.Row.RowState == DataRowState.Added) {
                    currentRow.CancelEdit();
                    dataSet.Tables[TNAME_DISCPOINTS].Rows.Remove(currentRow.Row);
                } else {
                    currentRow.CancelEdit();
                    currentRow.Delete();

                    saveData();
                }
            }
        }

        /// <summary>
        /// Wired to the Validating events of latitude and longitude; it only forwards to the base
        /// check.
        /// </summary>
        protected override void validateStringDecimal(object sender, CancelEventArgs e)
        {
            base.validateStringDecimal(sender, e);
        }

        /// <summary>
        /// Chooses the water body type list from the surface-water answer. Key "1" gives WATTYP1
        /// limited to CW, ES and FW; key "0" gives WATTYP2 limited to LC and LF. Any other answer
        /// disables the combo.
        /// </summary>
        private void OnSurfaceWatersChanged(object sender, EventArgs e) {
            if (currentRow == null) {
                comboWaterBodyType.DataSource = null;
                comboWaterBodyType.Enabled = false;
                return;
            }
            if (mDataFactory.getLovRowByID(comboSurfaceWaters.SelectedValue)["lovKey"].Equals("1")) {
                DataView wate = mDataFactory.getLovViewByKey("WATTYP1");
                // The key filter is ANDed onto the view's existing RowFilter. The binding is
                // re-added after the new DataSource so SelectedValue is matched against the new
                // list.
                wate.RowFilter = wate.RowFilter + " AND (lovKey = 'CW' OR lovKey = 'ES' OR lovKey = 'FW')";
                comboWaterBodyType.DisplayMember = "lovWert";
                comboWaterBodyType.ValueMember = "lovID";
                comboWaterBodyType.DataBindings.Clear();
                comboWaterBodyType.Enabled = true;
                comboWaterBodyType.DataSource = wate;
                comboWaterBodyType.DataBindings.Add("SelectedValue", tabDiscPoints, "dcpWaterbodyType",
                    true, DataSourceUpdateMode.OnValidation, -1);
            } else if (mDataFactory.getLovRowByID(comboSurfaceWaters.SelectedValue)["lovKey"].Equals("0")) {
                DataView wate = mDataFactory.getLovViewByKey("WATTYP2");
                wate.RowFilter = wate.RowFilter + " AND (lovKey = 'LC' OR lovKey = 'LF')";
                comboWaterBodyType.DisplayMember = "lovWert";
                comboWaterBodyType.ValueMember = "lovID";
                comboWaterBodyType.DataBindings.Clear();
                comboWaterBodyType.Enabled = true;
                comboWaterBodyType.DataSource = wate;
                comboWaterBodyType.DataBindings.Add("SelectedValue", tabDiscPoints, "dcpWaterbodyType",
                    true, DataSourceUpdateMode.OnValidation, -1);
            } else {
                comboWaterBodyType.DataSource = null;
                comboWaterBodyType.Enabled = false;
            }
        }

        /// <summary>
        /// Collects every failing check into errorText, separated by CRLF, colours the fields, and
        /// returns false if any check failed. New rows show missing values in the mandatory colour;
        /// stored rows show them in the error colour.
        /// </summary>
        protected override bool ValidateForm(ref String errorText, DataRowState state) {
            errorText = "";
            bool result = true;

            // With no current row, the key fields are made read-only in the normal colour, and the
            // form counts as valid.
            if (currentRow == null) {
                txtCode.BackColor = UWWTD2008.ColNorm;
                txtCode.ReadOnly = true;
                txtName.BackColor = UWWTD2008.ColNorm;
                txtName.ReadOnly = true;
                txtLatitude.BackColor = UWWTD2008.ColNorm;
                txtLatitude.ReadOnly = true;
                txtLongitude.BackColor = UWWTD2008.ColNorm;
                txtLongitude.ReadOnly = true;
                return result;
            }

            txtLatitude.ReadOnly = false;
            txtLongitude.ReadOnly = false;
            txtCode.BackColor = (state == DataRowState.Added) ? UWWTD2008.ColMandatory : UWWTD2008.ColNorm;
            txtCode.ReadOnly = (state == DataRowState.Added) ? false : true;
            txtName.BackColor = UWWTD2008.ColNorm;
            txtLatitude.BackColor = (state == DataRowState.Added) ? UWWTD2008.ColMandatory : UWWTD2008.ColNorm;
            txtLongitude.BackColor = (state == DataRowState.Added) ? UWWTD2008.ColMandatory : UWWTD2008.ColNorm;

            // Textboxes
            String dcpCode = currentRow["dcpCode"] as String;
            if (dcpCode == null) {
                dcpCode = "";
            }
            String dcpName = currentRow["dcpName"] as String;
            if (dcpName == null) {
                dcpName = "";
            }

            String sLongitude = currentRow["dcpLongitude"] as String;
            String sLatitude = currentRow["dcpLatitude"] as String;

            /**Checks the Name*/
            if (dcpName.Length < 3)
            {
                errorText = "Please specify a Name for this Dischargepoint";
                txtName.BackColor = (state == DataRowState.Added) ? UWWTD2008.ColMandatory : UWWTD2008.ColError;
                result = false;
            }

            if (dcpCode.Length < 3) {
                // A separator is added only when earlier messages exist, so the text never starts
                // with a line break.
                if (errorText.Length > 1) errorText += "\r\n";
                errorText += "Please specify a Valid ID for this Dischargepoint";
                txtCode.BackColor = (state == DataRowState.Added) ? UWWTD2008.ColMandatory : UWWTD2008.ColError;
                result = false;
            }
            else {
                // Single quotes are doubled to form a filter literal. At most 0 other matches are
                // allowed for an Added row and 1 otherwise, so a stored row whose code occurs
                // once, itself, passes.
                if (dataSet.Tables[TNAME_DISCPOINTS].Select("dcpCode = '" + dcpCode.Replace("'", "''") + "'").Length > ((state == DataRowState.Added) ? 0 : 1)) {
                    if (errorText.Length > 1)
                        errorText += "\r\n";
                    errorText += "The rcaCode is already used";
                    txtCode.BackColor = UWWTD2008.ColError;
                    result = false;
                } else if (!dcpCode.StartsWith(CurrentRep.Reporter.State.Key)) {
                    if (errorText.Length > 1)
                        errorText += "\r\n";
                    errorText += "The rcaCode should start with " + CurrentRep.Reporter.State.Key;
                    txtCode.BackColor = (state == DataRowState.Added) ? UWWTD2008.ColMandatory : UWWTD2008.ColError;
                    result = false;
                }
            }
            // Missing coordinates become "", which fails the length check below.
            if (sLongitude==null)
            {
                sLongitude = "";
            }
            if (sLatitude==null)
            {
                sLatitude = "";
            }

            /**Checks the Latitude*/
            if (sLatitude.Length<1)
            {
                txtLatitude.BackColor=UWWTD2008.ColMandatory;
                if (errorText.Length >1) errorText +="\r\n";
                errorText += "Latitiude is Master Data";
                result = false;
            }

            /**Checks the value for Longitude*/
            if (sLongitude.Length < 1)
            {
                txtLongitude.BackColor = UWWTD2008.ColMandatory;
                if (errorText.Length > 1) errorText += "\r\n";
                errorText += "Longitude is Master Data";
                result = false;
            }

            // The water body type counts as missing when the combo is disabled, because the
            // surface-water answer is neither key, or when nothing is selected.
            if (!comboWaterBodyType.Enabled || comboWaterBodyType.SelectedValue==null)
            {
                comboWaterBodyType.BackColor = UWWTD2008.ColMandatory;
                if (errorText.Length > 1) errorText += "\r\n";
                errorText += "Discharge is Master Data";
                result = false;
            } else
            {
                comboWaterBodyType.BackColor = UWWTD2008.ColNorm;
            }

            // The five ID fields are optional; checkID flags them only when they are filled in and
            // have the wrong prefix.
            if (!checkID(txtWaterBodyType, "WFD waterbody ID", ref errorText)) {
                result = false;
            }
            if (!checkID(txtGroundWater, "groundwaterbody ID", ref errorText)) {
                result = false;
            }
            if (!checkID(txtReceivingWater, "receiving water ID", ref errorText)) {
                result = false;
            }
            if (!checkID(txtWFDSubUnit, "WFD sub unit ID", ref errorText)) {
                result = false;
            }
            if (!checkID(txtWFDRBD, "WFD river basin district ID", ref errorText)) {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// An empty text passes. A non-empty text must start with the reporter's state key: with
        /// key "AB", "AB12" is accepted and "X12" is marked with the error colour and a message.
        /// </summary>
        private static bool checkID(TextBox control, string desc, ref String errorText) {
            if (control.Text != null && control.Text.Length > 0 && !control.Text.StartsWith(CurrentRep.Reporter.State.Key)) {
                control.BackColor = UWWTD2008.ColError;
                if (errorText.Length > 1) errorText += "\r\n";
                errorText += desc + " has to start with " + CurrentRep.Reporter.State.Key;
                return false;
            } else {
                control.BackColor = UWWTD2008.ColNorm;
                return true;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Frees the designer's component container only on explicit disposal, then lets the
            // base class dispose the controls.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.gridDischargePoints = new System.Windows.Forms.DataGridView();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.comboState = new System.Windows.Forms.ComboBox();
            this.label17 = new System.Windows.Forms.Label();
            this.grpReceivingWaters = new System.Windows.Forms.GroupBox();
            this.txtWFDRBDReferenceDate = new System.Windows.Forms.TextBox();
            this.txtWFDSubUnitReferenceDate = new System.Windows.Forms.TextBox();
            this.txtReceivingWaterReferenceDate = new System.Windows.Forms.TextBox();
            this.txtGroundWaterReferenceDate = new System.Windows.Forms.TextBox();
            this.txtWaterBodyTypeReferenceDate = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.txtWFDRBD = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.txtWFDSubUnit = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.txtReceivingWater = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.txtGroundWater = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.txtWaterBodyType = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.comboIrrigation = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.comboWaterBodyType = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.comboSurfaceWaters = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.groupRA = new System.Windows.Forms.GroupBox();
            this.comboRcaID = new System.Windows.Forms.ComboBox();
            this.lblReceivingArea = new System.Windows.Forms.Label();
            this.optArt58 = new System.Windows.Forms.RadioButton();
            this.optLessSensitive = new System.Windows.Forms.RadioButton();
            this.optSensitive = new System.Windows.Forms.RadioButton();
            this.optNormal = new System.Windows.Forms.RadioButton();
            this.txtLatitude = new System.Windows.Forms.TextBox();
            this.txtLongitude = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.comboNuts = new System.Windows.Forms.ComboBox();
            this.txtName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtCode = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.txtRemarks = new System.Windows.Forms.TextBox();
            this.linkSave = new System.Windows.Forms.LinkLabel();
            this.panelLSASpecific = new System.Windows.Forms.Panel();
            this.comboCOMAccept = new System.Windows.Forms.ComboBox();
            this.label24 = new System.Windows.Forms.Label();
            this.comboMSProvide = new System.Windows.Forms.ComboBox();
            this.label19 = new System.Windows.Forms.Label();
            this.comboNotAffect = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.dcpCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dcpName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridDischargePoints)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.grpReceivingWaters.SuspendLayout();
            this.groupRA.SuspendLayout();
            this.panelLSASpecific.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.gridDischargePoints);
            this.groupBox1.Controls.Add(this.button2);
            this.groupBox1.Controls.Add(this.button1);
            this.groupBox1.Location = new System.Drawing.Point(12, 13);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(696, 157);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "List of discharge points";
            // 
            // gridDischargePoints
            // 
            this.gridDischargePoints.AllowUserToAddRows = false;
            this.gridDischargePoints.AllowUserToDeleteRows = false;
            this.gridDischargePoints.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gridDischargePoints.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridDischargePoints.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dcpCode,
            this.dcpName});
            this.gridDischargePoints.Location = new System.Drawing.Point(6, 19);
            this.gridDischargePoints.MultiSelect = false;
            this.gridDischargePoints.Name = "gridDischargePoints";
            this.gridDischargePoints.RowHeadersVisible = false;
            this.gridDischargePoints.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridDischargePoints.Size = new System.Drawing.Size(684, 102);
            this.gridDischargePoints.TabIndex = 3;
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(386, 127);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(134, 24);
            this.button2.TabIndex = 2;
            this.button2.Text = "Delete a discharge point";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.DeleteRow);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(135, 127);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(134, 24);
            this.button1.TabIndex = 1;
            this.button1.Text = "Insert a discharge point";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.InsertNewRow);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.comboState);
            this.groupBox2.Controls.Add(this.label17);
            this.groupBox2.Controls.Add(this.grpReceivingWaters);
            this.groupBox2.Controls.Add(this.groupRA);
            this.groupBox2.Controls.Add(this.txtLatitude);
            this.groupBox2.Controls.Add(this.txtLongitude);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.comboNuts);
            this.groupBox2.Controls.Add(this.txtName);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.txtCode);
            this.groupBox2.Location = new System.Drawing.Point(14, 184);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(694, 516);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Master data of discharge point";
            // 
            // comboState
            // 
            this.comboState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboState.FormattingEnabled = true;
            this.comboState.Location = new System.Drawing.Point(259, 111);
            this.comboState.Name = "comboState";
            this.comboState.Size = new System.Drawing.Size(121, 21);
            this.comboState.TabIndex = 6;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(6, 114);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(247, 13);
            this.label17.TabIndex = 14;
            this.label17.Text = "Status of the discharge point for the reference date";
            // 
            // grpReceivingWaters
            // 
            this.grpReceivingWaters.Controls.Add(this.txtWFDRBDReferenceDate);
            this.grpReceivingWaters.Controls.Add(this.txtWFDSubUnitReferenceDate);
            this.grpReceivingWaters.Controls.Add(this.txtReceivingWaterReferenceDate);
            this.grpReceivingWaters.Controls.Add(this.txtGroundWaterReferenceDate);
            this.grpReceivingWaters.Controls.Add(this.txtWaterBodyTypeReferenceDate);
            this.grpReceivingWaters.Controls.Add(this.label23);
            this.grpReceivingWaters.Controls.Add(this.label22);
            this.grpReceivingWaters.Controls.Add(this.label21);
            this.grpReceivingWaters.Controls.Add(this.label20);
            this.grpReceivingWaters.Controls.Add(this.label18);
            this.grpReceivingWaters.Controls.Add(this.txtWFDRBD);
            this.grpReceivingWaters.Controls.Add(this.label15);
            this.grpReceivingWaters.Controls.Add(this.txtWFDSubUnit);
            this.grpReceivingWaters.Controls.Add(this.label14);
            this.grpReceivingWaters.Controls.Add(this.txtReceivingWater);
            this.grpReceivingWaters.Controls.Add(this.label13);
            this.grpReceivingWaters.Controls.Add(this.txtGroundWater);
            this.grpReceivingWaters.Controls.Add(this.label12);
            this.grpReceivingWaters.Controls.Add(this.txtWaterBodyType);
            this.grpReceivingWaters.Controls.Add(this.label11);
            this.grpReceivingWaters.Controls.Add(this.comboIrrigation);
            this.grpReceivingWaters.Controls.Add(this.label10);
            this.grpReceivingWaters.Controls.Add(this.comboWaterBodyType);
            this.grpReceivingWaters.Controls.Add(this.label9);
            this.grpReceivingWaters.Controls.Add(this.comboSurfaceWaters);
            this.grpReceivingWaters.Controls.Add(this.label8);
            this.grpReceivingWaters.Location = new System.Drawing.Point(17, 270);
            this.grpReceivingWaters.Name = "grpReceivingWaters";
            this.grpReceivingWaters.Size = new System.Drawing.Size(659, 233);
            this.grpReceivingWaters.TabIndex = 13;
            this.grpReceivingWaters.TabStop = false;
            this.grpReceivingWaters.Text = "Receiving waters";
            // 
            // txtWFDRBDReferenceDate
            // 
            this.txtWFDRBDReferenceDate.Location = new System.Drawing.Point(478, 204);
            this.txtWFDRBDReferenceDate.Name = "txtWFDRBDReferenceDate";
            this.txtWFDRBDReferenceDate.Size = new System.Drawing.Size(132, 20);
            this.txtWFDRBDReferenceDate.TabIndex = 24;
            // 
            // txtWFDSubUnitReferenceDate
            // 
            this.txtWFDSubUnitReferenceDate.Location = new System.Drawing.Point(478, 178);
            this.txtWFDSubUnitReferenceDate.Name = "txtWFDSubUnitReferenceDate";
            this.txtWFDSubUnitReferenceDate.Size = new System.Drawing.Size(132, 20);
            this.txtWFDSubUnitReferenceDate.TabIndex = 22;
            // 
            // txtReceivingWaterReferenceDate
            // 
            this.txtReceivingWaterReferenceDate.Location = new System.Drawing.Point(478, 151);
            this.txtReceivingWaterReferenceDate.Name = "txtReceivingWaterReferenceDate";
            this.txtReceivingWaterReferenceDate.Size = new System.Drawing.Size(132, 20);
            this.txtReceivingWaterReferenceDate.TabIndex = 20;
            // 
            // txtGroundWaterReferenceDate
            // 
            this.txtGroundWaterReferenceDate.Location = new System.Drawing.Point(478, 125);
            this.txtGroundWaterReferenceDate.Name = "txtGroundWaterReferenceDate";
            this.txtGroundWaterReferenceDate.Size = new System.Drawing.Size(132, 20);
            this.txtGroundWaterReferenceDate.TabIndex = 18;
            // 
            // txtWaterBodyTypeReferenceDate
            // 
            this.txtWaterBodyTypeReferenceDate.Location = new System.Drawing.Point(478, 99);
            this.txtWaterBodyTypeReferenceDate.Name = "txtWaterBodyTypeReferenceDate";
            this.txtWaterBodyTypeReferenceDate.Size = new System.Drawing.Size(132, 20);
            this.txtWaterBodyTypeReferenceDate.TabIndex = 16;
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(356, 207);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(116, 13);
            this.label23.TabIndex = 22;
            this.label23.Text = "Reference Period of ID";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(356, 181);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(116, 13);
            this.label22.TabIndex = 21;
            this.label22.Text = "Reference Period of ID";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(356, 154);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(116, 13);
            this.label21.TabIndex = 20;
            this.label21.Text = "Reference Period of ID";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(356, 128);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(116, 13);
            this.label20.TabIndex = 19;
            this.label20.Text = "Reference Period of ID";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(356, 102);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(116, 13);
            this.label18.TabIndex = 17;
            this.label18.Text = "Reference Period of ID";
            // 
            // txtWFDRBD
            // 
            this.txtWFDRBD.Location = new System.Drawing.Point(209, 204);
            this.txtWFDRBD.MaxLength = 64;
            this.txtWFDRBD.Name = "txtWFDRBD";
            this.txtWFDRBD.Size = new System.Drawing.Size(132, 20);
            this.txtWFDRBD.TabIndex = 23;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(61, 207);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(142, 13);
            this.label15.TabIndex = 15;
            this.label15.Text = "ID of WFD river basin district";
            // 
            // txtWFDSubUnit
            // 
            this.txtWFDSubUnit.Location = new System.Drawing.Point(209, 178);
            this.txtWFDSubUnit.MaxLength = 64;
            this.txtWFDSubUnit.Name = "txtWFDSubUnit";
            this.txtWFDSubUnit.Size = new System.Drawing.Size(132, 20);
            this.txtWFDSubUnit.TabIndex = 21;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(105, 181);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(98, 13);
            this.label14.TabIndex = 13;
            this.label14.Text = "ID of WFD sub-unit";
            // 
            // txtReceivingWater
            // 
            this.txtReceivingWater.Location = new System.Drawing.Point(209, 151);
            this.txtReceivingWater.MaxLength = 64;
            this.txtReceivingWater.Name = "txtReceivingWater";
            this.txtReceivingWater.Size = new System.Drawing.Size(132, 20);
            this.txtReceivingWater.TabIndex = 19;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(98, 154);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(105, 13);
            this.label13.TabIndex = 10;
            this.label13.Text = "ID of receiving water";
            // 
            // txtGroundWater
            // 
            this.txtGroundWater.Location = new System.Drawing.Point(209, 125);
            this.txtGroundWater.MaxLength = 64;
            this.txtGroundWater.Name = "txtGroundWater";
            this.txtGroundWater.Size = new System.Drawing.Size(132, 20);
            this.txtGroundWater.TabIndex = 17;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(88, 128);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(115, 13);
            this.label12.TabIndex = 8;
            this.label12.Text = "ID of groundwaterbody";
            // 
            // txtWaterBodyType
            // 
            this.txtWaterBodyType.Location = new System.Drawing.Point(209, 100);
            this.txtWaterBodyType.MaxLength = 64;
            this.txtWaterBodyType.Name = "txtWaterBodyType";
            this.txtWaterBodyType.Size = new System.Drawing.Size(132, 20);
            this.txtWaterBodyType.TabIndex = 15;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(93, 103);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(110, 13);
            this.label11.TabIndex = 6;
            this.label11.Text = "ID of WFD waterbody";
            // 
            // comboIrrigation
            // 
            this.comboIrrigation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboIrrigation.FormattingEnabled = true;
            this.comboIrrigation.Location = new System.Drawing.Point(292, 70);
            this.comboIrrigation.Name = "comboIrrigation";
            this.comboIrrigation.Size = new System.Drawing.Size(170, 21);
            this.comboIrrigation.TabIndex = 14;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(14, 73);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(272, 13);
            this.label10.TabIndex = 4;
            this.label10.Text = "In case of discharge on land please specifiy the purpose";
            // 
            // comboWaterBodyType
            // 
            this.comboWaterBodyType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboWaterBodyType.FormattingEnabled = true;
            this.comboWaterBodyType.Location = new System.Drawing.Point(209, 40);
            this.comboWaterBodyType.Name = "comboWaterBodyType";
            this.comboWaterBodyType.Size = new System.Drawing.Size(234, 21);
            this.comboWaterBodyType.TabIndex = 13;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(14, 48);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(55, 13);
            this.label9.TabIndex = 2;
            this.label9.Text = "Discharge";
            // 
            // comboSurfaceWaters
            // 
            this.comboSurfaceWaters.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboSurfaceWaters.FormattingEnabled = true;
            this.comboSurfaceWaters.Items.AddRange(new object[] {
            "Yes",
            "No"});
            this.comboSurfaceWaters.Location = new System.Drawing.Point(209, 14);
            this.comboSurfaceWaters.Name = "comboSurfaceWaters";
            this.comboSurfaceWaters.Size = new System.Drawing.Size(67, 21);
            this.comboSurfaceWaters.TabIndex = 12;
            this.comboSurfaceWaters.SelectedIndexChanged += new System.EventHandler(this.OnSurfaceWatersChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(9, 22);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(194, 13);
            this.label8.TabIndex = 0;
            this.label8.Text = "Are there surface waters availabe (Y/N)";
            // 
            // groupRA
            // 
            this.groupRA.Controls.Add(this.comboRcaID);
            this.groupRA.Controls.Add(this.lblReceivingArea);
            this.groupRA.Controls.Add(this.optArt58);
            this.groupRA.Controls.Add(this.optLessSensitive);
            this.groupRA.Controls.Add(this.optSensitive);
            this.groupRA.Controls.Add(this.optNormal);
            this.groupRA.Location = new System.Drawing.Point(17, 144);
            this.groupRA.Name = "groupRA";
            this.groupRA.Size = new System.Drawing.Size(658, 120);
            this.groupRA.TabIndex = 12;
            this.groupRA.TabStop = false;
            this.groupRA.Text = "Select degree of the sensitvity of the receiving area";
            // 
            // comboRcaID
            // 
            this.comboRcaID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboRcaID.FormattingEnabled = true;
            this.comboRcaID.Location = new System.Drawing.Point(294, 46);
            this.comboRcaID.Name = "comboRcaID";
            this.comboRcaID.Size = new System.Drawing.Size(281, 21);
            this.comboRcaID.TabIndex = 11;
            // 
            // lblReceivingArea
            // 
            this.lblReceivingArea.AutoSize = true;
            this.lblReceivingArea.Location = new System.Drawing.Point(291, 31);
            this.lblReceivingArea.Name = "lblReceivingArea";
            this.lblReceivingArea.Size = new System.Drawing.Size(79, 13);
            this.lblReceivingArea.TabIndex = 4;
            this.lblReceivingArea.Text = "Receiving area";
            // 
            // optArt58
            // 
            this.optArt58.AutoSize = true;
            this.optArt58.Location = new System.Drawing.Point(19, 97);
            this.optArt58.Name = "optArt58";
            this.optArt58.Size = new System.Drawing.Size(62, 17);
            this.optArt58.TabIndex = 10;
            this.optArt58.TabStop = true;
            this.optArt58.Text = "Art. 5(8)";
            this.optArt58.UseVisualStyleBackColor = true;
            this.optArt58.CheckedChanged += new System.EventHandler(this.RadioSelected);
            // 
            // optLessSensitive
            // 
            this.optLessSensitive.AutoSize = true;
            this.optLessSensitive.Location = new System.Drawing.Point(19, 73);
            this.optLessSensitive.Name = "optLessSensitive";
            this.optLessSensitive.Size = new System.Drawing.Size(115, 17);
            this.optLessSensitive.TabIndex = 9;
            this.optLessSensitive.TabStop = true;
            this.optLessSensitive.Text = "Less sensitive area";
            this.optLessSensitive.UseVisualStyleBackColor = true;
            this.optLessSensitive.CheckedChanged += new System.EventHandler(this.RadioSelected);
            // 
            // optSensitive
            // 
            this.optSensitive.AutoSize = true;
            this.optSensitive.Location = new System.Drawing.Point(19, 50);
            this.optSensitive.Name = "optSensitive";
            this.optSensitive.Size = new System.Drawing.Size(176, 17);
            this.optSensitive.TabIndex = 8;
            this.optSensitive.TabStop = true;
            this.optSensitive.Text = "Sensitive area (or its catchment)";
            this.optSensitive.UseVisualStyleBackColor = true;
            this.optSensitive.CheckedChanged += new System.EventHandler(this.RadioSelected);
            // 
            // optNormal
            // 
            this.optNormal.AutoSize = true;
            this.optNormal.Location = new System.Drawing.Point(19, 27);
            this.optNormal.Name = "optNormal";
            this.optNormal.Size = new System.Drawing.Size(82, 17);
            this.optNormal.TabIndex = 7;
            this.optNormal.TabStop = true;
            this.optNormal.Text = "Normal area";
            this.optNormal.UseVisualStyleBackColor = true;
            this.optNormal.CheckedChanged += new System.EventHandler(this.RadioSelected);
            // 
            // txtLatitude
            // 
            this.txtLatitude.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.txtLatitude.Location = new System.Drawing.Point(355, 79);
            this.txtLatitude.MaxLength = 20;
            this.txtLatitude.Name = "txtLatitude";
            this.txtLatitude.Size = new System.Drawing.Size(136, 20);
            this.txtLatitude.TabIndex = 5;
            this.txtLatitude.Validating += new System.ComponentModel.CancelEventHandler(this.validateStringDecimal);
            // 
            // txtLongitude
            // 
            this.txtLongitude.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.txtLongitude.Location = new System.Drawing.Point(133, 79);
            this.txtLongitude.MaxLength = 20;
            this.txtLongitude.Name = "txtLongitude";
            this.txtLongitude.Size = new System.Drawing.Size(136, 20);
            this.txtLongitude.TabIndex = 4;
            this.txtLongitude.Validating += new System.ComponentModel.CancelEventHandler(this.validateStringDecimal);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(292, 85);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(45, 13);
            this.label6.TabIndex = 9;
            this.label6.Text = "Latitude";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(78, 85);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(54, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "Longitude";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 85);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(66, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "Coordinates:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(47, 52);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(80, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Region (NUTS)";
            // 
            // comboNuts
            // 
            this.comboNuts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboNuts.FormattingEnabled = true;
            this.comboNuts.Location = new System.Drawing.Point(133, 49);
            this.comboNuts.Name = "comboNuts";
            this.comboNuts.Size = new System.Drawing.Size(365, 21);
            this.comboNuts.TabIndex = 3;
            // 
            // txtName
            // 
            this.txtName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.txtName.Location = new System.Drawing.Point(465, 20);
            this.txtName.MaxLength = 255;
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(223, 20);
            this.txtName.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(327, 23);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(140, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Name of the discharge point";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(123, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "ID of the discharge point";
            // 
            // txtCode
            // 
            this.txtCode.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.txtCode.Location = new System.Drawing.Point(133, 20);
            this.txtCode.MaxLength = 32;
            this.txtCode.Name = "txtCode";
            this.txtCode.Size = new System.Drawing.Size(184, 20);
            this.txtCode.TabIndex = 1;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(29, 713);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(49, 13);
            this.label16.TabIndex = 2;
            this.label16.Text = "Remarks";
            // 
            // txtRemarks
            // 
            this.txtRemarks.Location = new System.Drawing.Point(35, 735);
            this.txtRemarks.MaxLength = 4096;
            this.txtRemarks.Multiline = true;
            this.txtRemarks.Name = "txtRemarks";
            this.txtRemarks.Size = new System.Drawing.Size(654, 63);
            this.txtRemarks.TabIndex = 25;
            // 
            // linkSave
            // 
            this.linkSave.AutoSize = true;
            this.linkSave.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkSave.Location = new System.Drawing.Point(646, 808);
            this.linkSave.Name = "linkSave";
            this.linkSave.Size = new System.Drawing.Size(45, 20);
            this.linkSave.TabIndex = 29;
            this.linkSave.TabStop = true;
            this.linkSave.Text = "Save";
            this.linkSave.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkSaveClicked);
            // 
            // panelLSASpecific
            // 
            this.panelLSASpecific.Controls.Add(this.comboCOMAccept);
            this.panelLSASpecific.Controls.Add(this.label24);
            this.panelLSASpecific.Controls.Add(this.comboMSProvide);
            this.panelLSASpecific.Controls.Add(this.label19);
            this.panelLSASpecific.Controls.Add(this.comboNotAffect);
            this.panelLSASpecific.Controls.Add(this.label7);
            this.panelLSASpecific.Location = new System.Drawing.Point(0, 808);
            this.panelLSASpecific.Name = "panelLSASpecific";
            this.panelLSASpecific.Size = new System.Drawing.Size(641, 102);
            this.panelLSASpecific.TabIndex = 149;
            // 
            // comboCOMAccept
            // 
            this.comboCOMAccept.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboCOMAccept.FormattingEnabled = true;
            this.comboCOMAccept.Location = new System.Drawing.Point(456, 67);
            this.comboCOMAccept.Name = "comboCOMAccept";
            this.comboCOMAccept.Size = new System.Drawing.Size(86, 21);
            this.comboCOMAccept.TabIndex = 28;
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(25, 70);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(420, 13);
            this.label24.TabIndex = 165;
            this.label24.Text = "Did the Member State formally  accept that the conditions under Art. 6(2) are met" +
    " (Y/N)?";
            // 
            // comboMSProvide
            // 
            this.comboMSProvide.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboMSProvide.FormattingEnabled = true;
            this.comboMSProvide.Location = new System.Drawing.Point(362, 39);
            this.comboMSProvide.Name = "comboMSProvide";
            this.comboMSProvide.Size = new System.Drawing.Size(86, 21);
            this.comboMSProvide.TabIndex = 27;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(25, 42);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(337, 13);
            this.label19.TabIndex = 163;
            this.label19.Text = "Has the Member State provided these studies to the Comission (Y/N)?";
            // 
            // comboNotAffect
            // 
            this.comboNotAffect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboNotAffect.FormattingEnabled = true;
            this.comboNotAffect.Location = new System.Drawing.Point(530, 15);
            this.comboNotAffect.Name = "comboNotAffect";
            this.comboNotAffect.Size = new System.Drawing.Size(86, 21);
            this.comboNotAffect.TabIndex = 26;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(25, 18);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(502, 13);
            this.label7.TabIndex = 161;
            this.label7.Text = "Do comprehensive studies indicate that the discharge  does not adversely  affect t" +
    "he environment (Y/N)?";
            // 
            // dcpCode
            // 
            this.dcpCode.DataPropertyName = "dcpCode";
            this.dcpCode.FillWeight = 40F;
            this.dcpCode.HeaderText = "ID of the discharge point";
            this.dcpCode.Name = "dcpCode";
            this.dcpCode.ReadOnly = true;
            this.dcpCode.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dcpName
            // 
            this.dcpName.DataPropertyName = "dcpName";
            this.dcpName.FillWeight = 60F;
            this.dcpName.HeaderText = "Name of the discharge point";
            this.dcpName.Name = "dcpName";
            this.dcpName.ReadOnly = true;
            this.dcpName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // CtrlDischargePointsEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelLSASpecific);
            this.Controls.Add(this.linkSave);
            this.Controls.Add(this.txtRemarks);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "CtrlDischargePointsEdit";
            this.Size = new System.Drawing.Size(723, 911);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridDischargePoints)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.grpReceivingWaters.ResumeLayout(false);
            this.grpReceivingWaters.PerformLayout();
            this.groupRA.ResumeLayout(false);
            this.groupRA.PerformLayout();
            this.panelLSASpecific.ResumeLayout(false);
            this.panelLSASpecific.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
