/*
 * Base user control for the data-editing screens, holding session state that all instances share
 * through static fields: the current report period and a cached copy of the T_Init table. Setting
 * CurrentRep passes the period to the data access factory and the reporter's state to the main
 * form's splitter panel. updateIniTable then writes that period's ids into T_Init, so CurrentRep
 * must be set before it is called. Instances handle back navigation to a previous control or the
 * main edit view and offer virtual hooks for validation, opening and binding. Helpers for binding
 * events convert decimal text to and from database values.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using at.zenterix.uwwtd2008.components;
using at.zenterix.uwwtd2008.DataAccess;
using at.zenterix.uwwtd2008.Items;
using System.Data.Common;


namespace at.zenterix.uwwtd2008.components
{
    /// <summary>
    /// Summary description for UWWTDBaseCtrl.
    /// </summary>
    /// 
    public class UWWTDBaseCtrl : UserControl
    {
        #region variables -----------------------------------------------------

        private System.ComponentModel.IContainer components;
        protected BindingSource uwwDataBindingSource;
        /// <summary>
        /// Taken from the factory singleton when each control is constructed.
        /// </summary>
        protected DataAccessFactory mDataFactory = DataAccessFactory.Instance;

        /// <summary>
        /// Shared by every control and changed only through the CurrentRep setter, which also
        /// notifies the factory and the main form.
        /// </summary>
        static at.zenterix.uwwtd2008.Items.ReportPeriod currentRep = null;
      
        /// <summary>
        /// Control shown again when going back; when null, OnBackButtonClick opens the main data
        /// edit view instead.
        /// </summary>
        private UWWTDBaseCtrl mPrevControl = null; // the observing previous control
        /// <summary>
        /// Filled once by updateIniTable and then reused; getIniDataRow returns null until that
        /// first call.
        /// </summary>
        private static DataSet dataT_Init = null;	// holds data for initial config according to last session

        #endregion

        public static void UpdateAllData()
        {
            // Does nothing while no main form instance exists.
            if (UWWTD2008MainForm.Instance != null)
            {
                UWWTD2008MainForm.Instance.getSplitterPanel().UpdateDataSet();
            }
        }
        
        //----------------------------------------------------------------------------

        public static at.zenterix.uwwtd2008.Items.ReportPeriod CurrentRep
        {
            get
            {
                return currentRep;
            }

            set
            {
                DataAccessFactory fact = DataAccessFactory.Instance;
                // The field is updated first, then the factory, then the splitter panel; clearing
                // the period passes null to both.
                currentRep = value;

                if (fact != null)
                {
                    fact.setCurrentReportPeriod(value);
                }
                if (UWWTD2008MainForm.Instance != null)
                {
                    if (currentRep != null)
                    {
                        // Assumes a non-null period always has a Reporter with a State.
                        UWWTD2008MainForm.Instance.getSplitterPanel().setMemberState(currentRep.Reporter.State.Value);
                    }
                    else
                    {
                        UWWTD2008MainForm.Instance.getSplitterPanel().setMemberState(null);
                    }
                }
            }
        }
        //-------------------------------------------------------------------------------

        /// <summary>
        /// Returns DataRow represents initial config according to last session
        /// </summary>
        /// <returns></returns>
        public static DataRow getIniDataRow()
        {
            if (dataT_Init == null)
            {
                return null;
            }

            // Assumes the first table holds at least one row; updateIniTable adds one when the
            // table is empty.
            return dataT_Init.Tables[0].Rows[0];
        }

        //------------------------------------------------------------------------------


        /// <summary>
        /// Synchronizes the T_Init table 
        /// </summary>
        public static void updateIniTable()
        {
            DataAccessFactory fact = DataAccessFactory.Instance;
            IDbConnection conn = fact.GetConnection();
            try
            {
                // The same SELECT command serves both the one-time fill and the adapter that
                // writes the changes back.
                IDbCommand cmd = fact.CreateCommand("SELECT * FROM T_Init", conn);
                // Only the first call loads from the database; later calls edit the cached DataSet
                // without reloading it.
                if (dataT_Init == null)
                {
                    DataSet initData = new DataSet();
                    fact.CreateDataAdapter(cmd).Fill(initData);
                    dataT_Init = initData;
                }
            
                DataTable table = dataT_Init.Tables[0];
                DataRow dataRow;
                // On an empty table a new row is added, so Update inserts it; otherwise the
                // existing first row is changed and updated.
                if (table.Rows.Count < 1)
                {
                    dataRow = table.NewRow();
                    table.Rows.Add(dataRow);
                }
                else
                {
                    dataRow = table.Rows[0];
                }

                // currentRep must be set here, or this line throws a NullReferenceException.
                dataRow["repID"] = currentRep.RepID;
                dataRow["rptID"] = currentRep.Reporter.RptId;
                fact.CreateFullDataAdapter(cmd).Update(dataT_Init);
            }
            finally
            {
                // Closes the connection even when the fill or the update throws.
                conn.Close();
            }    
        }

        //------------------------------------------------------------------

        public virtual void OnBackButtonClick()
        {
            UWWTD2008MainForm mainForm = UWWTD2008MainForm.getMainForm(this);

            // A control not hosted in the main form cannot navigate, so the call does nothing.
            if (mainForm == null)
            {
                return;
            }

            // A failed validation keeps the user on the current control.
            if (!validateBeforeClose())
            {
                return;
            }
            if (this.PrevControl != null)
            {
                mainForm.getSplitterPanel().setContentPane(this.PrevControl);
            }
            else
            {
                mainForm.OpenDataEditMain();
            }
        }

        ///<summary>
        /// Checks, whether all the inputs are valid.
        /// </summary>
        /// <param name="errorText">string variable gets the error message</param>
        /// <param name="state">specifies the action to be executed (insert, update, delete)</param>
        protected virtual bool ValidateForm(ref string errorText, DataRowState state)
        {
            // The base accepts every input; subclasses override this and put a message into
            // errorText when they reject.
            return (true);
        }

        /// <summary>
        /// same as ValidateForm(string errorText, DataRowState state)
        /// </summary>
        public virtual bool validateBeforeClose()
        {
            string errorText = "";
            // Detached stands for the closing case; the error text is discarded here, so overrides
            // must tell the user themselves.
            return ValidateForm(ref errorText, DataRowState.Detached);
        }


        //----------------------------------------------------------------------
        protected virtual void ShowSaveConfirmation()
        {
            MessageBox.Show(this, "Save Operation completed successfully", "Save", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        //----------------------------------------------------------------------
        protected virtual bool ShowConfirmDelete()
        {
            // The default button is No, so pressing Enter does not delete.
            return (MessageBox.Show(this, "You would like to delete an object and all associated data!\r\nAre you sure?", "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes);
        }
        //----------------------------------------------------------------------



        public UWWTDBaseCtrl PrevControl
        {
            get { return mPrevControl; }
            set { mPrevControl = value; }
        }

        public virtual void OpenForm()
        {
        }

        public virtual void PerformDataBinding(DataSet dataSet)
        {

        }

        /// <summary>
        /// Null and DBNull both map to an empty string; any other value uses ToString, so 5 gives
        /// "5".
        /// </summary>
        public static string handleContent(object obj)
        {
            if (obj == null)
            {
                return "";
            }
            if (obj is System.DBNull)
            {
                return "";
            }
            return (obj.ToString());
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ResumeLayout(false);
        }


        //------------------------------------------------------------

        public virtual void updateComponentView(BindingManagerBase context)
        {
            DataRow row = null;
            DataRowView cur = null;
            // Position is -1 when the list is empty, and Current is not read then.
            if (context.Position >= 0)
            {
                cur = (context.Current as DataRowView);
            }
            if (cur != null)
            {
                row = cur.Row;
            }
            // With no current row or a deleted one, every bound control is disabled; otherwise all
            // are enabled. Bound components that are not Controls are skipped.
            if ((row == null) || (row.RowState == DataRowState.Deleted))
            {
                foreach (System.Windows.Forms.Binding binding in context.Bindings)
                {
                    Control c = binding.BindableComponent as Control;
                    if (c != null)
                    {
                        c.Enabled = false;
                    }
                }
            }
            else
            {
                foreach (System.Windows.Forms.Binding binding in context.Bindings)
                {
                    Control c = binding.BindableComponent as Control;
                    if (c != null)
                    {
                        c.Enabled = true;
                    }
                }
            }
        }


        /// <summary>
        /// Validates the string and makes sure that it can be converted into a valid decimal.
        /// if a parsing error occurs the input focus is not released.
        /// </summary>
        /// <param name="sender">the Textbox</param>
        /// <param name="e">args</param>
        protected virtual void validateStringDecimal(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // A sender that is not a TextBox throws here; the catch cancels validation just as
                // for bad input.
                string s = ((TextBox)(sender)).Text;

                // Parsing uses the current culture. On success the text is rewritten in normalized
                // form, so "01.50" becomes "1.50".
                decimal d = decimal.Parse(s);
                ((TextBox)(sender)).Text = d.ToString();
                // Text of 20 or more characters is cut to its first 19; a 25-character number
                // keeps only 19.
                if (((TextBox)(sender)).Text.Length >= 20)
                {
                    ((TextBox)(sender)).Text = ((TextBox)(sender)).Text.Substring(0, 19);
                }
            }
            catch (Exception)
            {
                e.Cancel = true;
            }
        }

        //------------------------------------------------------------

        /// <summary>
        /// Formats the value from the database to display only two decimal places
        /// </summary>
        /// <param name="sender">the component</param>
        /// <param name="e">args</param>
        protected void formatStringDecimal(object sender, ConvertEventArgs e)
        {
            try
            {
                // A null or DBNull result is shown as DBNull, and other values are shown through
                // ToString. Any exception is ignored, so the unchanged value is displayed.
                object o = DataAccessFactory.parseDBDecimal(e.Value);
                if (o == null || o is DBNull)
                {
                    e.Value = DBNull.Value;
                }
                else
                {
                    e.Value = o.ToString();
                }
            }
            catch (Exception)
            {
            }
        }

        //------------------------------------------------------------
        protected void parseStringDecimal(object sender, System.Windows.Forms.ConvertEventArgs e)
        {
            try
            {
                // Null and DBNull pass through unchanged, and empty text becomes DBNull, so
                // clearing the box stores a database null.
                if ((e.Value == null) || (e.Value is System.DBNull))
                {
                    return;
                }
                if (e.Value.ToString().Length < 1)
                {
                    e.Value = System.DBNull.Value;
                    return;
                }

                // When parsing fails, the exception is ignored and the raw string stays in
                // e.Value.
                e.Value = DataAccessFactory.toDBDecimal(Decimal.Parse(e.Value.ToString()));
            }
            catch (Exception)
            {
            }
        }

        public bool checkExitWithoutSave(String formName)
        {
            // Yes returns true, meaning the user agrees to leave and lose the changes; No is the
            // default.
            DialogResult result = MessageBox.Show(UWWTD2008MainForm.getMainForm(this), "There are unsaved Items on this Form that will be lost when you go back. Do you really want to exit?",
                formName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            return (result == DialogResult.Yes);
        }

        public bool confirmExitWithValidationFailed(String errorText, String formName)
        {
            // The caller's error text is the message and the form name plus a suffix is the title;
            // true means the user chose to exit despite the failed validation.
            DialogResult result = MessageBox.Show(UWWTD2008MainForm.getMainForm(this), errorText,
                (formName + " - Validation failed"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            return (result == DialogResult.Yes);
        }


       
    }
}
