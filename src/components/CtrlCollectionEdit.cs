/*
 * Shows and edits the collecting-system columns of one row in the agglomeration table that the
 * agglomeration screen loaded. OpenForm takes that screen's data set and row position from
 * PrevControl and binds text boxes, lookup combos and check boxes to the row's columns. Edits go
 * straight into the shared data set. The Save link writes the agglomerations of the whole report
 * period and reloads them. OpenForm must run before Save, because Save uses the data set it
 * stores.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace at.zenterix.uwwtd2008.components
{
    /// <summary>
    /// The collecting-system figures of the agglomeration selected on the agglomeration screen:
    /// collection rates with their methods, sewage network and its checks, and overflows. They are
    /// edited in the agglomeration table of that screen's data set and saved through it.
    /// </summary>
    public class CtrlCollectionEdit : UWWTDBaseCtrl
    {
        /// <summary>
        /// Aliasing the agglomeration screen's constant keeps both screens on the same table of the
        /// shared data set.
        /// </summary>
        public const String TNAME_AGGLO = CtrlAgglomerationsEdit.TNAME_AGGLO;

        /// <summary>
        /// Stays null until OpenForm first binds. It is compared with the caller's data set so that
        /// bindings are rebuilt only when the data set changes.
        /// </summary>
        private DataSet dataSet = null;
        private Label labAgglo;
        private LinkLabel linkSave;
        private TextBox txtC1;
        private Label labC1;
        private ComboBox comboMethodC1;
        private Label labMethodC1;
        private TextBox txtC2;
        private Label labC2;
        private ComboBox comboMethodC2;
        private Label labMethodC2;
        private TextBox txtPercWithoutTreatment;
        private Label labPercWithoutTreatment;
        private ComboBox comboMethodWithoutTreatment;
        private Label labMethodWithoutTreatment;
        private ComboBox comboSewageNetwork;
        private Label labSewageNetwork;
        private CheckBox chkPressureTest;
        private CheckBox chkVideoInspections;
        private CheckBox chkOtherMeasures;
        private CheckBox chkDilutionRates;
        private CheckBox chkCapacity;
        private CheckBox chkAccOverflows;
        private TextBox txtAccOverflowNumber;
        private Label labAccOverflowNumber;
        private TextBox txtSewerOverflows_m3;
        private Label labSewerOverflows_m3;
        private TextBox txtSewerOverflows_pe;
        private Label labSewerOverflows_pe;

        public CtrlCollectionEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the caller's current agglomeration; the controls are bound once per data set.
        /// </summary>
        public override void OpenForm()
        {
            CtrlAgglomerationsEdit caller = PrevControl as CtrlAgglomerationsEdit;
            // It falls back to the data-edit main screen in three cases: no agglomeration screen
            // is behind it, that screen has no data set loaded, or no agglomeration is selected
            // (CurrentAggID below 0). In each case there is no row to show.
            if (caller == null || caller.CurrentDataSet == null || caller.CurrentAggID < 0)
            {
                UWWTD2008MainForm.getMainForm(this).OpenDataEditMain();
                return;
            }
            if (dataSet != caller.CurrentDataSet)
            {
                dataSet = caller.CurrentDataSet;
                Bind();
            }
            // Moves this control's currency manager to the caller's row, so every bound field
            // shows the chosen agglomeration and the label reads that row.
            BindingContext[dataSet, TNAME_AGGLO].Position = caller.CurrentAggloBindingContextPosition;
            DataRowView row = (DataRowView)BindingContext[dataSet, TNAME_AGGLO].Current;
            labAgglo.Text = "Agglomeration " + row["aggCode"] + " " + row["aggName"];
        }

        private void Bind()
        {
            // Bindings are cleared first because adding a second binding for the same property of
            // a control throws. This matters when OpenForm rebinds to a new data set.
            txtC1.DataBindings.Clear();
            comboMethodC1.DataBindings.Clear();
            txtC2.DataBindings.Clear();
            comboMethodC2.DataBindings.Clear();
            txtPercWithoutTreatment.DataBindings.Clear();
            comboMethodWithoutTreatment.DataBindings.Clear();
            comboSewageNetwork.DataBindings.Clear();
            chkPressureTest.DataBindings.Clear();
            chkVideoInspections.DataBindings.Clear();
            chkOtherMeasures.DataBindings.Clear();
            chkDilutionRates.DataBindings.Clear();
            chkCapacity.DataBindings.Clear();
            chkAccOverflows.DataBindings.Clear();
            txtAccOverflowNumber.DataBindings.Clear();
            txtSewerOverflows_m3.DataBindings.Clear();
            txtSewerOverflows_pe.DataBindings.Clear();
            // Text boxes write to the row on validation, when focus leaves them. With formatting
            // on, a DBNull shows as empty text.
            txtC1.DataBindings.Add("Text", dataSet, TNAME_AGGLO + ".aggC1", true, DataSourceUpdateMode.OnValidation, "");
            // The list and its members are set before the SelectedValue binding, so the bound
            // column holds lovID values while lovWert is displayed.
            comboMethodC1.DataSource = mDataFactory.getCOLLDETLovValuesNullable();
            comboMethodC1.DisplayMember = "lovWert";
            comboMethodC1.ValueMember = "lovID";
            // Combos and check boxes write to the row as soon as their value changes.
            comboMethodC1.DataBindings.Add("SelectedValue", dataSet, TNAME_AGGLO + ".aggMethodC1", true, DataSourceUpdateMode.OnPropertyChanged, DBNull.Value);
            txtC2.DataBindings.Add("Text", dataSet, TNAME_AGGLO + ".aggC2", true, DataSourceUpdateMode.OnValidation, "");
            comboMethodC2.DataSource = mDataFactory.getCOLLDETLovValuesNullable();
            comboMethodC2.DisplayMember = "lovWert";
            comboMethodC2.ValueMember = "lovID";
            comboMethodC2.DataBindings.Add("SelectedValue", dataSet, TNAME_AGGLO + ".aggMethodC2", true, DataSourceUpdateMode.OnPropertyChanged, DBNull.Value);
            txtPercWithoutTreatment.DataBindings.Add("Text", dataSet, TNAME_AGGLO + ".aggPercWithoutTreatment", true, DataSourceUpdateMode.OnValidation, "");
            comboMethodWithoutTreatment.DataSource = mDataFactory.getCOLLDETLovValuesNullable();
            comboMethodWithoutTreatment.DisplayMember = "lovWert";
            comboMethodWithoutTreatment.ValueMember = "lovID";
            comboMethodWithoutTreatment.DataBindings.Add("SelectedValue", dataSet, TNAME_AGGLO + ".aggMethodWithoutTreatment", true, DataSourceUpdateMode.OnPropertyChanged, DBNull.Value);
            comboSewageNetwork.DataSource = mDataFactory.getLovViewByKey("SEWANET");
            comboSewageNetwork.DisplayMember = "lovWert";
            comboSewageNetwork.ValueMember = "lovID";
            comboSewageNetwork.DataBindings.Add("SelectedValue", dataSet, TNAME_AGGLO + ".aggSewageNetwork", true, DataSourceUpdateMode.OnPropertyChanged, DBNull.Value);
            // A DBNull flag in the row shows as an unchecked box.
            chkPressureTest.DataBindings.Add("Checked", dataSet, TNAME_AGGLO + ".aggPressureTest", true, DataSourceUpdateMode.OnPropertyChanged, false);
            chkVideoInspections.DataBindings.Add("Checked", dataSet, TNAME_AGGLO + ".aggVideoInspections", true, DataSourceUpdateMode.OnPropertyChanged, false);
            chkOtherMeasures.DataBindings.Add("Checked", dataSet, TNAME_AGGLO + ".aggOtherMeasures", true, DataSourceUpdateMode.OnPropertyChanged, false);
            chkDilutionRates.DataBindings.Add("Checked", dataSet, TNAME_AGGLO + ".aggDilutionRates", true, DataSourceUpdateMode.OnPropertyChanged, false);
            chkCapacity.DataBindings.Add("Checked", dataSet, TNAME_AGGLO + ".aggCapacity", true, DataSourceUpdateMode.OnPropertyChanged, false);
            chkAccOverflows.DataBindings.Add("Checked", dataSet, TNAME_AGGLO + ".aggAccOverflows", true, DataSourceUpdateMode.OnPropertyChanged, false);
            txtAccOverflowNumber.DataBindings.Add("Text", dataSet, TNAME_AGGLO + ".aggAccOverflowNumber", true, DataSourceUpdateMode.OnValidation, "");
            txtSewerOverflows_m3.DataBindings.Add("Text", dataSet, TNAME_AGGLO + ".aggSewerOverflows_m3", true, DataSourceUpdateMode.OnValidation, "");
            txtSewerOverflows_pe.DataBindings.Add("Text", dataSet, TNAME_AGGLO + ".aggSewerOverflows_pe", true, DataSourceUpdateMode.OnValidation, "");
        }

        /// <summary>
        /// Writes the agglomerations of the report period and reloads them, keeping the position.
        /// </summary>
        private void OnSave(object sender, LinkLabelLinkClickedEventArgs e)
        {
            BindingManagerBase context = BindingContext[dataSet, TNAME_AGGLO];
            // Commits a text box still being edited, which would otherwise miss the save because
            // text boxes update only on validation.
            context.EndCurrentEdit();
            // Kept so that the same row can be selected again after the reload.
            int position = context.Position;
            IDbConnection conn = mDataFactory.GetConnection();
            bool enforce = dataSet.EnforceConstraints;
            try
            {
                // The query covers every agglomeration of the report period, so changes to any of
                // them are written, not just the shown one.
                IDbCommand cmd = mDataFactory.CreateCommand("SELECT * FROM T_AGGLOMERATIONS WHERE repID = ?", conn);
                cmd.Parameters.Add(mDataFactory.CreateParameter("@repID", DbType.Int32, 0, "repID", (int)CurrentRep.RepID));
                IDbDataAdapter adap = mDataFactory.CreateFullDataAdapter(cmd);
                // Constraint checks are off while rows are written and reloaded. Setting the
                // earlier value back in finally re-checks them if it was true, and that throws
                // ConstraintException if the reloaded data breaks one.
                dataSet.EnforceConstraints = false;
                mDataFactory.UpdateDataAdapter(adap, dataSet, TNAME_AGGLO);
                mDataFactory.FillDataAdapter(adap, dataSet, TNAME_AGGLO);
            }
            finally
            {
                dataSet.EnforceConstraints = enforce;
                conn.Close();
            }
            // Position is an index and is restored only while it is in range. With 5 rows after
            // the reload, 4 is restored and 5 is not. It names the same agglomeration only if the
            // reload keeps the row order.
            if (position < context.Count) context.Position = position;
            ShowSaveConfirmation();
        }

        /// <summary>
        /// Label and field pairs sit in rows 28 pixels apart. The combos are drop-down lists, so
        /// only listed values can be picked. labAgglo gets its text in OpenForm.
        /// </summary>
        private void InitializeComponent()
        {
            this.labAgglo = new System.Windows.Forms.Label();
            this.linkSave = new System.Windows.Forms.LinkLabel();
            this.txtC1 = new System.Windows.Forms.TextBox();
            this.labC1 = new System.Windows.Forms.Label();
            this.comboMethodC1 = new System.Windows.Forms.ComboBox();
            this.labMethodC1 = new System.Windows.Forms.Label();
            this.txtC2 = new System.Windows.Forms.TextBox();
            this.labC2 = new System.Windows.Forms.Label();
            this.comboMethodC2 = new System.Windows.Forms.ComboBox();
            this.labMethodC2 = new System.Windows.Forms.Label();
            this.txtPercWithoutTreatment = new System.Windows.Forms.TextBox();
            this.labPercWithoutTreatment = new System.Windows.Forms.Label();
            this.comboMethodWithoutTreatment = new System.Windows.Forms.ComboBox();
            this.labMethodWithoutTreatment = new System.Windows.Forms.Label();
            this.comboSewageNetwork = new System.Windows.Forms.ComboBox();
            this.labSewageNetwork = new System.Windows.Forms.Label();
            this.chkPressureTest = new System.Windows.Forms.CheckBox();
            this.chkVideoInspections = new System.Windows.Forms.CheckBox();
            this.chkOtherMeasures = new System.Windows.Forms.CheckBox();
            this.chkDilutionRates = new System.Windows.Forms.CheckBox();
            this.chkCapacity = new System.Windows.Forms.CheckBox();
            this.chkAccOverflows = new System.Windows.Forms.CheckBox();
            this.txtAccOverflowNumber = new System.Windows.Forms.TextBox();
            this.labAccOverflowNumber = new System.Windows.Forms.Label();
            this.txtSewerOverflows_m3 = new System.Windows.Forms.TextBox();
            this.labSewerOverflows_m3 = new System.Windows.Forms.Label();
            this.txtSewerOverflows_pe = new System.Windows.Forms.TextBox();
            this.labSewerOverflows_pe = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.labAgglo.Location = new System.Drawing.Point(8, 8);
            this.labAgglo.Size = new System.Drawing.Size(600, 20);
            this.labC1.Location = new System.Drawing.Point(8, 43);
            this.labC1.Size = new System.Drawing.Size(230, 20);
            this.labC1.Text = "Collected in collecting systems C1 (%)";
            this.txtC1.Location = new System.Drawing.Point(240, 40);
            this.txtC1.Size = new System.Drawing.Size(120, 20);
            this.labMethodC1.Location = new System.Drawing.Point(8, 71);
            this.labMethodC1.Size = new System.Drawing.Size(230, 20);
            this.labMethodC1.Text = "Method C1";
            this.comboMethodC1.Location = new System.Drawing.Point(240, 68);
            this.comboMethodC1.Size = new System.Drawing.Size(200, 20);
            this.comboMethodC1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.labC2.Location = new System.Drawing.Point(8, 99);
            this.labC2.Size = new System.Drawing.Size(230, 20);
            this.labC2.Text = "Addressed through IAS C2 (%)";
            this.txtC2.Location = new System.Drawing.Point(240, 96);
            this.txtC2.Size = new System.Drawing.Size(120, 20);
            this.labMethodC2.Location = new System.Drawing.Point(8, 127);
            this.labMethodC2.Size = new System.Drawing.Size(230, 20);
            this.labMethodC2.Text = "Method C2";
            this.comboMethodC2.Location = new System.Drawing.Point(240, 124);
            this.comboMethodC2.Size = new System.Drawing.Size(200, 20);
            this.comboMethodC2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.labPercWithoutTreatment.Location = new System.Drawing.Point(8, 155);
            this.labPercWithoutTreatment.Size = new System.Drawing.Size(230, 20);
            this.labPercWithoutTreatment.Text = "Discharged without treatment (%)";
            this.txtPercWithoutTreatment.Location = new System.Drawing.Point(240, 152);
            this.txtPercWithoutTreatment.Size = new System.Drawing.Size(120, 20);
            this.labMethodWithoutTreatment.Location = new System.Drawing.Point(8, 183);
            this.labMethodWithoutTreatment.Size = new System.Drawing.Size(230, 20);
            this.labMethodWithoutTreatment.Text = "Method without treatment";
            this.comboMethodWithoutTreatment.Location = new System.Drawing.Point(240, 180);
            this.comboMethodWithoutTreatment.Size = new System.Drawing.Size(200, 20);
            this.comboMethodWithoutTreatment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.labSewageNetwork.Location = new System.Drawing.Point(8, 211);
            this.labSewageNetwork.Size = new System.Drawing.Size(230, 20);
            this.labSewageNetwork.Text = "Sewage network";
            this.comboSewageNetwork.Location = new System.Drawing.Point(240, 208);
            this.comboSewageNetwork.Size = new System.Drawing.Size(200, 20);
            this.comboSewageNetwork.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.chkPressureTest.Location = new System.Drawing.Point(240, 236);
            this.chkPressureTest.Size = new System.Drawing.Size(230, 20);
            this.chkPressureTest.Text = "Pressure tests";
            this.chkVideoInspections.Location = new System.Drawing.Point(240, 264);
            this.chkVideoInspections.Size = new System.Drawing.Size(230, 20);
            this.chkVideoInspections.Text = "Video inspections";
            this.chkOtherMeasures.Location = new System.Drawing.Point(240, 292);
            this.chkOtherMeasures.Size = new System.Drawing.Size(230, 20);
            this.chkOtherMeasures.Text = "Other measures";
            this.chkDilutionRates.Location = new System.Drawing.Point(240, 320);
            this.chkDilutionRates.Size = new System.Drawing.Size(230, 20);
            this.chkDilutionRates.Text = "Dilution rates";
            this.chkCapacity.Location = new System.Drawing.Point(240, 348);
            this.chkCapacity.Size = new System.Drawing.Size(230, 20);
            this.chkCapacity.Text = "Capacity";
            this.chkAccOverflows.Location = new System.Drawing.Point(240, 376);
            this.chkAccOverflows.Size = new System.Drawing.Size(230, 20);
            this.chkAccOverflows.Text = "Accidental overflows";
            this.labAccOverflowNumber.Location = new System.Drawing.Point(8, 407);
            this.labAccOverflowNumber.Size = new System.Drawing.Size(230, 20);
            this.labAccOverflowNumber.Text = "Number of overflows";
            this.txtAccOverflowNumber.Location = new System.Drawing.Point(240, 404);
            this.txtAccOverflowNumber.Size = new System.Drawing.Size(120, 20);
            this.labSewerOverflows_m3.Location = new System.Drawing.Point(8, 435);
            this.labSewerOverflows_m3.Size = new System.Drawing.Size(230, 20);
            this.labSewerOverflows_m3.Text = "Sewer overflows (m3)";
            this.txtSewerOverflows_m3.Location = new System.Drawing.Point(240, 432);
            this.txtSewerOverflows_m3.Size = new System.Drawing.Size(120, 20);
            this.labSewerOverflows_pe.Location = new System.Drawing.Point(8, 463);
            this.labSewerOverflows_pe.Size = new System.Drawing.Size(230, 20);
            this.labSewerOverflows_pe.Text = "Sewer overflows (p.e.)";
            this.txtSewerOverflows_pe.Location = new System.Drawing.Point(240, 460);
            this.txtSewerOverflows_pe.Size = new System.Drawing.Size(120, 20);
            this.linkSave.Location = new System.Drawing.Point(420, 496);
            this.linkSave.Size = new System.Drawing.Size(60, 20);
            this.linkSave.TabStop = true;
            this.linkSave.Text = "Save";
            this.linkSave.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnSave);
            this.Controls.Add(this.labAgglo);
            this.Controls.Add(this.labC1);
            this.Controls.Add(this.txtC1);
            this.Controls.Add(this.labMethodC1);
            this.Controls.Add(this.comboMethodC1);
            this.Controls.Add(this.labC2);
            this.Controls.Add(this.txtC2);
            this.Controls.Add(this.labMethodC2);
            this.Controls.Add(this.comboMethodC2);
            this.Controls.Add(this.labPercWithoutTreatment);
            this.Controls.Add(this.txtPercWithoutTreatment);
            this.Controls.Add(this.labMethodWithoutTreatment);
            this.Controls.Add(this.comboMethodWithoutTreatment);
            this.Controls.Add(this.labSewageNetwork);
            this.Controls.Add(this.comboSewageNetwork);
            this.Controls.Add(this.chkPressureTest);
            this.Controls.Add(this.chkVideoInspections);
            this.Controls.Add(this.chkOtherMeasures);
            this.Controls.Add(this.chkDilutionRates);
            this.Controls.Add(this.chkCapacity);
            this.Controls.Add(this.chkAccOverflows);
            this.Controls.Add(this.labAccOverflowNumber);
            this.Controls.Add(this.txtAccOverflowNumber);
            this.Controls.Add(this.labSewerOverflows_m3);
            this.Controls.Add(this.txtSewerOverflows_m3);
            this.Controls.Add(this.labSewerOverflows_pe);
            this.Controls.Add(this.txtSewerOverflows_pe);
            this.Controls.Add(this.linkSave);
            this.Name = "CtrlCollectionEdit";
            this.Size = new System.Drawing.Size(800, 600);
            this.ResumeLayout(false);
        }
    }
}
