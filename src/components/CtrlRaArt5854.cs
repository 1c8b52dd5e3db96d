/*
 * Edits one receiving-area row of a shared DataSet in a WinForms user control: PerformDataBinding
 * binds the text boxes to the row's columns, OpenForm then moves to the row selected in the
 * previous control and opens an edit on it, and the Save, Delete and Back actions end that edit
 * and either write it to the database, drop it or discard it. Four read-only totals are not bound;
 * each is recomputed from its three input boxes whenever one of them changes. After a save or
 * delete, the control hands the content pane back to the previous control or to the main data-edit
 * view.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace at.zenterix.uwwtd2008.components
{
	/// <summary>
	/// Summary description for CtrlRaArt5854.
	/// </summary>
	public class CtrlRaArt5854 : UWWTDBaseCtrl
	{
		/// <summary>
		/// Table name used both as the binding member in every BindingContext lookup and as the
		/// table the data adapter updates and fills.
		/// </summary>
		public const String TNAME_RA = "t_receivingareas";
		/// <summary>
		/// Set only by PerformDataBinding, so that call must come before OpenForm, saveData or the
		/// back action.
		/// </summary>
		private DataSet dataSet;
		/// <summary>
		/// Row under edit, opened with BeginEdit in OpenForm; null when the binding has no current
		/// row.
		/// </summary>
		private DataRowView currentRow;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtRcaCode;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtRcaName;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtRAType;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox txtSumOrganicLoadUWWTPs;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox txtNumberOfUWWTPs;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.TextBox txtRemarks;
		private System.Windows.Forms.TextBox txtRcaDate58;
		private System.Windows.Forms.TextBox txtRcaDate54;
		private System.Windows.Forms.LinkLabel linkDelete;
		private System.Windows.Forms.LinkLabel linkSave;
		internal System.Windows.Forms.Label lblDischargedMeasured;
		internal System.Windows.Forms.Label lblDischargedCalculated;
		internal System.Windows.Forms.Label lblDischargedEstimated;
		internal System.Windows.Forms.Label lblDischargedTotal;
		internal System.Windows.Forms.Label lblDischargedN;
		internal System.Windows.Forms.Label lblDischargedP;
		internal System.Windows.Forms.Label lblIncomingN;
		internal System.Windows.Forms.Label lblIncomingP;
		internal System.Windows.Forms.Label lblIncomingMeasured;
		internal System.Windows.Forms.Label lblIncomingCalculated;
		internal System.Windows.Forms.Label lblIncomingEstimated;
		internal System.Windows.Forms.Label lblIncomingTotal;
		internal System.Windows.Forms.TextBox txtNIncomingEstimated;
		internal System.Windows.Forms.TextBox txtPDischargedEstimated;
		internal System.Windows.Forms.TextBox txtPDischargedMeasured;
		internal System.Windows.Forms.TextBox txtNDischargedEstimated;
		internal System.Windows.Forms.TextBox txtNDischargedCalculated;
		internal System.Windows.Forms.TextBox txtNDischargedMeasured;
		internal System.Windows.Forms.TextBox txtPIncomingEstimated;
		internal System.Windows.Forms.TextBox txtPIncomingCalculated;
		internal System.Windows.Forms.TextBox txtPIncomingMeasured;
		internal System.Windows.Forms.TextBox txtNIncomingCalculated;
		internal System.Windows.Forms.TextBox txtNIncomingMeasured;
		internal System.Windows.Forms.TextBox txtPDischargedCalculated;
		internal System.Windows.Forms.Label lblDischarged;
		internal System.Windows.Forms.Label lblIncoming;
		private System.Windows.Forms.TextBox txtPDischargedTotal;
		private System.Windows.Forms.TextBox txtNDischargedTotal;
		private System.Windows.Forms.TextBox txtPIncomingTotal;
		private System.Windows.Forms.TextBox txtNIncomingTotal;

		public CtrlRaArt5854()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Commits the pending edit first so HasChanges also sees values typed into the open row;
		/// if the user declines to leave, the control stays as it is.
		/// </summary>
		public override void OnBackButtonClick()
		{
			if (currentRow != null)
			{
				currentRow.EndEdit();
			}
			if (dataSet.HasChanges())
			{
				if (!checkExitWithoutSave("Receiving Area"))
				{
					return;
				}
				// Discarding restores every table of the DataSet, not just this row.
				dataSet.RejectChanges();
			}
			if (currentRow != null && currentRow.Row.RowState == DataRowState.Added)
			{
				dataSet.Tables[TNAME_RA].Rows.Remove(currentRow.Row);
			}

			// Without a main form there is nowhere to navigate, so the control stays shown.
			UWWTD2008MainForm mf = UWWTD2008MainForm.getMainForm(this);
			if (mf == null)
			{
				return;
			}
			if (PrevControl != null)
			{
				mf.getSplitterPanel().setContentPane(PrevControl);
			}
			else
			{
				mf.OpenDataEditMain();
			}
		}

		/// <summary>
		/// Each control has its own BindingContext, so copying the position makes this control show
		/// the row that was current in the previous control.
		/// </summary>
		public override void OpenForm()
		{
			/* synchronize control... */
			this.BindingContext[dataSet, TNAME_RA].Position
				= PrevControl.BindingContext[dataSet, TNAME_RA].Position;
	
			DataRowView rv = this.BindingContext[dataSet, TNAME_RA].Current as DataRowView;
			if (rv != null)
			{
				currentRow = rv;
				// The area type is shown as text by finding the row whose key equals rcaType in
				// the LOV table and reading its lovWert column.
				txtRAType.Text = mDataFactory.getLOVTable().Rows.Find(rv["rcaType"])["lovWert"]
					as String;
				txtRcaName.Text = CurrentRep.Reporter.State.Value;
				// The code can be edited only on a new row; stored rows keep their code.
				txtRcaCode.ReadOnly = (rv.Row.RowState != DataRowState.Added);
			}
			else
			{
				currentRow = null;
				txtRAType.Text = "";
			}
			// The totals are not bound, so they are filled here once for the row just shown.
			NIncomingTextChanged(null, null);
			PIncomingTextChanged(null, null);
			NDischargedTextChanged(null, null);
			PDischargedTextChanged(null, null);
	
			// The edit is opened last; the save, delete and back paths close it with EndEdit or
			// CancelEdit.
			if (currentRow != null)
			{
				currentRow.BeginEdit();
			}
		}

		/// <summary>
		/// Clearing each binding before adding it lets this method run again on the same control
		/// without adding a second binding to the Text property. With OnValidation, a typed value
		/// reaches the row only when the box validates, usually on leaving it. The "" null value
		/// shows DBNull as an empty box.
		/// </summary>
		public override void PerformDataBinding(DataSet dataSet)
		{
			this.dataSet = dataSet;
			this.BindingContext[dataSet].Position = 0;
			txtRcaCode.DataBindings.Clear();
			txtRcaCode.DataBindings.Add("Text", dataSet, "t_receivingareas.rcaCode", true,
				DataSourceUpdateMode.OnValidation, "");
			txtRcaDate54.DataBindings.Clear();
			txtRcaDate54.DataBindings.Add("Text", dataSet, "t_receivingareas.rcaDateArt54", true,
				DataSourceUpdateMode.OnValidation, "", "d");
			txtRcaDate58.DataBindings.Clear();
			txtRcaDate58.DataBindings.Add("Text", dataSet, "t_receivingareas.rcaDateArt58", true,
				DataSourceUpdateMode.OnValidation, "", "d");
			txtSumOrganicLoadUWWTPs.DataBindings.Clear();
			txtSumOrganicLoadUWWTPs.DataBindings.Add("Text",
				dataSet, "t_receivingareas.rcaPlantsCapacity", true,
				DataSourceUpdateMode.OnValidation, "", "#,#,#,#,#.###");
			txtNumberOfUWWTPs.DataBindings.Clear();
			txtNumberOfUWWTPs.DataBindings.Add("Text",
				dataSet, "t_receivingareas.rcaPlants", true,
				DataSourceUpdateMode.OnValidation, "", "#,#,#,#,##.###");
			txtRemarks.DataBindings.Clear();
			txtRemarks.DataBindings.Add("Text", dataSet, "t_receivingareas.rcaRemarks", true,
				DataSourceUpdateMode.OnValidation, "");
			txtNIncomingMeasured.DataBindings.Clear();
			txtNIncomingMeasured.DataBindings.Add("Text", dataSet,
				"t_receivingareas.rcaNIncomingMeasured", true,
				DataSourceUpdateMode.OnValidation, "", "#,#,#.###");
			// TextChanged also fires when the binding pushes a new row's value into the box, so
			// the total follows both typing and row changes.
			txtNIncomingMeasured.TextChanged += new EventHandler(this.NIncomingTextChanged);
			txtNIncomingCalculated.DataBindings.Clear();
			txtNIncomingCalculated.DataBindings.Add("Text", dataSet,
				"t_receivingareas.rcaNIncomingCalculated", true,
				DataSourceUpdateMode.OnValidation, "", "#,#,#.###");
			txtNIncomingCalculated.TextChanged += new EventHandler(this.NIncomingTextChanged);
			txtNIncomingEstimated.DataBindings.Clear();
			txtNIncomingEstimated.DataBindings.Add("Text", dataSet,
				"t_receivingareas.rcaNIncomingEstimated", true,
				DataSourceUpdateMode.OnValidation, "", "#,#,#.###");
			txtNIncomingEstimated.TextChanged += new EventHandler(this.NIncomingTextChanged);
			txtPIncomingMeasured.DataBindings.Clear();
			txtPIncomingMeasured.DataBindings.Add("Text", dataSet,
				"t_receivingareas.rcaPIncomingMeasured", true,
				DataSourceUpdateMode.OnValidation, "", "#,#,#.###");
			txtPIncomingMeasured.TextChanged += new EventHandler(this.PIncomingTextChanged);
			txtPIncomingCalculated.DataBindings.Clear();
			txtPIncomingCalculated.DataBindings.Add("Text", dataSet,
				"t_receivingareas.rcaPIncomingCalculated", true,
				DataSourceUpdateMode.OnValidation, "", "#,#,#.###");
			txtPIncomingCalculated.TextChanged += new EventHandler(this.PIncomingTextChanged);
			txtPIncomingEstimated.DataBindings.Clear();
			txtPIncomingEstimated.DataBindings.Add("Text", dataSet,
				"t_receivingareas.rcaPIncomingEstimated", true,
				DataSourceUpdateMode.OnValidation, "", "#,#,#.###");
			txtPIncomingEstimated.TextChanged += new EventHandler(this.PIncomingTextChanged);
			txtNDischargedMeasured.DataBindings.Clear();
			txtNDischargedMeasured.DataBindings.Add("Text", dataSet,
				"t_receivingareas.rcaNDischargedMeasured", true,
				DataSourceUpdateMode.OnValidation, "", "#,#,#.###");
			txtNDischargedMeasured.TextChanged += new EventHandler(this.NDischargedTextChanged);
			txtNDischargedCalculated.DataBindings.Clear();
			txtNDischargedCalculated.DataBindings.Add("Text", dataSet,
				"t_receivingareas.rcaNDischargedCalculated", true,
				DataSourceUpdateMode.OnValidation, "", "#,#,#.###");
			txtNDischargedCalculated.TextChanged += new EventHandler(this.NDischargedTextChanged);
			txtNDischargedEstimated.DataBindings.Clear();
			txtNDischargedEstimated.DataBindings.Add("Text", dataSet,
				"t_receivingareas.rcaNDischargedEstimated", true,
				DataSourceUpdateMode.OnValidation, "", "#,#,#.###");
			txtNDischargedEstimated.TextChanged += new EventHandler(this.NDischargedTextChanged);
			txtPDischargedMeasured.DataBindings.Clear();
			txtPDischargedMeasured.DataBindings.Add("Text", dataSet,
				"t_receivingareas.rcaPDischargedMeasured", true,
				DataSourceUpdateMode.OnValidation, "", "#,#,#.###");
			txtPDischargedMeasured.TextChanged += new EventHandler(this.PDischargedTextChanged);
			txtPDischargedCalculated.DataBindings.Clear();
			txtPDischargedCalculated.DataBindings.Add("Text", dataSet,
				"t_receivingareas.rcaPDischargedCalculated", true,
				DataSourceUpdateMode.OnValidation, "", "#,#,#.###");
			txtPDischargedCalculated.TextChanged += new EventHandler(this.PDischargedTextChanged);
			txtPDischargedEstimated.DataBindings.Clear();
			txtPDischargedEstimated.DataBindings.Add("Text", dataSet,
				"t_receivingareas.rcaPDischargedEstimated", true,
				DataSourceUpdateMode.OnValidation, "", "#,#,#.###");
			txtPDischargedEstimated.TextChanged += new EventHandler(this.PDischargedTextChanged);
		}	

		/// <summary>
		/// Turns a box's text into a number, treating a missing box, null or empty text as 0.
		/// Double.Parse uses the current culture and accepts group separators, so "1,234.5" gives
		/// 1234.5 in an English culture.
		/// </summary>
		private static double SafeParse(TextBox box)
		{
			if (box == null)
			{
				return 0;
			}
			if (box.Text == null)
			{
				return 0;
			}
			if (box.Text.Length < 1)
			{
				return 0;
			}
			try
			{
				return Double.Parse(box.Text);
			}
			catch (Exception)
			{
				// Text that does not parse is cleared and counted as 0; clearing raises
				// TextChanged again, so the total handler re-runs and sees the empty box.
				box.Text = "";
				return 0;
			}
		}

		/// <summary>
		/// Sums measured, estimated and calculated values; for example 1,234.5 + empty + 10 gives
		/// 1244.5, shown as "1,244.5". A total of 0 shows as an empty box, because # placeholders
		/// print no digits for zero.
		/// </summary>
		private void NIncomingTextChanged(object sender, EventArgs e)
		{
			txtNIncomingTotal.Text
				= String.Format("{0:#,#,#,#.###}",
					SafeParse(txtNIncomingMeasured)
					+ SafeParse(txtNIncomingEstimated)
					+ SafeParse(txtNIncomingCalculated));
		}
		/// <summary>
		/// Same sum as NIncomingTextChanged, for the three incoming P boxes.
		/// </summary>
		private void PIncomingTextChanged(object sender, EventArgs e)
		{
			txtPIncomingTotal.Text
				= String.Format("{0:#,#,#,#.###}",
					SafeParse(txtPIncomingMeasured)
					+ SafeParse(txtPIncomingEstimated)
					+ SafeParse(txtPIncomingCalculated));
		}
		/// <summary>
		/// Same sum, for the three discharged N boxes.
		/// </summary>
		private void NDischargedTextChanged(object sender, EventArgs e)
		{
			txtNDischargedTotal.Text
				= String.Format("{0:#,#,#,#.###}",
					SafeParse(txtNDischargedMeasured)
					+ SafeParse(txtNDischargedEstimated)
					+ SafeParse(txtNDischargedCalculated));
		}
		/// <summary>
		/// Same sum, for the three discharged P boxes.
		/// </summary>
		private void PDischargedTextChanged(object sender, EventArgs e)
		{
			txtPDischargedTotal.Text
				= String.Format("{0:#,#,#,#.###}",
					SafeParse(txtPDischargedMeasured)
					+ SafeParse(txtPDischargedEstimated)
					+ SafeParse(txtPDischargedCalculated));
		}

		/// <summary>
		/// Validates first and saves nothing if the form is invalid; the row state passed is
		/// Detached when there is no current row.
		/// </summary>
		private void OnSaveLinkClicked(
			object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			String errorText = "";
			if (!ValidateForm(ref errorText,
					((currentRow != null) ? currentRow.Row.RowState : DataRowState.Detached)))
			{
				MessageBox.Show(this,
					"Please correct Form Errors before save:\r\n"
					+ errorText
					, "Form not valid",
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}
			
			// Ending the edit moves the typed values into the row so the adapter sees them as
			// changes.
			currentRow.EndEdit();
			saveData();
			ShowSaveConfirmation();
		}

		private void OnDeleteLinkClicked(
			object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			if (ShowConfirmDelete())
			{
				// A row that was never stored exists only in memory, so it is just removed from
				// the table, or discarded when it was never added to it; a stored row is marked
				// deleted and the deletion is written by saveData.
				if (currentRow.Row.RowState == DataRowState.Detached)
				{
					currentRow.CancelEdit();
				}
				else if (currentRow.Row.RowState == DataRowState.Added)
				{
					dataSet.Tables[TNAME_RA].Rows.Remove(currentRow.Row);
				}
				else
				{
					currentRow.Delete();
					currentRow.EndEdit();
					saveData();
				}

				// After a delete, control returns to the previous control or, if there is none, to
				// the main data-edit view, as on the back action.
				UWWTD2008MainForm mf = UWWTD2008MainForm.getMainForm(this);
				if (mf == null)
				{
					return;
				}
				if (PrevControl != null)
				{
					mf.getSplitterPanel().setContentPane(PrevControl);
				}
				else
				{
					mf.OpenDataEditMain();
				}
			}
		}

		/// <summary>
		/// Writes the table's pending changes through an adapter whose select covers the current
		/// report's rows, then fills the table again through the same adapter. The connection is
		/// closed in the finally block even when the update throws.
		/// </summary>
		private void saveData()
		{
			IDbConnection conn = mDataFactory.GetConnection();
			try
			{
				IDbDataAdapter da = mDataFactory.CreateFullDataAdapter(
					mDataFactory.CreateCommand("select * from T_ReceivingAreas WHERE repID = "
						+ CurrentRep.RepID, conn));
				mDataFactory.UpdateDataAdapter(da, dataSet, TNAME_RA);
				mDataFactory.FillDataAdapter(da, dataSet, TNAME_RA);
				// After the refill the current row is looked up again, and the type text, the
				// state name and the code lock are refreshed from it, as OpenForm does.
				if (dataSet.Tables[TNAME_RA].Rows.Count > 0)
				{
					DataRowView rv = this.BindingContext[dataSet, TNAME_RA].Current
						as DataRowView;
					if (rv != null)
					{
						currentRow = rv;
						txtRAType.Text = mDataFactory.getLOVTable().Rows.Find(rv.Row["rcaType"])["lovWert"]
							as String;
						txtRcaName.Text = CurrentRep.Reporter.State.Value;
						txtRcaCode.ReadOnly = (rv.Row.RowState != DataRowState.Added);
					}
				}
			}
			finally
			{
				conn.Close();
			}
		}

		/// <summary>
		/// The area code must have at least two characters and begin with the reporter state's key;
		/// with key "AT", "AT12" passes while "A" and "DE12" fail. A failing code turns the box to
		/// the error colour and appends a message to errorText; a passing one restores the normal
		/// colour.
		/// </summary>
		protected override Boolean ValidateForm(ref String errorText, DataRowState state)
		{
			Boolean valid = true;

			if ((txtRcaCode.Text == null)
				|| (txtRcaCode.Text.Length < 2)
				|| (!txtRcaCode.Text.StartsWith(CurrentRep.Reporter.State.Key)))
			{
				errorText += "ID has to start with "
					+ CurrentRep.Reporter.State.Key;
				txtRcaCode.BackColor = at.zenterix.uwwtd2008.UWWTD2008.ColError;
				valid = false;
			}
			else
			{
				txtRcaCode.BackColor = at.zenterix.uwwtd2008.UWWTD2008.ColNorm;
			}

			return valid;
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.txtRcaCode = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtRcaName = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.txtRAType = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.lblDischarged = new System.Windows.Forms.Label();
			this.lblIncoming = new System.Windows.Forms.Label();
			this.txtPDischargedTotal = new System.Windows.Forms.TextBox();
			this.txtNDischargedTotal = new System.Windows.Forms.TextBox();
			this.lblDischargedMeasured = new System.Windows.Forms.Label();
			this.lblDischargedCalculated = new System.Windows.Forms.Label();
			this.lblDischargedEstimated = new System.Windows.Forms.Label();
			this.lblDischargedTotal = new System.Windows.Forms.Label();
			this.txtPIncomingTotal = new System.Windows.Forms.TextBox();
			this.txtNIncomingTotal = new System.Windows.Forms.TextBox();
			this.lblDischargedN = new System.Windows.Forms.Label();
			this.lblDischargedP = new System.Windows.Forms.Label();
			this.lblIncomingN = new System.Windows.Forms.Label();
			this.lblIncomingP = new System.Windows.Forms.Label();
			this.lblIncomingMeasured = new System.Windows.Forms.Label();
			this.lblIncomingCalculated = new System.Windows.Forms.Label();
			this.lblIncomingEstimated = new System.Windows.Forms.Label();
			this.lblIncomingTotal = new System.Windows.Forms.Label();
			this.txtNIncomingEstimated = new System.Windows.Forms.TextBox();
			this.txtPDischargedEstimated = new System.Windows.Forms.TextBox();
			this.txtPDischargedMeasured = new System.Windows.Forms.TextBox();
			this.txtNDischargedEstimated = new System.Windows.Forms.TextBox();
			this.txtNDischargedCalculated = new System.Windows.Forms.TextBox();
			this.txtNDischargedMeasured = new System.Windows.Forms.TextBox();
			this.txtPIncomingEstimated = new System.Windows.Forms.TextBox();
			this.txtPIncomingCalculated = new System.Windows.Forms.TextBox();
			this.txtPIncomingMeasured = new System.Windows.Forms.TextBox();
			this.txtNIncomingCalculated = new System.Windows.Forms.TextBox();
			this.txtNIncomingMeasured = new System.Windows.Forms.TextBox();
			this.txtPDischargedCalculated = new System.Windows.Forms.TextBox();
			this.txtSumOrganicLoadUWWTPs = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.txtNumberOfUWWTPs = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label20 = new System.Windows.Forms.Label();
			this.txtRemarks = new System.Windows.Forms.TextBox();
			this.txtRcaDate58 = new System.Windows.Forms.TextBox();
			this.txtRcaDate54 = new System.Windows.Forms.TextBox();
			this.linkDelete = new System.Windows.Forms.LinkLabel();
			this.linkSave = new System.Windows.Forms.LinkLabel();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(16, 6);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "ID of the area";
			// 
			// txtRcaCode
			// 
			this.txtRcaCode.Location = new System.Drawing.Point(100, 3);
			this.txtRcaCode.Name = "txtRcaCode";
			this.txtRcaCode.Size = new System.Drawing.Size(176, 20);
			this.txtRcaCode.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(293, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(134, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Name of the Member State";
			// 
			// txtRcaName
			// 
			this.txtRcaName.Location = new System.Drawing.Point(442, 3);
			this.txtRcaName.Name = "txtRcaName";
			this.txtRcaName.ReadOnly = true;
			this.txtRcaName.Size = new System.Drawing.Size(266, 20);
			this.txtRcaName.TabIndex = 3;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(9, 39);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(85, 13);
			this.label3.TabIndex = 4;
			this.label3.Text = "Type of the area";
			// 
			// txtRAType
			// 
			this.txtRAType.Location = new System.Drawing.Point(100, 36);
			this.txtRAType.Name = "txtRAType";
			this.txtRAType.ReadOnly = true;
			this.txtRAType.Size = new System.Drawing.Size(327, 20);
			this.txtRAType.TabIndex = 5;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(16, 78);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(174, 13);
			this.label4.TabIndex = 6;
			this.label4.Text = "Start date of application of Art. 5(4) ";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(16, 105);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(171, 13);
			this.label5.TabIndex = 7;
			this.label5.Text = "Start date of application of Art. 5(8)";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.lblDischarged);
			this.groupBox1.Controls.Add(this.lblIncoming);
			this.groupBox1.Controls.Add(this.txtPDischargedTotal);
			this.groupBox1.Controls.Add(this.txtNDischargedTotal);
			this.groupBox1.Controls.Add(this.lblDischargedMeasured);
			this.groupBox1.Controls.Add(this.lblDischargedCalculated);
			this.groupBox1.Controls.Add(this.lblDischargedEstimated);
			this.groupBox1.Controls.Add(this.lblDischargedTotal);
			this.groupBox1.Controls.Add(this.txtPIncomingTotal);
			this.groupBox1.Controls.Add(this.txtNIncomingTotal);
			this.groupBox1.Controls.Add(this.lblDischargedN);
			this.groupBox1.Controls.Add(this.lblDischargedP);
			this.groupBox1.Controls.Add(this.lblIncomingN);
			this.groupBox1.Controls.Add(this.lblIncomingP);
			this.groupBox1.Controls.Add(this.lblIncomingMeasured);
			this.groupBox1.Controls.Add(this.lblIncomingCalculated);
			this.groupBox1.Controls.Add(this.lblIncomingEstimated);
			this.groupBox1.Controls.Add(this.lblIncomingTotal);
			this.groupBox1.Controls.Add(this.txtNIncomingEstimated);
			this.groupBox1.Controls.Add(this.txtPDischargedEstimated);
			this.groupBox1.Controls.Add(this.txtPDischargedMeasured);
			this.groupBox1.Controls.Add(this.txtNDischargedEstimated);
			this.groupBox1.Controls.Add(this.txtNDischargedCalculated);
			this.groupBox1.Controls.Add(this.txtNDischargedMeasured);
			this.groupBox1.Controls.Add(this.txtPIncomingEstimated);
			this.groupBox1.Controls.Add(this.txtPIncomingCalculated);
			this.groupBox1.Controls.Add(this.txtPIncomingMeasured);
			this.groupBox1.Controls.Add(this.txtNIncomingCalculated);
			this.groupBox1.Controls.Add(this.txtNIncomingMeasured);
			this.groupBox1.Controls.Add(this.txtPDischargedCalculated);
			this.groupBox1.Controls.Add(this.txtSumOrganicLoadUWWTPs);
			this.groupBox1.Controls.Add(this.label7);
			this.groupBox1.Controls.Add(this.txtNumberOfUWWTPs);
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Location = new System.Drawing.Point(18, 140);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(726, 188);
			this.groupBox1.TabIndex = 10;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Aggregated monitoring data for all UWWTPs of Art 5(8) area";
			// 
			// lblDischarged
			// 
			this.lblDischarged.AutoSize = true;
			this.lblDischarged.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblDischarged.Location = new System.Drawing.Point(490, 73);
			this.lblDischarged.Name = "lblDischarged";
			this.lblDischarged.Size = new System.Drawing.Size(133, 13);
			this.lblDischarged.TabIndex = 132;
			this.lblDischarged.Text = "Discharged loads (t/y)";
			// 
			// lblIncoming
			// 
			this.lblIncoming.AutoSize = true;
			this.lblIncoming.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblIncoming.Location = new System.Drawing.Point(105, 73);
			this.lblIncoming.Name = "lblIncoming";
			this.lblIncoming.Size = new System.Drawing.Size(120, 13);
			this.lblIncoming.TabIndex = 131;
			this.lblIncoming.Text = "Incoming loads (t/y)";
			// 
			// txtPDischargedTotal
			// 
			this.txtPDischargedTotal.Location = new System.Drawing.Point(640, 150);
			this.txtPDischargedTotal.Name = "txtPDischargedTotal";
			this.txtPDischargedTotal.ReadOnly = true;
			this.txtPDischargedTotal.Size = new System.Drawing.Size(75, 20);
			this.txtPDischargedTotal.TabIndex = 130;
			this.txtPDischargedTotal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtNDischargedTotal
			// 
			this.txtNDischargedTotal.Location = new System.Drawing.Point(640, 124);
			this.txtNDischargedTotal.Name = "txtNDischargedTotal";
			this.txtNDischargedTotal.ReadOnly = true;
			this.txtNDischargedTotal.Size = new System.Drawing.Size(75, 20);
			this.txtNDischargedTotal.TabIndex = 129;
			this.txtNDischargedTotal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lblDischargedMeasured
			// 
			this.lblDischargedMeasured.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblDischargedMeasured.Location = new System.Drawing.Point(406, 108);
			this.lblDischargedMeasured.Name = "lblDischargedMeasured";
			this.lblDischargedMeasured.Size = new System.Drawing.Size(75, 13);
			this.lblDischargedMeasured.TabIndex = 128;
			this.lblDischargedMeasured.Text = "Measured (t/y)";
			this.lblDischargedMeasured.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblDischargedCalculated
			// 
			this.lblDischargedCalculated.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblDischargedCalculated.Location = new System.Drawing.Point(484, 108);
			this.lblDischargedCalculated.Name = "lblDischargedCalculated";
			this.lblDischargedCalculated.Size = new System.Drawing.Size(75, 13);
			this.lblDischargedCalculated.TabIndex = 127;
			this.lblDischargedCalculated.Text = "Calculated (t/y)";
			this.lblDischargedCalculated.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblDischargedEstimated
			// 
			this.lblDischargedEstimated.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblDischargedEstimated.Location = new System.Drawing.Point(562, 108);
			this.lblDischargedEstimated.Name = "lblDischargedEstimated";
			this.lblDischargedEstimated.Size = new System.Drawing.Size(75, 13);
			this.lblDischargedEstimated.TabIndex = 126;
			this.lblDischargedEstimated.Text = "Estimated (t/y)";
			this.lblDischargedEstimated.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblDischargedTotal
			// 
			this.lblDischargedTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblDischargedTotal.Location = new System.Drawing.Point(640, 108);
			this.lblDischargedTotal.Name = "lblDischargedTotal";
			this.lblDischargedTotal.Size = new System.Drawing.Size(75, 13);
			this.lblDischargedTotal.TabIndex = 125;
			this.lblDischargedTotal.Text = "Total (t/y)";
			this.lblDischargedTotal.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// txtPIncomingTotal
			// 
			this.txtPIncomingTotal.Location = new System.Drawing.Point(276, 150);
			this.txtPIncomingTotal.Name = "txtPIncomingTotal";
			this.txtPIncomingTotal.ReadOnly = true;
			this.txtPIncomingTotal.Size = new System.Drawing.Size(75, 20);
			this.txtPIncomingTotal.TabIndex = 124;
			this.txtPIncomingTotal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtNIncomingTotal
			// 
			this.txtNIncomingTotal.Location = new System.Drawing.Point(276, 124);
			this.txtNIncomingTotal.Name = "txtNIncomingTotal";
			this.txtNIncomingTotal.ReadOnly = true;
			this.txtNIncomingTotal.Size = new System.Drawing.Size(75, 20);
			this.txtNIncomingTotal.TabIndex = 123;
			this.txtNIncomingTotal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lblDischargedN
			// 
			this.lblDischargedN.AutoSize = true;
			this.lblDischargedN.Location = new System.Drawing.Point(370, 127);
			this.lblDischargedN.Name = "lblDischargedN";
			this.lblDischargedN.Size = new System.Drawing.Size(30, 13);
			this.lblDischargedN.TabIndex = 122;
			this.lblDischargedN.Text = "N-tot";
			// 
			// lblDischargedP
			// 
			this.lblDischargedP.AutoSize = true;
			this.lblDischargedP.Location = new System.Drawing.Point(370, 153);
			this.lblDischargedP.Name = "lblDischargedP";
			this.lblDischargedP.Size = new System.Drawing.Size(29, 13);
			this.lblDischargedP.TabIndex = 121;
			this.lblDischargedP.Text = "P-tot";
			// 
			// lblIncomingN
			// 
			this.lblIncomingN.AutoSize = true;
			this.lblIncomingN.Location = new System.Drawing.Point(6, 127);
			this.lblIncomingN.Name = "lblIncomingN";
			this.lblIncomingN.Size = new System.Drawing.Size(30, 13);
			this.lblIncomingN.TabIndex = 120;
			this.lblIncomingN.Text = "N-tot";
			// 
			// lblIncomingP
			// 
			this.lblIncomingP.AutoSize = true;
			this.lblIncomingP.Location = new System.Drawing.Point(6, 153);
			this.lblIncomingP.Name = "lblIncomingP";
			this.lblIncomingP.Size = new System.Drawing.Size(29, 13);
			this.lblIncomingP.TabIndex = 119;
			this.lblIncomingP.Text = "P-tot";
			// 
			// lblIncomingMeasured
			// 
			this.lblIncomingMeasured.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblIncomingMeasured.Location = new System.Drawing.Point(42, 108);
			this.lblIncomingMeasured.Name = "lblIncomingMeasured";
			this.lblIncomingMeasured.Size = new System.Drawing.Size(75, 13);
			this.lblIncomingMeasured.TabIndex = 118;
			this.lblIncomingMeasured.Text = "Measured (t/y)";
			this.lblIncomingMeasured.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblIncomingCalculated
			// 
			this.lblIncomingCalculated.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblIncomingCalculated.Location = new System.Drawing.Point(120, 108);
			this.lblIncomingCalculated.Name = "lblIncomingCalculated";
			this.lblIncomingCalculated.Size = new System.Drawing.Size(75, 13);
			this.lblIncomingCalculated.TabIndex = 117;
			this.lblIncomingCalculated.Text = "Calculated (t/y)";
			this.lblIncomingCalculated.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblIncomingEstimated
			// 
			this.lblIncomingEstimated.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblIncomingEstimated.Location = new System.Drawing.Point(198, 108);
			this.lblIncomingEstimated.Name = "lblIncomingEstimated";
			this.lblIncomingEstimated.Size = new System.Drawing.Size(75, 13);
			this.lblIncomingEstimated.TabIndex = 116;
			this.lblIncomingEstimated.Text = "Estimated (t/y)";
			this.lblIncomingEstimated.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblIncomingTotal
			// 
			this.lblIncomingTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblIncomingTotal.Location = new System.Drawing.Point(276, 108);
			this.lblIncomingTotal.Name = "lblIncomingTotal";
			this.lblIncomingTotal.Size = new System.Drawing.Size(75, 13);
			this.lblIncomingTotal.TabIndex = 115;
			this.lblIncomingTotal.Text = "Total (t/y)";
			this.lblIncomingTotal.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// txtNIncomingEstimated
			// 
			this.txtNIncomingEstimated.Location = new System.Drawing.Point(198, 124);
			this.txtNIncomingEstimated.MaxLength = 18;
			this.txtNIncomingEstimated.Name = "txtNIncomingEstimated";
			this.txtNIncomingEstimated.Size = new System.Drawing.Size(75, 20);
			this.txtNIncomingEstimated.TabIndex = 7;
			this.txtNIncomingEstimated.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtPDischargedEstimated
			// 
			this.txtPDischargedEstimated.Location = new System.Drawing.Point(562, 150);
			this.txtPDischargedEstimated.MaxLength = 18;
			this.txtPDischargedEstimated.Name = "txtPDischargedEstimated";
			this.txtPDischargedEstimated.Size = new System.Drawing.Size(75, 20);
			this.txtPDischargedEstimated.TabIndex = 16;
			this.txtPDischargedEstimated.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtPDischargedMeasured
			// 
			this.txtPDischargedMeasured.Location = new System.Drawing.Point(406, 150);
			this.txtPDischargedMeasured.MaxLength = 18;
			this.txtPDischargedMeasured.Name = "txtPDischargedMeasured";
			this.txtPDischargedMeasured.Size = new System.Drawing.Size(75, 20);
			this.txtPDischargedMeasured.TabIndex = 14;
			this.txtPDischargedMeasured.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtNDischargedEstimated
			// 
			this.txtNDischargedEstimated.Location = new System.Drawing.Point(562, 124);
			this.txtNDischargedEstimated.MaxLength = 18;
			this.txtNDischargedEstimated.Name = "txtNDischargedEstimated";
			this.txtNDischargedEstimated.Size = new System.Drawing.Size(75, 20);
			this.txtNDischargedEstimated.TabIndex = 13;
			this.txtNDischargedEstimated.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtNDischargedCalculated
			// 
			this.txtNDischargedCalculated.Location = new System.Drawing.Point(484, 124);
			this.txtNDischargedCalculated.MaxLength = 18;
			this.txtNDischargedCalculated.Name = "txtNDischargedCalculated";
			this.txtNDischargedCalculated.Size = new System.Drawing.Size(75, 20);
			this.txtNDischargedCalculated.TabIndex = 12;
			this.txtNDischargedCalculated.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtNDischargedMeasured
			// 
			this.txtNDischargedMeasured.Location = new System.Drawing.Point(406, 124);
			this.txtNDischargedMeasured.MaxLength = 18;
			this.txtNDischargedMeasured.Name = "txtNDischargedMeasured";
			this.txtNDischargedMeasured.Size = new System.Drawing.Size(75, 20);
			this.txtNDischargedMeasured.TabIndex = 11;
			this.txtNDischargedMeasured.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtPIncomingEstimated
			// 
			this.txtPIncomingEstimated.Location = new System.Drawing.Point(198, 150);
			this.txtPIncomingEstimated.MaxLength = 18;
			this.txtPIncomingEstimated.Name = "txtPIncomingEstimated";
			this.txtPIncomingEstimated.Size = new System.Drawing.Size(75, 20);
			this.txtPIncomingEstimated.TabIndex = 10;
			this.txtPIncomingEstimated.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtPIncomingCalculated
			// 
			this.txtPIncomingCalculated.Location = new System.Drawing.Point(120, 150);
			this.txtPIncomingCalculated.MaxLength = 18;
			this.txtPIncomingCalculated.Name = "txtPIncomingCalculated";
			this.txtPIncomingCalculated.Size = new System.Drawing.Size(75, 20);
			this.txtPIncomingCalculated.TabIndex = 9;
			this.txtPIncomingCalculated.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtPIncomingMeasured
			// 
			this.txtPIncomingMeasured.Location = new System.Drawing.Point(42, 150);
			this.txtPIncomingMeasured.MaxLength = 18;
			this.txtPIncomingMeasured.Name = "txtPIncomingMeasured";
			this.txtPIncomingMeasured.Size = new System.Drawing.Size(75, 20);
			this.txtPIncomingMeasured.TabIndex = 8;
			this.txtPIncomingMeasured.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtNIncomingCalculated
			// 
			this.txtNIncomingCalculated.Location = new System.Drawing.Point(120, 124);
			this.txtNIncomingCalculated.MaxLength = 18;
			this.txtNIncomingCalculated.Name = "txtNIncomingCalculated";
			this.txtNIncomingCalculated.Size = new System.Drawing.Size(75, 20);
			this.txtNIncomingCalculated.TabIndex = 6;
			this.txtNIncomingCalculated.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtNIncomingMeasured
			// 
			this.txtNIncomingMeasured.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtNIncomingMeasured.Location = new System.Drawing.Point(42, 124);
			this.txtNIncomingMeasured.MaxLength = 18;
			this.txtNIncomingMeasured.Name = "txtNIncomingMeasured";
			this.txtNIncomingMeasured.Size = new System.Drawing.Size(75, 20);
			this.txtNIncomingMeasured.TabIndex = 5;
			this.txtNIncomingMeasured.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtPDischargedCalculated
			// 
			this.txtPDischargedCalculated.Location = new System.Drawing.Point(484, 150);
			this.txtPDischargedCalculated.MaxLength = 18;
			this.txtPDischargedCalculated.Name = "txtPDischargedCalculated";
			this.txtPDischargedCalculated.Size = new System.Drawing.Size(75, 20);
			this.txtPDischargedCalculated.TabIndex = 15;
			this.txtPDischargedCalculated.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtSumOrganicLoadUWWTPs
			// 
			this.txtSumOrganicLoadUWWTPs.Location = new System.Drawing.Point(535, 20);
			this.txtSumOrganicLoadUWWTPs.MaxLength = 9;
			this.txtSumOrganicLoadUWWTPs.Name = "txtSumOrganicLoadUWWTPs";
			this.txtSumOrganicLoadUWWTPs.Size = new System.Drawing.Size(131, 20);
			this.txtSumOrganicLoadUWWTPs.TabIndex = 4;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(238, 27);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(291, 13);
			this.label7.TabIndex = 2;
			this.label7.Text = "Total organic  design capacity of ALL these UWWTPs (p.e.)";
			// 
			// txtNumberOfUWWTPs
			// 
			this.txtNumberOfUWWTPs.Location = new System.Drawing.Point(135, 25);
			this.txtNumberOfUWWTPs.MaxLength = 9;
			this.txtNumberOfUWWTPs.Name = "txtNumberOfUWWTPs";
			this.txtNumberOfUWWTPs.Size = new System.Drawing.Size(82, 20);
			this.txtNumberOfUWWTPs.TabIndex = 3;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(21, 32);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(108, 13);
			this.label6.TabIndex = 0;
			this.label6.Text = "Number of UWWTPs";
			// 
			// label20
			// 
			this.label20.AutoSize = true;
			this.label20.Location = new System.Drawing.Point(18, 337);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(49, 13);
			this.label20.TabIndex = 11;
			this.label20.Text = "Remarks";
			// 
			// txtRemarks
			// 
			this.txtRemarks.Location = new System.Drawing.Point(19, 353);
			this.txtRemarks.MaxLength = 4096;
			this.txtRemarks.Multiline = true;
			this.txtRemarks.Name = "txtRemarks";
			this.txtRemarks.Size = new System.Drawing.Size(725, 71);
			this.txtRemarks.TabIndex = 17;
			// 
			// txtRcaDate58
			// 
			this.txtRcaDate58.Location = new System.Drawing.Point(196, 102);
			this.txtRcaDate58.Name = "txtRcaDate58";
			this.txtRcaDate58.Size = new System.Drawing.Size(120, 20);
			this.txtRcaDate58.TabIndex = 2;
			// 
			// txtRcaDate54
			// 
			this.txtRcaDate54.Location = new System.Drawing.Point(196, 71);
			this.txtRcaDate54.Name = "txtRcaDate54";
			this.txtRcaDate54.Size = new System.Drawing.Size(120, 20);
			this.txtRcaDate54.TabIndex = 1;
			// 
			// linkDelete
			// 
			this.linkDelete.AutoSize = true;
			this.linkDelete.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.linkDelete.Location = new System.Drawing.Point(688, 437);
			this.linkDelete.Name = "linkDelete";
			this.linkDelete.Size = new System.Drawing.Size(56, 20);
			this.linkDelete.TabIndex = 19;
			this.linkDelete.TabStop = true;
			this.linkDelete.Text = "Delete";
			this.linkDelete.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnDeleteLinkClicked);
			// 
			// linkSave
			// 
			this.linkSave.AutoSize = true;
			this.linkSave.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.linkSave.Location = new System.Drawing.Point(620, 437);
			this.linkSave.Name = "linkSave";
			this.linkSave.Size = new System.Drawing.Size(45, 20);
			this.linkSave.TabIndex = 18;
			this.linkSave.TabStop = true;
			this.linkSave.Text = "Save";
			this.linkSave.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnSaveLinkClicked);
			// 
			// CtrlRaArt5854
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.linkDelete);
			this.Controls.Add(this.linkSave);
			this.Controls.Add(this.txtRcaDate58);
			this.Controls.Add(this.txtRcaDate54);
			this.Controls.Add(this.txtRemarks);
			this.Controls.Add(this.label20);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.txtRAType);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.txtRcaName);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txtRcaCode);
			this.Controls.Add(this.label1);
			this.Name = "CtrlRaArt5854";
			this.Size = new System.Drawing.Size(753, 470);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
