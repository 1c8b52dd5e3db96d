/*
 * Shows the receiving areas held in the shared data set under t_receivingareas, which are already
 * loaded, so the grid only binds to them. Adding a row or choosing one moves the binding position
 * for that table and then opens the Art. 5(8) / 5(4) screen. PerformDataBinding must run before
 * either button is used, because both handlers read the stored data set.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace at.zenterix.uwwtd2008.components
{
    /// <summary>
    /// Lists the receiving areas of the current report period, adds one and opens the selected
    /// one in the Art. 5(8) / 5(4) screen.
    /// </summary>
    public class CtrlReceivingAreasList : UWWTDBaseCtrl
    {
        /// <summary>
        /// Must equal the table name the shared data set is filled under; the grid and every
        /// BindingContext lookup below find the table by this name.
        /// </summary>
        public const String TNAME_RA = "t_receivingareas";
        private DataSet dataSet;

        private DataGridView gridAreas;
        private DataGridViewTextBoxColumn rcaCode;
        private DataGridViewTextBoxColumn rcaName;
        private Button butAdd;
        private Button butOpen;

        public CtrlReceivingAreasList()
        {
            InitializeComponent();
        }

        public override void PerformDataBinding(DataSet dataSet)
        {
            this.dataSet = dataSet;
            // Without this the grid would add a column for every table column next to the two
            // designer columns.
            gridAreas.AutoGenerateColumns = false;
            gridAreas.DataSource = dataSet;
            gridAreas.DataMember = TNAME_RA;
        }

        public override void OpenForm()
        {
            // A null data set means no report period was current when this screen was bound, so
            // the user is sent to the main edit screen.
            if (dataSet == null || CurrentRep == null)
            {
                MessageBox.Show(UWWTD2008MainForm.getMainForm(this), "Please select a valid ReportPeriod first", "No ReportPeriod selected", MessageBoxButtons.OK, MessageBoxIcon.Error);
                UWWTD2008MainForm.getMainForm(this).OpenDataEditMain();
            }
        }

        /// <summary>
        /// A new area is active, of type Art. 5(8), named after the member state, and its code
        /// starts with the member-state key, which the detail screen requires.
        /// </summary>
        private void OnAddClick(object sender, EventArgs e)
        {
            DataRow newRow = dataSet.Tables[TNAME_RA].NewRow();
            newRow["repID"] = CurrentRep.RepID;
            newRow["rcaState"] = mDataFactory.getLovRowByKey("STAT", "1")["lovID"];
            newRow["rcaType"] = mDataFactory.getLovRowByKey("RATYP", "A58")["lovID"];
            newRow["rcaCode"] = CurrentRep.Reporter.State.Key;
            newRow["rcaName"] = CurrentRep.Reporter.State.Value;
            dataSet.Tables[TNAME_RA].Rows.Add(newRow);
            // Rows.Add appends the row, so Count - 1 selects it, and the detail screen opened next
            // finds it at the current position.
            BindingContext[dataSet, TNAME_RA].Position = BindingContext[dataSet, TNAME_RA].Count - 1;
            OpenSelected();
        }

        private void OnOpenClick(object sender, EventArgs e)
        {
            // The position is -1 when the list is empty; a double-click in the grid also comes
            // here.
            if (BindingContext[dataSet, TNAME_RA].Position >= 0)
            {
                OpenSelected();
            }
        }

        private void OpenSelected()
        {
            UWWTD2008MainForm main = UWWTD2008MainForm.getMainForm(this);
            main.OpenScreen(main.Screen<CtrlRaArt5854>(), this);
        }

        private void InitializeComponent()
        {
            this.gridAreas = new System.Windows.Forms.DataGridView();
            this.rcaCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.rcaName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.butAdd = new System.Windows.Forms.Button();
            this.butOpen = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridAreas)).BeginInit();
            this.SuspendLayout();
            // 
            // gridAreas
            // 
            this.gridAreas.AllowUserToAddRows = false;
            this.gridAreas.AllowUserToDeleteRows = false;
            this.gridAreas.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.rcaCode, this.rcaName });
            this.gridAreas.Location = new System.Drawing.Point(10, 10);
            this.gridAreas.MultiSelect = false;
            this.gridAreas.Name = "gridAreas";
            this.gridAreas.ReadOnly = true;
            this.gridAreas.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridAreas.Size = new System.Drawing.Size(640, 400);
            this.gridAreas.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnOpenClick);
            // 
            // rcaCode
            // 
            this.rcaCode.DataPropertyName = "rcaCode";
            this.rcaCode.HeaderText = "ID";
            this.rcaCode.Name = "rcaCode";
            this.rcaCode.Width = 150;
            // 
            // rcaName
            // 
            this.rcaName.DataPropertyName = "rcaName";
            this.rcaName.HeaderText = "Name";
            this.rcaName.Name = "rcaName";
            this.rcaName.Width = 440;
            // 
            // butAdd
            // 
            this.butAdd.Location = new System.Drawing.Point(10, 420);
            this.butAdd.Name = "butAdd";
            this.butAdd.Size = new System.Drawing.Size(150, 28);
            this.butAdd.Text = "Add receiving area";
            this.butAdd.Click += new System.EventHandler(this.OnAddClick);
            // 
            // butOpen
            // 
            this.butOpen.Location = new System.Drawing.Point(170, 420);
            this.butOpen.Name = "butOpen";
            this.butOpen.Size = new System.Drawing.Size(150, 28);
            this.butOpen.Text = "Open selected";
            this.butOpen.Click += new System.EventHandler(this.OnOpenClick);
            // 
            // CtrlReceivingAreasList
            // 
            this.Controls.Add(this.gridAreas);
            this.Controls.Add(this.butAdd);
            this.Controls.Add(this.butOpen);
            this.Name = "CtrlReceivingAreasList";
            this.Size = new System.Drawing.Size(800, 600);
            ((System.ComponentModel.ISupportInitialize)(this.gridAreas)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
