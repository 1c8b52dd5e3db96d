/*
 * Edits member states (reporters), their report periods and each period's contacts as a
 * three-level master-detail view over one DataSet holding T_Reporter, T_ReportPeriod and
 * T_Contact. Each table has its own BindingSource. When the current reporter changes, its handler
 * filters the periods by rptID, and the current period's handler filters the contacts by repID, so
 * moving a parent cascades down. Edits raise ColumnChanged on the tables, where DataValueChanging
 * runs the matching validator and shows or hides that level's save button; each save button writes
 * its whole table through the data factory and refills it. OpenForm must run first, since it loads
 * the DataSet, wires the bindings and attaches the table handlers; OnBackButtonClick detaches
 * them, discards pending edits and records the current period in the settings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using at.zenterix.uwwtd2008.components;
using at.zenterix.uwwtd2008.workspaces;
using at.zenterix.uwwtd2008.DataAccess;
using at.zenterix.uwwtd2008.Items;
using at.zenterix.uwwtd2008.Properties;

namespace at.zenterix.uwwtd2008.components
{
    public partial class CtrlReporterEdit : UWWTDBaseCtrl
    {
        /// <summary>
        /// Both table handlers are created once and kept in fields, so OpenForm and
        /// OnBackButtonClick attach and detach them through one shared reference.
        /// </summary>
        public CtrlReporterEdit()
        {
            changeHandler = new DataColumnChangeEventHandler(DataValueChanging);
            deleteHandler = new DataRowChangeEventHandler(DeletingRow);
            InitializeComponent();
            // Mono's BindingSource.AddNew, which the navigators' Add buttons call, neither moves to
            // the new row nor raises CurrentChanged, as .NET does; OnRowAdded does both.
            ReporterBindingSource.ListChanged += OnRowAdded;
            ReportPeriodBindingSource.ListChanged += OnRowAdded;
            ContactBindingSource.ListChanged += OnRowAdded;
        }

        /// <summary>
        /// Writes what the bound controls show into the current row and ends its edit, as .NET's
        /// BindingSource.EndEdit does; Mono's does not take the value of the control being edited.
        /// </summary>
        private static void EndEdit(BindingSource source)
        {
            foreach (Binding binding in source.CurrencyManager.Bindings) binding.WriteValue();
            source.EndEdit();
        }

        /// <summary>
        /// Reacts only to an ItemAdded notification whose index lies inside the list and points at
        /// a row view still marked IsNew, so resets, moves and changes to existing rows pass
        /// through untouched.
        /// </summary>
        private void OnRowAdded(object sender, System.ComponentModel.ListChangedEventArgs e)
        {
            BindingSource source = (BindingSource)sender;
            if (e.ListChangedType != System.ComponentModel.ListChangedType.ItemAdded || e.NewIndex >= source.Count
                || !((DataRowView)source[e.NewIndex]).IsNew) return;
            // If the source sits elsewhere, moving Position to the new row raises CurrentChanged,
            // which reaches the matching handler; if it already sits there no event would follow,
            // so the handler for that source is called directly. Example: three reporters shown at
            // position 0, AddNew appends at index 3, so Position becomes 3.
            if (source.Position != e.NewIndex) source.Position = e.NewIndex;
            else if (source == ReporterBindingSource) CurrentReporterChanged(source, e);
            else if (source == ReportPeriodBindingSource) OnCurrentReportPeriodChanged(source, e);
            else OnCurrentContactChanged(source, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Event that can be handled by the main form to handle a back button click by the user
        /// </summary>
        public override void OnBackButtonClick()
        {
            // Without a main form there is nowhere to switch to, so the method does nothing.
            UWWTD2008MainForm main = UWWTD2008MainForm.getMainForm(this);

            if (main == null) return;

            // A false answer from checkExitWithoutSave returns early, leaving the data and the
            // view as they are.
            if (dataSet.HasChanges())
            {
                if (!checkExitWithoutSave("Reporter")) return;
            }

            // Alle offenen Edit-Zellen beenden
            ReporterBindingSource.CancelEdit();
            ReportPeriodBindingSource.CancelEdit();
            ContactBindingSource.CancelEdit();

            // Count is taken on the contact list as filtered to the current report period, so the
            // check concerns that period only; with no period shown the filter is 0=1, the count
            // is zero and leaving is blocked.
            if (ContactBindingSource.Count < 1)
            {
                MessageBox.Show(this, "Please insert at least one contact person.",
                    "Form Validation Error", MessageBoxButtons.OK, MessageBoxIcon.Information);

                return;
            }

            // PrevControl, when set, is shown again as the content pane; otherwise the opener
            // window is opened.
            if (PrevControl != null)
            {
                main.getSplitterPanel().setContentPane(PrevControl);
            }
            else
            {
                main.OpenOpenerWindow();
            }

            // The handlers are removed first so the rollback and the reload below run without the
            // validators or the delete prompt.
            dataSet.Tables["T_Reporter"].ColumnChanged -= changeHandler;
            dataSet.Tables["T_ReportPeriod"].ColumnChanged -= changeHandler;
            dataSet.Tables["T_Contact"].ColumnChanged -= changeHandler;
            dataSet.Tables["T_Reporter"].RowDeleting -= deleteHandler;
            dataSet.Tables["T_ReportPeriod"].RowDeleting -= deleteHandler;
            dataSet.Tables["T_Contact"].RowDeleting -= deleteHandler;

            // Pending edits are discarded here, so saveAllData works on the tables as last loaded
            // or saved and then refills them through the factory.
            dataSet.RejectChanges();

            try
            {
                saveAllData();
            }
            catch (Exception)
            {
            }

            // The period still current after the reload becomes the application's current period
            // and is stored as LastReportPeriod, which OpenForm reads to reopen on the same
            // period.
            DataRowView reportperiod = ReportPeriodBindingSource.Current as DataRowView;

            if (reportperiod != null)
            {
                CurrentRep = ReportPeriod.LoadReportPeriod(long.Parse(reportperiod["repID"].ToString()));
                Settings.Default.LastReportPeriod = long.Parse(reportperiod["repID"].ToString());
                Settings.Default.Save();

                // The dataset of the splitter panel is refreshed only when a period exists; with
                // none, CurrentRep is cleared instead.
                main.getSplitterPanel().UpdateDataSet();
            }
            else
            {
                CurrentRep = null;
            }
        }

        /// <summary>
        /// This method is called after the contructor, when the controler was added to the parent container and is ready to display
        /// </summary>
        public override void OpenForm()
        {
            DataAccessFactory factory = DataAccessFactory.Instance;

            // The member state list comes from the LOV view keyed MS: lovWert is shown and lovID
            // is the value bound to rptMState, which OnSaveNewReporter looks up again by lovID.
            comboMemberState.DataSource = factory.getLovViewByKey("MS");
            comboMemberState.DisplayMember = "lovWert";
            comboMemberState.ValueMember = "lovID";

            // All three binding sources share this one DataSet; the DataMember set in
            // InitializeComponent selects the table each one lists.
            dataSet = mDataFactory.getReporterDataSet();

            ReporterBindingSource.DataSource = dataSet;

            ReportPeriodBindingSource.DataSource = dataSet;

            ContactBindingSource.DataSource = dataSet;

            // Rows.Find searches the primary key, so LastReportPeriod must hold a repID; if no
            // such row exists, the sources keep their default positions.
            DataRow currentReportPeriod = dataSet.Tables["T_ReportPeriod"].Rows.Find(Settings.Default.LastReportPeriod);

            if (currentReportPeriod != null)
            {
                // The reporter's position is its row index in the unfiltered table, located from
                // the period's rptID; the period is then found in the list filtered to that reporter.
                ReporterBindingSource.Position = dataSet.Tables["T_Reporter"].Rows.IndexOf(
                    dataSet.Tables["T_Reporter"].Rows.Find(currentReportPeriod["rptID"]));
                // The loop scans the period list as filtered once the reporter has moved and
                // selects the index whose underlying row is the stored period.
                for (int i = 0; i < ReportPeriodBindingSource.Count; i++)
                    if (((DataRowView)ReportPeriodBindingSource[i]).Row == currentReportPeriod) ReportPeriodBindingSource.Position = i;
            }

            // Force initial set up of all GUI components
            CurrentReporterChanged(ReporterBindingSource, null);

            // Each binding is cleared before it is added, so a repeated OpenForm does not bind a
            // property twice, which Windows Forms rejects.
            comboMemberState.DataBindings.Clear();
            comboMemberState.DataBindings.Add("SelectedValue", ReporterBindingSource, "rptMState");
            reportedYear.DataBindings.Clear();
            reportedYear.DataBindings.Add("Text", ReportPeriodBindingSource, "repReportedPeriod");
            reportID.DataBindings.Clear();
            reportID.DataBindings.Add("Text", ReportPeriodBindingSource, "repCode");
            reportVersion.DataBindings.Clear();
            // Formatting is enabled, with an empty string shown for null and the short date format
            // d. The value reaches the row only on validation, when focus leaves the box, or when
            // EndEdit writes it.
            reportVersion.DataBindings.Add("Text", ReportPeriodBindingSource, "repVersion", true,
                DataSourceUpdateMode.OnValidation, "", "d");
            situationAt.DataBindings.Clear();
            situationAt.DataBindings.Add("Text", ReportPeriodBindingSource, "repSituationAt", true,
                DataSourceUpdateMode.OnValidation, "", "d");
            txtConCity.DataBindings.Clear();
            txtConCity.DataBindings.Add("Text", ContactBindingSource, "conCity");
            txtConEmail.DataBindings.Clear();
            txtConEmail.DataBindings.Add("Text", ContactBindingSource, "conEmail");
            txtConFax.DataBindings.Clear();
            txtConFax.DataBindings.Add("Text", ContactBindingSource, "conFax");
            txtConInstitution.DataBindings.Clear();
            txtConInstitution.DataBindings.Add("Text", ContactBindingSource, "conInstitution");
            txtConName.DataBindings.Clear();
            txtConName.DataBindings.Add("Text", ContactBindingSource, "conName");
            txtConPhone.DataBindings.Clear();
            txtConPhone.DataBindings.Add("Text", ContactBindingSource, "conPhone");
            txtConRemarks.DataBindings.Clear();
            txtConRemarks.DataBindings.Add("Text", ContactBindingSource, "conRemarks");
            txtConStreet.DataBindings.Clear();
            txtConStreet.DataBindings.Add("Text", ContactBindingSource, "conStreet");
            txtConZIP.DataBindings.Clear();
            txtConZIP.DataBindings.Add("Text", ContactBindingSource, "conZIP");

            // The table handlers are attached last, so the writes made during the set-up above run
            // neither the validators nor the delete prompt.
            dataSet.Tables["T_Contact"].ColumnChanged += changeHandler;
            dataSet.Tables["T_ReportPeriod"].ColumnChanged += changeHandler;
            dataSet.Tables["T_Reporter"].ColumnChanged += changeHandler;
            dataSet.Tables["T_Contact"].RowDeleting += deleteHandler;
            dataSet.Tables["T_ReportPeriod"].RowDeleting += deleteHandler;
            dataSet.Tables["T_Reporter"].RowDeleting += deleteHandler;
        }

        private void OnLoadForm(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Each column change on one of the three tables re-runs that table's validator, and its
        /// result alone decides whether that level's save button is shown. The period and contact
        /// validators get the changed column's name and recheck only that field; the reporter
        /// validator always checks the member state.
        /// </summary>
        private void DataValueChanging(object sender, DataColumnChangeEventArgs e)
        {
            if (sender is DataTable)
            {
                DataTable table = sender as DataTable;

                switch (table.TableName)
                {
                    case "T_Reporter":
                        saveToolStripButton.Visible = ValidateReporter(e.Row);
                        break;

                    case "T_ReportPeriod":
                        saveReportIDButton.Visible = ValidateReportID(e.Row, e.Column.ColumnName);
                        break;

                    case "T_Contact":
                        saveContactButton.Visible = ValidateContact(e.Row, e.Column.ColumnName);
                        break;

                    default: break;
                }
            }
        }

        /// <summary>
        /// Returns true without checks when there is no row or the row is detached, that is a new
        /// row not yet added to its table; those cases only set which inputs are enabled. For any
        /// other row the selected member state must be present and unique among reporters, and the
        /// combo's back colour shows the outcome.
        /// </summary>
        private bool ValidateReporter(DataRow row)
        {
            bool res = true;

            // With no row every input is disabled; a detached new row enables only the member
            // state, marked mandatory, while the period and contact inputs stay disabled.
            if ((row == null) || (row.RowState == DataRowState.Detached))
            {
                if (row == null) comboMemberState.Enabled = false;
                else
                {
                    comboMemberState.Enabled = true;
                    comboMemberState.BackColor = UWWTD2008.ColMandatory;
                }
                reportedYear.Enabled = false;
                reportID.Enabled = false;
                situationAt.Enabled = false;
                txtConCity.Enabled = false;
                txtConEmail.Enabled = false;
                txtConFax.Enabled = false;
                txtConInstitution.Enabled = false;
                txtConName.Enabled = false;
                txtConPhone.Enabled = false;
                txtConRemarks.Enabled = false;
                txtConStreet.Enabled = false;
                txtConZIP.Enabled = false;

                return true;
            }

            if ((comboMemberState.SelectedValue == null) || (comboMemberState.SelectedValue is DBNull))
            {
                comboMemberState.BackColor = UWWTD2008.ColError;
                res = false;
            }
            else
            {
                comboMemberState.BackColor = UWWTD2008.ColNorm;
                // rptMState holds the numeric lovID, so the value goes into the filter unquoted.
                // If the first matching reporter is a row other than this one, the member state is
                // taken. Example: a saved reporter has lovID 7 and a new one picks 7; if the saved
                // row is the first match, it differs from the new row, so the combo turns red and
                // false is returned.
                DataRow[] check = dataSet.Tables["T_Reporter"].Select("rptMState = " + comboMemberState.SelectedValue);

                // Check to enforce unqie Primary Key
                if ((check.Length > 0) && (check[0] != row))
                {
                    res = false;
                    comboMemberState.BackColor = UWWTD2008.ColError;
                }
            }

            return res;
        }

        /// <summary>
        /// Sets whether the contact inputs and the add-period button are available from the row
        /// state, then checks the Report ID and, for new rows, the situation date. A null column
        /// checks both fields, as the save path does; a column name checks only that field, and any
        /// other name checks neither and returns true.
        /// </summary>
        private bool ValidateReportID(DataRow row, string column)
        {
            bool res = true;

            if ((row == null) || (row.RowState == DataRowState.Detached))
            {
                txtConCity.Enabled = false;
                txtConEmail.Enabled = false;
                txtConFax.Enabled = false;
                txtConInstitution.Enabled = false;
                txtConName.Enabled = false;
                txtConPhone.Enabled = false;
                txtConRemarks.Enabled = false;
                txtConStreet.Enabled = false;
                txtConZIP.Enabled = false;

                if (row != null)
                {
                    // Can not add report when adding a report
                    addReportPeriod.Visible = false;
                }
                else
                {
                    // Can add report when adding member state
                    addReportPeriod.Visible = true;
                }
            }
            else
            {
                // We are not adding -> Can add report
                addReportPeriod.Visible = true;
            }

            if ((column == null) || (column.Equals("repCode")))
            {
                // The Report ID must begin with the current reporter's rptMStateKey, read from
                // currentReporter as set by CurrentReporterChanged. The check reads the text box,
                // not the row. Example: with key AB, AB01 passes and CD01 fails.
                if (!reportID.Text.StartsWith((string)currentReporter["rptMStateKey"]))
                {
                    reportID.BackColor = UWWTD2008.ColError;
                    res = false;
                }
                else
                {
                    reportID.BackColor = UWWTD2008.ColNorm;
                }
            }

            if ((column == null) || (column.Equals("repSituationAt")))
            {
                // The situation date is checked only on periods not yet saved; saved periods have
                // the input disabled and are not marked here.
                if (row != null)
                {
                    // Copy the date to the reportedYear if adding
                    if ((row.RowState == DataRowState.Detached) || (row.RowState == DataRowState.Added))
                    {
                        // An empty box fails. A non-empty box whose row value is not yet a
                        // DateTime is shown as normal without a range check.
                        if (situationAt.Text.Length < 1)
                        {
                            situationAt.BackColor = UWWTD2008.ColError;
                            res = false;
                        }
                        else if (row["repSituationAt"] is DateTime)
                        {
                            DateTime dt = (DateTime)row["repSituationAt"];
                            // Both bounds are inclusive: a date equal to MIN_VALID_DATE_REP or to
                            // MAX_VALID_DATE passes.
                            if (dt.CompareTo(UWWTD2008.MIN_VALID_DATE_REP) < 0)
                            {
                                situationAt.BackColor = UWWTD2008.ColError;
                                res = false;
                            }
                            else if (dt.CompareTo(UWWTD2008.MAX_VALID_DATE) > 0)
                            {
                                situationAt.BackColor = UWWTD2008.ColError;
                                res = false;
                            }
                            else
                            {
                                // Writing repReportedPeriod raises ColumnChanged again. The nested
                                // validation gets column repReportedPeriod, checks neither field
                                // and sets the save button visible; a caller coming through
                                // DataValueChanging then overwrites that with this call's result.
                                // Example: situation 2008-06-30 sets the reported year to 2008.
                                row["repReportedPeriod"] = ((DateTime)row["repSituationAt"]).Year.ToString();
                                reportedYear.Text = ((DateTime)row["repSituationAt"]).Year.ToString();
                                situationAt.BackColor = UWWTD2008.ColNorm;
                            }
                        }
                        else
                        {
                            situationAt.BackColor = UWWTD2008.ColNorm;
                        }
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Checks the bound text boxes rather than the row, so the boxes must show the contact
        /// being validated. Minimum lengths are 4 characters for name, 1 for institution and 4 for
        /// phone. Example: a name of 3 letters fails and one of 4 passes.
        /// </summary>
        private bool ValidateContact(DataRow row, string column)
        {
            bool res = true;

            if ((column == null) || (column.Equals("conName")))
            {
                if (txtConName.Text.Length < 4)
                {
                    txtConName.BackColor = UWWTD2008.ColError;
                    res = false;
                }
                else
                {
                    txtConName.BackColor = UWWTD2008.ColNorm;
                }
            }

            if ((column == null) || (column.Equals("conInstitution")))
            {
                if (txtConInstitution.Text.Length < 1)
                {
                    txtConInstitution.BackColor = UWWTD2008.ColError;
                    res = false;
                }
                else
                {
                    txtConInstitution.BackColor = UWWTD2008.ColNorm;
                }
            }

            if ((column == null) || (column.Equals("conPhone")))
            {
                if (txtConPhone.Text.Length < 4)
                {
                    txtConPhone.BackColor = UWWTD2008.ColError;
                    res = false;
                }
                else
                {
                    txtConPhone.BackColor = UWWTD2008.ColNorm;
                }
            }

            return res;
        }


        /// <summary>
        /// Runs on each change of the current reporter and stores it in currentReporter for
        /// ValidateReportID. The filter 0=1 is never true, so it empties the period list, and the
        /// period handler, seeing no row, then empties the contacts as well. New reporters get an
        /// empty period list with the add buttons hidden; saved reporters list their periods by
        /// rptID.
        /// </summary>
        private void CurrentReporterChanged(object sender, EventArgs e)
        {
            DataRowView row = ((BindingSource)sender).Current as DataRowView;
            currentReporter = row;

            if ((row == null) || (row.Row == null))
            {
                // Nothing there
                comboMemberState.Enabled = false;
                ReportPeriodBindingSource.Filter = "0=1";
                saveToolStripButton.Visible = false;
                addReportPeriod.Visible = false;
                addContactButton.Visible = false;
                ValidateReporter(null);
                return;
            }

            ReportPeriodBindingSource.Filter = "rptID = " + row.Row["rptID"];

            if ((row.Row.RowState == DataRowState.Added) ||
                (row.Row.RowState == DataRowState.Detached))
            {
                comboMemberState.Enabled = true;
                ReportPeriodBindingSource.Filter = "0=1";

                // Enable save buttons, because we are editing new data
                saveToolStripButton.Visible = true;
                addReportPeriod.Visible = false;
                addContactButton.Visible = false;
            }
            else
            {
                // We are on a saved data
                comboMemberState.Enabled = false;
                ReportPeriodBindingSource.Filter = "rptID = " + row.Row["rptID"];
                addReportPeriod.Visible = true;

                // A saved reporter with unsaved edits keeps its save button; an unchanged one
                // hides it.
                if (row.Row.RowState == DataRowState.Modified)
                {
                    saveToolStripButton.Visible = true;
                }
                else
                {
                    saveToolStripButton.Visible = false;
                }
            }
        }

        /// <summary>
        /// Stores the current period and filters the contacts to its repID; with no period the
        /// filter 0=1 empties the contact list. A new period takes rptID from the current reporter,
        /// and its Report ID and date are marked mandatory. A saved period has its inputs disabled,
        /// while contacts can be added to it.
        /// </summary>
        private void OnCurrentReportPeriodChanged(object sender, EventArgs e)
        {
            DataRowView row = ((BindingSource)sender).Current as DataRowView;
            currentReportPeriod = row;

            if ((row == null) || (row.Row == null))
            {
                // Nothing there
                reportedYear.Enabled = false;
                reportID.Enabled = false;
                reportVersion.Enabled = false;
                situationAt.Enabled = false;
                ContactBindingSource.Filter = "0=1";
                saveReportIDButton.Visible = false;
                addContactButton.Visible = false;
                return;
            }

            ContactBindingSource.Filter = "repID = " + row.Row["repID"];

            if ((row.Row.RowState == DataRowState.Added) ||
                (row.Row.RowState == DataRowState.Detached))
            {
                DataRowView reporter = ReporterBindingSource.Current as DataRowView;

                // Without a current reporter a new period is left unlinked and the inputs keep
                // their previous state.
                if (reporter == null) return;

                row.Row["rptID"] = reporter["rptID"];
                reportedYear.Enabled = true;
                reportID.Enabled = true;
                // Only a period without a Report ID is prefilled: Mono raises CurrentChanged again
                // when the new row is committed, which must not undo the typed ID.
                if (row["repCode"] is DBNull)
                {
                    row["repCode"] = reporter["rptMStateKey"] as string;
                    reportID.Text = reporter["rptMStateKey"] as string;
                }
                reportVersion.Enabled = true;
                situationAt.Enabled = true;

                // Enable save buttons, because we are editing new data
                saveReportIDButton.Visible = true;
                addContactButton.Visible = false;
                addReportPeriod.Visible = false;

                reportID.BackColor = UWWTD2008.ColMandatory;
                situationAt.BackColor = UWWTD2008.ColMandatory;
            }
            else
            {
                // We are on a saved data
                reportedYear.Enabled = false;
                reportID.BackColor = UWWTD2008.ColNorm;
                reportID.Enabled = false;
                reportVersion.Enabled = false;
                situationAt.BackColor = UWWTD2008.ColNorm;
                situationAt.Enabled = false;
                addContactButton.Visible = true;
                addReportPeriod.Visible = true;

                if (row.Row.RowState == DataRowState.Modified)
                {
                    saveReportIDButton.Visible = true;
                }
                else
                {
                    saveReportIDButton.Visible = false;
                }
            }
        }

        /// <summary>
        /// Stores the current contact. Unlike a saved period, a saved contact stays fully editable,
        /// and its save button follows the row's Modified state. A new contact takes repID from the
        /// current period and starts with name, institution and phone marked mandatory, the fields
        /// that ValidateContact checks.
        /// </summary>
        private void OnCurrentContactChanged(object sender, EventArgs e)
        {
            DataRowView row = ((BindingSource)sender).Current as DataRowView;
            currentContact = row;

            if ((row == null) || (row.Row == null))
            {
                // Nothing there
                txtConCity.Enabled = false;
                txtConEmail.Enabled = false;
                txtConFax.Enabled = false;
                txtConInstitution.Enabled = false;
                txtConName.Enabled = false;
                txtConPhone.Enabled = false;
                txtConRemarks.Enabled = false;
                txtConStreet.Enabled = false;
                txtConZIP.Enabled = false;
                saveContactButton.Visible = false;
                return;
            }

            if ((row.Row.RowState == DataRowState.Added) ||
                (row.Row.RowState == DataRowState.Detached))
            {
                DataRowView reportperiod = ReportPeriodBindingSource.Current as DataRowView;

                // With no current period a new contact gets no repID and the inputs keep their
                // previous state.
                if (reportperiod == null) return;

                row.Row["repID"] = reportperiod["repID"];
                txtConCity.Enabled = true;
                txtConEmail.Enabled = true;
                txtConFax.Enabled = true;
                txtConInstitution.Enabled = true;
                txtConName.Enabled = true;
                txtConPhone.Enabled = true;
                txtConRemarks.Enabled = true;
                txtConStreet.Enabled = true;
                txtConZIP.Enabled = true;

                // Enable save buttons, because we are editing new data
                saveContactButton.Visible = true;

                txtConName.BackColor = UWWTD2008.ColMandatory;
                txtConInstitution.BackColor = UWWTD2008.ColMandatory;
                txtConPhone.BackColor = UWWTD2008.ColMandatory;
            }
            else
            {
                // We are on a saved data
                txtConCity.Enabled = true;
                txtConEmail.Enabled = true;
                txtConFax.Enabled = true;
                txtConInstitution.Enabled = true;
                txtConName.Enabled = true;
                txtConPhone.Enabled = true;
                txtConRemarks.Enabled = true;
                txtConStreet.Enabled = true;
                txtConZIP.Enabled = true;

                if (row.Row.RowState == DataRowState.Modified)
                {
                    saveContactButton.Visible = true;
                }
                else
                {
                    saveContactButton.Visible = false;
                }
            }
        }

        /// <summary>
        /// EndEdit first copies the combo's value into the row. The LOV row with that lovID then
        /// supplies rptMStateKey and rptMStateWert, and the row is validated again before writing.
        /// The adapter writes every pending change in T_Reporter, not only the current row, and the
        /// table is refilled even after a failed write has been reported.
        /// </summary>
        private void OnSaveNewReporter(object sender, EventArgs e)
        {
            DataAccessFactory factory = DataAccessFactory.Instance;

            EndEdit(ReporterBindingSource);
            DataRowView row = ReporterBindingSource.Current as DataRowView;
            if (row == null) return;

            if ((row.Row["rptMState"] == null) || (row.Row["rptMState"] is DBNull))
            {
                MessageBox.Show(this, "Please select a Member State",
                    "Form Validation Error", MessageBoxButtons.OK, MessageBoxIcon.Information);

                return;
            }

            // The member state key copied here is the prefix that every Report ID of this reporter
            // must start with.
            DataRow[] check = factory.getLOVTable().Select("lovID = " + row.Row["rptMState"]);

            row.Row["rptMStateKey"] = check[0]["lovKey"];
            row.Row["rptMStateWert"] = check[0]["lovWert"];
            row.Row["rptFormRA"] = -1;

            if (!ValidateReporter(row.Row)) return;

            IDbConnection connection = factory.GetConnection();

            try
            {
                // The position is kept as an index, so the same index is selected after the
                // refill. CurrentReporterChanged is then called directly to refresh the buttons,
                // since an unchanged position may raise no CurrentChanged.
                int position = ReporterBindingSource.Position;
                IDbDataAdapter ada = factory.CreateFullDataAdapter(
                    factory.CreateCommand("select * from T_Reporter", connection));

                try
                {
                    factory.UpdateDataAdapter(ada, dataSet, "T_Reporter");
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, "Saving the data was not possible.\r\n\"" + ex.Message
                        + "\"\r\nPlease try again.", "Save Error",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                factory.FillDataAdapter(ada, dataSet, "T_Reporter");
                ReporterBindingSource.Position = position;
                CurrentReporterChanged(ReporterBindingSource, null);
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// The row is taken before EndEdit, so it is the period that was current when the button
        /// was clicked. All its fields are validated, the Report ID must be unique in the loaded
        /// table, and then T_ReportPeriod is written and refilled.
        /// </summary>
        private void OnSaveReportID(object sender, EventArgs e)
        {
            DataAccessFactory factory = DataAccessFactory.Instance;

            DataRowView row = ReportPeriodBindingSource.Current as DataRowView;
            if (row == null) return;

            EndEdit(ReportPeriodBindingSource);

            if (!ValidateReportID(row.Row, null))
            {
                if ((row.Row["repSituationAt"] == null) || (row.Row["repSituationAt"] is DBNull))
                {
                    MessageBox.Show(this, "Situation is missing", "Form Validation Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // Only a missing date and a wrong or missing Report ID get a message; other
                // failures, such as a date out of range, return without one, with the field
                // coloured by ValidateReportID.
                if ((row.Row["repCode"] == null) || (row.Row["repCode"] is DBNull) || (!reportID.Text.StartsWith((ReporterBindingSource.Current as DataRowView)["rptMStateKey"] as string)))
                {
                    MessageBox.Show(this, "Wrong Report ID", "Form Validation Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                return;
            }

            // Uniqueness is checked on the Report ID (repCode) within the loaded table. More than
            // one hit, or a hit on another row, blocks the save.
            DataRow[] check = dataSet.Tables["T_ReportPeriod"].Select("repCode = '" + row["repCode"].ToString().Replace("'", "''") + "'");

            if (check.Length > 0)
            {
                if ((check.Length > 1) || (check[0] != row.Row))
                {
                    reportID.BackColor = UWWTD2008.ColError;
                    MessageBox.Show(this, "The ReportPeriodID must be uniqe", "Validation Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return;
                }
            }

            IDbConnection connection = factory.GetConnection();

            try
            {
                // After the refill the same index is selected and the period is revalidated with
                // all fields, which resets the colours and the add-period button for the row now
                // current.
                int position = ReportPeriodBindingSource.Position;
                IDbDataAdapter ada = factory.CreateFullDataAdapter(
                    factory.CreateCommand("select * from T_ReportPeriod", connection));

                factory.UpdateDataAdapter(ada, dataSet, "T_ReportPeriod");
                factory.FillDataAdapter(ada, dataSet, "T_ReportPeriod");
                ReportPeriodBindingSource.Position = position;
                row = ReportPeriodBindingSource.Current as DataRowView;
                ValidateReportID(row == null ? null : row.Row, null);
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Writes every pending change of T_Contact and refills it, but only once the current
        /// contact passes ValidateContact.
        /// </summary>
        private void OnSaveContact(object sender, EventArgs e)
        {
            DataAccessFactory factory = DataAccessFactory.Instance;

            EndEdit(ContactBindingSource);
            DataRowView row = ContactBindingSource.Current as DataRowView;
            if (row == null) return;

            if (!ValidateContact(row.Row, null))
            {
                string str = "Please correct the followin Form Errors:";

                // These conditions repeat the minimum lengths from ValidateContact to list each
                // failing field, so a change to one rule must be made in both places.
                if (txtConName.Text.Length < 4) str += "\r\nContact Name is Master Data";
                if (txtConInstitution.Text.Length < 1) str += "\r\nContact Institution is Master Data";
                if (txtConPhone.Text.Length < 4) str += "\r\nContact Phone is Master Data";

                MessageBox.Show(this, str, "Form Validation failed", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            IDbConnection connection = factory.GetConnection();

            try
            {
                IDbDataAdapter ada = factory.CreateFullDataAdapter(
                    factory.CreateCommand("select * from T_Contact", connection));

                factory.UpdateDataAdapter(ada, dataSet, "T_Contact");
                factory.FillDataAdapter(ada, dataSet, "T_Contact");
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Writes and refills the three tables in parent-to-child order (reporters, then periods,
        /// then contacts), so the rows that periods and contacts refer to by rptID and repID are
        /// written first. The reporter and period positions are restored by index afterwards.
        /// </summary>
        private void saveAllData()
        {
            DataAccessFactory factory = DataAccessFactory.Instance;

            IDbConnection connection = factory.GetConnection();

            try
            {
                int reporterPosition = ReporterBindingSource.Position;
                int reportPeriodPosition = ReportPeriodBindingSource.Position;

                IDbDataAdapter ada = factory.CreateFullDataAdapter(
                    factory.CreateCommand("select * from T_Reporter", connection));

                factory.UpdateDataAdapter(ada, dataSet, "T_Reporter");
                factory.FillDataAdapter(ada, dataSet, "T_Reporter");

                ada = factory.CreateFullDataAdapter(
                    factory.CreateCommand("select * from T_ReportPeriod", connection));

                factory.UpdateDataAdapter(ada, dataSet, "T_ReportPeriod");
                factory.FillDataAdapter(ada, dataSet, "T_ReportPeriod");

                ada = factory.CreateFullDataAdapter(
                    factory.CreateCommand("select * from T_Contact", connection));

                factory.UpdateDataAdapter(ada, dataSet, "T_Contact");
                factory.FillDataAdapter(ada, dataSet, "T_Contact");

                ReporterBindingSource.Position = reporterPosition;
                ReportPeriodBindingSource.Position = reportPeriodPosition;
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Asks for confirmation before a row of any of the three tables is deleted, with No as the
        /// default button. Throwing from RowDeleting stops the delete, and the exception travels
        /// back through RemoveCurrent to the delete handlers, which catch it.
        /// </summary>
        private void DeletingRow(object sender, DataRowChangeEventArgs e)
        {
            DialogResult res = MessageBox.Show(this, "This will delete ALL data in the database relevant to deleted country. Are you sure?",
                "Please Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button2);

            if (res != DialogResult.Yes)
            {
                throw new Exception("Prevent Delete");
            }
        }

        /// <summary>
        /// RemoveCurrent deletes the current row in the DataSet only; the database changes when a
        /// later save writes the table. The empty catch absorbs the exception that DeletingRow
        /// throws when the user answers No.
        /// </summary>
        private void OnDeleteReporter(object sender, EventArgs e)
        {
            try
            {
                ReporterBindingSource.RemoveCurrent();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same pattern as OnDeleteReporter, applied to the current report period.
        /// </summary>
        private void OnDeleteReportPeriod(object sender, EventArgs e)
        {
            try
            {
                ReportPeriodBindingSource.RemoveCurrent();
            }
            catch (Exception)
            {
            }
        }

        private void OnDeleteContact(object sender, EventArgs e)
        {
            try
            {
                ContactBindingSource.RemoveCurrent();
            }
            catch (Exception)
            {
            }
        }

		#region Component Designer generated code
		/// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
	    System.Windows.Forms.Label label6;
	    System.Windows.Forms.Label label8;
	    System.Windows.Forms.Label label10;
	    System.Windows.Forms.Label label11;
	    System.Windows.Forms.Label label12;
	    System.Windows.Forms.Label label13;
	    System.Windows.Forms.Label label14;
	    System.Windows.Forms.Label label15;
	    System.Windows.Forms.Label label16;
	    this.components = new System.ComponentModel.Container();
	    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CtrlReporterEdit));
	    this.groupBox1 = new System.Windows.Forms.GroupBox();
	    this.ReporterIdent = new System.Windows.Forms.BindingNavigator(this.components);
	    this.toolStripButton18 = new System.Windows.Forms.ToolStripButton();
	    this.ReporterBindingSource = new System.Windows.Forms.BindingSource(this.components);
	    this.toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
	    this.deleteReporter = new System.Windows.Forms.ToolStripButton();
	    this.toolStripButton14 = new System.Windows.Forms.ToolStripButton();
	    this.toolStripButton15 = new System.Windows.Forms.ToolStripButton();
	    this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
	    this.toolStripTextBox3 = new System.Windows.Forms.ToolStripTextBox();
	    this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
	    this.toolStripButton16 = new System.Windows.Forms.ToolStripButton();
	    this.toolStripButton17 = new System.Windows.Forms.ToolStripButton();
	    this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
	    this.saveToolStripButton = new System.Windows.Forms.ToolStripButton();
	    this.labMemberState = new System.Windows.Forms.Label();
	    this.comboMemberState = new System.Windows.Forms.ComboBox();
	    this.reportedYear = new System.Windows.Forms.TextBox();
	    this.labReportingPeriod = new System.Windows.Forms.Label();
	    this.groupBox2 = new System.Windows.Forms.GroupBox();
	    this.label3 = new System.Windows.Forms.Label();
	    this.label2 = new System.Windows.Forms.Label();
	    this.reportVersion = new System.Windows.Forms.TextBox();
	    this.situationAt = new System.Windows.Forms.TextBox();
	    this.label1 = new System.Windows.Forms.Label();
	    this.reportID = new System.Windows.Forms.TextBox();
	    this.ReportPeriodIdent = new System.Windows.Forms.BindingNavigator(this.components);
	    this.addReportPeriod = new System.Windows.Forms.ToolStripButton();
	    this.ReportPeriodBindingSource = new System.Windows.Forms.BindingSource(this.components);
	    this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
	    this.deleteReportPeriod = new System.Windows.Forms.ToolStripButton();
	    this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
	    this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
	    this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
	    this.toolStripTextBox1 = new System.Windows.Forms.ToolStripTextBox();
	    this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
	    this.toolStripButton5 = new System.Windows.Forms.ToolStripButton();
	    this.toolStripButton6 = new System.Windows.Forms.ToolStripButton();
	    this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
	    this.saveReportIDButton = new System.Windows.Forms.ToolStripButton();
	    this.groupBox3 = new System.Windows.Forms.GroupBox();
	    this.txtConName = new System.Windows.Forms.TextBox();
	    this.txtConInstitution = new System.Windows.Forms.TextBox();
	    this.txtConStreet = new System.Windows.Forms.TextBox();
	    this.txtConZIP = new System.Windows.Forms.TextBox();
	    this.txtConCity = new System.Windows.Forms.TextBox();
	    this.txtConPhone = new System.Windows.Forms.TextBox();
	    this.txtConFax = new System.Windows.Forms.TextBox();
	    this.txtConEmail = new System.Windows.Forms.TextBox();
	    this.txtConRemarks = new System.Windows.Forms.RichTextBox();
	    this.ReporterContact = new System.Windows.Forms.BindingNavigator(this.components);
	    this.addContactButton = new System.Windows.Forms.ToolStripButton();
	    this.ContactBindingSource = new System.Windows.Forms.BindingSource(this.components);
	    this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
	    this.deleteContact = new System.Windows.Forms.ToolStripButton();
	    this.toolStripButton9 = new System.Windows.Forms.ToolStripButton();
	    this.toolStripButton10 = new System.Windows.Forms.ToolStripButton();
	    this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
	    this.toolStripTextBox2 = new System.Windows.Forms.ToolStripTextBox();
	    this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
	    this.toolStripButton11 = new System.Windows.Forms.ToolStripButton();
	    this.toolStripButton12 = new System.Windows.Forms.ToolStripButton();
	    this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
	    this.saveContactButton = new System.Windows.Forms.ToolStripButton();
	    label6 = new System.Windows.Forms.Label();
	    label8 = new System.Windows.Forms.Label();
	    label10 = new System.Windows.Forms.Label();
	    label11 = new System.Windows.Forms.Label();
	    label12 = new System.Windows.Forms.Label();
	    label13 = new System.Windows.Forms.Label();
	    label14 = new System.Windows.Forms.Label();
	    label15 = new System.Windows.Forms.Label();
	    label16 = new System.Windows.Forms.Label();
	    this.groupBox1.SuspendLayout();
	    ((System.ComponentModel.ISupportInitialize)(this.ReporterIdent)).BeginInit();
	    this.ReporterIdent.SuspendLayout();
	    ((System.ComponentModel.ISupportInitialize)(this.ReporterBindingSource)).BeginInit();
	    this.groupBox2.SuspendLayout();
	    ((System.ComponentModel.ISupportInitialize)(this.ReportPeriodIdent)).BeginInit();
	    this.ReportPeriodIdent.SuspendLayout();
	    ((System.ComponentModel.ISupportInitialize)(this.ReportPeriodBindingSource)).BeginInit();
	    this.groupBox3.SuspendLayout();
	    ((System.ComponentModel.ISupportInitialize)(this.ReporterContact)).BeginInit();
	    this.ReporterContact.SuspendLayout();
	    ((System.ComponentModel.ISupportInitialize)(this.ContactBindingSource)).BeginInit();
	    this.SuspendLayout();
	    // 
	    // label6
	    // 
	    label6.AutoSize = true;
	    label6.Location = new System.Drawing.Point(34, 22);
	    label6.Name = "lblConName";
	    label6.Size = new System.Drawing.Size(141, 13);
	    label6.TabIndex = 18;
	    label6.Text = "Name of the Contact Person";
	    // 
	    // label8
	    // 
	    label8.AutoSize = true;
	    label8.Location = new System.Drawing.Point(34, 48);
	    label8.Name = "lblConInstitution";
	    label8.Size = new System.Drawing.Size(52, 13);
	    label8.TabIndex = 20;
	    label8.Text = "Institution";
	    // 
	    // label10
	    // 
	    label10.AutoSize = true;
	    label10.Location = new System.Drawing.Point(34, 74);
	    label10.Name = "ConStreetLabel";
	    label10.Size = new System.Drawing.Size(35, 13);
	    label10.TabIndex = 22;
	    label10.Text = "Street";
	    // 
	    // label11
	    // 
	    label11.AutoSize = true;
	    label11.Location = new System.Drawing.Point(34, 100);
	    label11.Name = "lblConZIP";
	    label11.Size = new System.Drawing.Size(56, 13);
	    label11.TabIndex = 24;
	    label11.Text = "Post Code";
	    // 
	    // label12
	    // 
	    label12.AutoSize = true;
	    label12.Location = new System.Drawing.Point(34, 126);
	    label12.Name = "lblConCity";
	    label12.Size = new System.Drawing.Size(24, 13);
	    label12.TabIndex = 26;
	    label12.Text = "City";
	    // 
	    // label13
	    // 
	    label13.AutoSize = true;
	    label13.Location = new System.Drawing.Point(34, 152);
	    label13.Name = "lblConPhone";
	    label13.Size = new System.Drawing.Size(38, 13);
	    label13.TabIndex = 28;
	    label13.Text = "Phone";
	    // 
	    // label14
	    // 
	    label14.AutoSize = true;
	    label14.Location = new System.Drawing.Point(34, 178);
	    label14.Name = "lblConFax";
	    label14.Size = new System.Drawing.Size(24, 13);
	    label14.TabIndex = 30;
	    label14.Text = "Fax";
	    // 
	    // label15
	    // 
	    label15.AutoSize = true;
	    label15.Location = new System.Drawing.Point(34, 204);
	    label15.Name = "lblConEmail";
	    label15.Size = new System.Drawing.Size(35, 13);
	    label15.TabIndex = 32;
	    label15.Text = "E-mail";
	    // 
	    // label16
	    // 
	    label16.AutoSize = true;
	    label16.Location = new System.Drawing.Point(34, 230);
	    label16.Name = "lblConRemarks";
	    label16.Size = new System.Drawing.Size(49, 13);
	    label16.TabIndex = 34;
	    label16.Text = "Remarks";
	    // 
	    // groupBox1
	    // 
	    this.groupBox1.Controls.Add(this.ReporterIdent);
	    this.groupBox1.Controls.Add(this.labMemberState);
	    this.groupBox1.Controls.Add(this.comboMemberState);
	    this.groupBox1.Location = new System.Drawing.Point(3, 4);
	    this.groupBox1.Name = "groupBox1";
	    this.groupBox1.Size = new System.Drawing.Size(687, 90);
	    this.groupBox1.TabIndex = 1;
	    this.groupBox1.TabStop = false;
	    this.groupBox1.Text = "Member State";
	    // 
	    // ReporterIdent
	    // 
	    this.ReporterIdent.AddNewItem = this.toolStripButton18;
	    this.ReporterIdent.BindingSource = this.ReporterBindingSource;
	    this.ReporterIdent.CountItem = this.toolStripLabel3;
	    this.ReporterIdent.DeleteItem = null;
	    this.ReporterIdent.Dock = System.Windows.Forms.DockStyle.Bottom;
	    this.ReporterIdent.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
	    this.ReporterIdent.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton14,
            this.toolStripButton15,
            this.toolStripSeparator7,
            this.toolStripTextBox3,
            this.toolStripLabel3,
            this.toolStripSeparator8,
            this.toolStripButton16,
            this.toolStripButton17,
            this.toolStripSeparator9,
            this.toolStripButton18,
            this.saveToolStripButton,
            this.deleteReporter});
	    this.ReporterIdent.Location = new System.Drawing.Point(3, 62);
	    this.ReporterIdent.MoveFirstItem = this.toolStripButton14;
	    this.ReporterIdent.MoveLastItem = this.toolStripButton17;
	    this.ReporterIdent.MoveNextItem = this.toolStripButton16;
	    this.ReporterIdent.MovePreviousItem = this.toolStripButton15;
	    this.ReporterIdent.Name = "ReporterIdent";
	    this.ReporterIdent.PositionItem = this.toolStripTextBox3;
	    this.ReporterIdent.Size = new System.Drawing.Size(681, 25);
	    this.ReporterIdent.TabIndex = 4;
	    this.ReporterIdent.Text = "bindingNavigator2";
	    // 
	    // toolStripButton18
	    // 
	    this.toolStripButton18.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	    this.toolStripButton18.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton18.Image")));
	    this.toolStripButton18.Name = "toolStripButton18";
	    this.toolStripButton18.RightToLeftAutoMirrorImage = true;
	    this.toolStripButton18.Size = new System.Drawing.Size(23, 22);
	    this.toolStripButton18.Text = "Add new";
	    // 
	    // ReporterBindingSource
	    // 
	    this.ReporterBindingSource.DataMember = "T_Reporter";
	    this.ReporterBindingSource.CurrentChanged += new System.EventHandler(this.CurrentReporterChanged);
	    // 
	    // toolStripLabel3
	    // 
	    this.toolStripLabel3.Name = "toolStripLabel3";
	    this.toolStripLabel3.Size = new System.Drawing.Size(36, 22);
	    this.toolStripLabel3.Text = "of {0}";
	    this.toolStripLabel3.ToolTipText = "Total number of items";
	    // 
	    // deleteReporter
	    // 
	    this.deleteReporter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	    this.deleteReporter.Image = ((System.Drawing.Image)(resources.GetObject("deleteReporter.Image")));
	    this.deleteReporter.Name = "deleteReporter";
	    this.deleteReporter.RightToLeftAutoMirrorImage = true;
	    this.deleteReporter.Size = new System.Drawing.Size(23, 22);
	    this.deleteReporter.Text = "Delete";
	    this.deleteReporter.Click += new System.EventHandler(this.OnDeleteReporter);
	    // 
	    // toolStripButton14
	    // 
	    this.toolStripButton14.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	    this.toolStripButton14.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton14.Image")));
	    this.toolStripButton14.Name = "toolStripButton14";
	    this.toolStripButton14.RightToLeftAutoMirrorImage = true;
	    this.toolStripButton14.Size = new System.Drawing.Size(23, 22);
	    this.toolStripButton14.Text = "Move first";
	    // 
	    // toolStripButton15
	    // 
	    this.toolStripButton15.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	    this.toolStripButton15.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton15.Image")));
	    this.toolStripButton15.Name = "toolStripButton15";
	    this.toolStripButton15.RightToLeftAutoMirrorImage = true;
	    this.toolStripButton15.Size = new System.Drawing.Size(23, 22);
	    this.toolStripButton15.Text = "Move previous";
	    // 
	    // toolStripSeparator7
	    // 
	    this.toolStripSeparator7.Name = "toolStripSeparator7";
	    this.toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
	    // 
	    // toolStripTextBox3
	    // 
	    this.toolStripTextBox3.AccessibleName = "Position";
	    this.toolStripTextBox3.AutoSize = false;
	    this.toolStripTextBox3.Name = "toolStripTextBox3";
	    this.toolStripTextBox3.Size = new System.Drawing.Size(50, 21);
	    this.toolStripTextBox3.Text = "0";
	    this.toolStripTextBox3.ToolTipText = "Current position";
	    // 
	    // toolStripSeparator8
	    // 
	    this.toolStripSeparator8.Name = "toolStripSeparator8";
	    this.toolStripSeparator8.Size = new System.Drawing.Size(6, 25);
	    // 
	    // toolStripButton16
	    // 
	    this.toolStripButton16.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	    this.toolStripButton16.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton16.Image")));
	    this.toolStripButton16.Name = "toolStripButton16";
	    this.toolStripButton16.RightToLeftAutoMirrorImage = true;
	    this.toolStripButton16.Size = new System.Drawing.Size(23, 22);
	    this.toolStripButton16.Text = "Move next";
	    // 
	    // toolStripButton17
	    // 
	    this.toolStripButton17.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	    this.toolStripButton17.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton17.Image")));
	    this.toolStripButton17.Name = "toolStripButton17";
	    this.toolStripButton17.RightToLeftAutoMirrorImage = true;
	    this.toolStripButton17.Size = new System.Drawing.Size(23, 22);
	    this.toolStripButton17.Text = "Move last";
	    // 
	    // toolStripSeparator9
	    // 
	    this.toolStripSeparator9.Name = "toolStripSeparator9";
	    this.toolStripSeparator9.Size = new System.Drawing.Size(6, 25);
	    // 
	    // saveToolStripButton
	    // 
	    this.saveToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	    this.saveToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("saveToolStripButton.Image")));
	    this.saveToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
	    this.saveToolStripButton.Name = "saveToolStripButton";
	    this.saveToolStripButton.Size = new System.Drawing.Size(23, 22);
	    this.saveToolStripButton.Text = "&Save";
	    this.saveToolStripButton.Click += new System.EventHandler(this.OnSaveNewReporter);
	    // 
	    // labMemberState
	    // 
	    this.labMemberState.AutoSize = true;
	    this.labMemberState.Location = new System.Drawing.Point(21, 30);
	    this.labMemberState.Name = "labMemberState";
	    this.labMemberState.Size = new System.Drawing.Size(73, 13);
	    this.labMemberState.TabIndex = 1;
	    this.labMemberState.Text = "Member State";
	    // 
	    // comboMemberState
	    // 
	    this.comboMemberState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
	    this.comboMemberState.FormattingEnabled = true;
	    this.comboMemberState.Items.AddRange(new object[] {
            "a",
            "b",
            "c",
            "d",
            "e",
            "f",
            "g",
            "h"});
	    this.comboMemberState.Location = new System.Drawing.Point(116, 26);
	    this.comboMemberState.Name = "comboMemberState";
	    this.comboMemberState.Size = new System.Drawing.Size(184, 21);
	    this.comboMemberState.TabIndex = 0;
	    // 
	    // reportedYear
	    // 
	    this.reportedYear.Location = new System.Drawing.Point(116, 63);
	    this.reportedYear.Name = "reportedYear";
	    this.reportedYear.ReadOnly = true;
	    this.reportedYear.Size = new System.Drawing.Size(100, 20);
	    this.reportedYear.TabIndex = 4;
	    // 
	    // labReportingPeriod
	    // 
	    this.labReportingPeriod.AutoSize = true;
	    this.labReportingPeriod.Location = new System.Drawing.Point(21, 66);
	    this.labReportingPeriod.Name = "labReportingPeriod";
	    this.labReportingPeriod.Size = new System.Drawing.Size(76, 13);
	    this.labReportingPeriod.TabIndex = 2;
	    this.labReportingPeriod.Text = "Reported Year";
	    // 
	    // groupBox2
	    // 
	    this.groupBox2.Controls.Add(this.label3);
	    this.groupBox2.Controls.Add(this.reportedYear);
	    this.groupBox2.Controls.Add(this.labReportingPeriod);
	    this.groupBox2.Controls.Add(this.label2);
	    this.groupBox2.Controls.Add(this.reportVersion);
	    this.groupBox2.Controls.Add(this.situationAt);
	    this.groupBox2.Controls.Add(this.label1);
	    this.groupBox2.Controls.Add(this.reportID);
	    this.groupBox2.Controls.Add(this.ReportPeriodIdent);
	    this.groupBox2.Location = new System.Drawing.Point(3, 97);
	    this.groupBox2.Name = "groupBox2";
	    this.groupBox2.Size = new System.Drawing.Size(687, 136);
	    this.groupBox2.TabIndex = 2;
	    this.groupBox2.TabStop = false;
	    this.groupBox2.Text = "Identification of the Report";
	    // 
	    // label3
	    // 
	    this.label3.AutoSize = true;
	    this.label3.Location = new System.Drawing.Point(306, 66);
	    this.label3.Name = "label3";
	    this.label3.Size = new System.Drawing.Size(122, 13);
	    this.label3.TabIndex = 7;
	    this.label3.Text = "Version of reported Data";
	    // 
	    // label2
	    // 
	    this.label2.AutoSize = true;
	    this.label2.Location = new System.Drawing.Point(306, 40);
	    this.label2.Name = "label2";
	    this.label2.Size = new System.Drawing.Size(74, 13);
	    this.label2.TabIndex = 6;
	    this.label2.Text = "Situation as at";
	    // 
	    // reportVersion
	    // 
	    this.reportVersion.Location = new System.Drawing.Point(441, 63);
	    this.reportVersion.Name = "reportVersion";
	    this.reportVersion.ReadOnly = true;
	    this.reportVersion.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
	    this.reportVersion.Size = new System.Drawing.Size(158, 20);
	    this.reportVersion.TabIndex = 5;
	    // 
	    // situationAt
	    // 
	    this.situationAt.Location = new System.Drawing.Point(441, 37);
	    this.situationAt.Name = "situationAt";
	    this.situationAt.Size = new System.Drawing.Size(158, 20);
	    this.situationAt.TabIndex = 3;
	    // 
	    // label1
	    // 
	    this.label1.AutoSize = true;
	    this.label1.Location = new System.Drawing.Point(21, 40);
	    this.label1.Name = "label1";
	    this.label1.Size = new System.Drawing.Size(53, 13);
	    this.label1.TabIndex = 3;
	    this.label1.Text = "Report ID";
	    // 
	    // reportID
	    // 
	    this.reportID.Location = new System.Drawing.Point(116, 37);
	    this.reportID.MaxLength = 16;
	    this.reportID.Name = "reportID";
	    this.reportID.Size = new System.Drawing.Size(100, 20);
	    this.reportID.TabIndex = 2;
	    // 
	    // ReportPeriodIdent
	    // 
	    this.ReportPeriodIdent.AddNewItem = this.addReportPeriod;
	    this.ReportPeriodIdent.BindingSource = this.ReportPeriodBindingSource;
	    this.ReportPeriodIdent.CountItem = this.toolStripLabel1;
	    this.ReportPeriodIdent.DeleteItem = null;
	    this.ReportPeriodIdent.Dock = System.Windows.Forms.DockStyle.Bottom;
	    this.ReportPeriodIdent.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
	    this.ReportPeriodIdent.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton3,
            this.toolStripButton4,
            this.toolStripSeparator1,
            this.toolStripTextBox1,
            this.toolStripLabel1,
            this.toolStripSeparator2,
            this.toolStripButton5,
            this.toolStripButton6,
            this.toolStripSeparator3,
            this.addReportPeriod,
            this.saveReportIDButton,
            this.deleteReportPeriod});
	    this.ReportPeriodIdent.Location = new System.Drawing.Point(3, 108);
	    this.ReportPeriodIdent.MoveFirstItem = this.toolStripButton3;
	    this.ReportPeriodIdent.MoveLastItem = this.toolStripButton6;
	    this.ReportPeriodIdent.MoveNextItem = this.toolStripButton5;
	    this.ReportPeriodIdent.MovePreviousItem = this.toolStripButton4;
	    this.ReportPeriodIdent.Name = "ReportPeriodIdent";
	    this.ReportPeriodIdent.PositionItem = this.toolStripTextBox1;
	    this.ReportPeriodIdent.Size = new System.Drawing.Size(681, 25);
	    this.ReportPeriodIdent.TabIndex = 1;
	    this.ReportPeriodIdent.Text = "bindingNavigator2";
	    // 
	    // addReportPeriod
	    // 
	    this.addReportPeriod.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	    this.addReportPeriod.Image = ((System.Drawing.Image)(resources.GetObject("addReportPeriod.Image")));
	    this.addReportPeriod.Name = "addReportPeriod";
	    this.addReportPeriod.RightToLeftAutoMirrorImage = true;
	    this.addReportPeriod.Size = new System.Drawing.Size(23, 22);
	    this.addReportPeriod.Text = "Add new";
	    // 
	    // ReportPeriodBindingSource
	    // 
	    this.ReportPeriodBindingSource.DataMember = "T_ReportPeriod";
	    this.ReportPeriodBindingSource.CurrentChanged += new System.EventHandler(this.OnCurrentReportPeriodChanged);
	    // 
	    // toolStripLabel1
	    // 
	    this.toolStripLabel1.Name = "toolStripLabel1";
	    this.toolStripLabel1.Size = new System.Drawing.Size(36, 22);
	    this.toolStripLabel1.Text = "of {0}";
	    this.toolStripLabel1.ToolTipText = "Total number of items";
	    // 
	    // deleteReportPeriod
	    // 
	    this.deleteReportPeriod.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	    this.deleteReportPeriod.Image = ((System.Drawing.Image)(resources.GetObject("deleteReportPeriod.Image")));
	    this.deleteReportPeriod.Name = "deleteReportPeriod";
	    this.deleteReportPeriod.RightToLeftAutoMirrorImage = true;
	    this.deleteReportPeriod.Size = new System.Drawing.Size(23, 22);
	    this.deleteReportPeriod.Text = "Delete";
	    this.deleteReportPeriod.Click += new System.EventHandler(this.OnDeleteReportPeriod);
	    // 
	    // toolStripButton3
	    // 
	    this.toolStripButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	    this.toolStripButton3.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton3.Image")));
	    this.toolStripButton3.Name = "toolStripButton3";
	    this.toolStripButton3.RightToLeftAutoMirrorImage = true;
	    this.toolStripButton3.Size = new System.Drawing.Size(23, 22);
	    this.toolStripButton3.Text = "Move first";
	    // 
	    // toolStripButton4
	    // 
	    this.toolStripButton4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	    this.toolStripButton4.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton4.Image")));
	    this.toolStripButton4.Name = "toolStripButton4";
	    this.toolStripButton4.RightToLeftAutoMirrorImage = true;
	    this.toolStripButton4.Size = new System.Drawing.Size(23, 22);
	    this.toolStripButton4.Text = "Move previous";
	    // 
	    // toolStripSeparator1
	    // 
	    this.toolStripSeparator1.Name = "toolStripSeparator1";
	    this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
	    // 
	    // toolStripTextBox1
	    // 
	    this.toolStripTextBox1.AccessibleName = "Position";
	    this.toolStripTextBox1.AutoSize = false;
	    this.toolStripTextBox1.Name = "toolStripTextBox1";
	    this.toolStripTextBox1.Size = new System.Drawing.Size(50, 21);
	    this.toolStripTextBox1.Text = "0";
	    this.toolStripTextBox1.ToolTipText = "Current position";
	    // 
	    // toolStripSeparator2
	    // 
	    this.toolStripSeparator2.Name = "toolStripSeparator2";
	    this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
	    // 
	    // toolStripButton5
	    // 
	    this.toolStripButton5.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	    this.toolStripButton5.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton5.Image")));
	    this.toolStripButton5.Name = "toolStripButton5";
	    this.toolStripButton5.RightToLeftAutoMirrorImage = true;
	    this.toolStripButton5.Size = new System.Drawing.Size(23, 22);
	    this.toolStripButton5.Text = "Move next";
	    // 
	    // toolStripButton6
	    // 
	    this.toolStripButton6.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	    this.toolStripButton6.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton6.Image")));
	    this.toolStripButton6.Name = "toolStripButton6";
	    this.toolStripButton6.RightToLeftAutoMirrorImage = true;
	    this.toolStripButton6.Size = new System.Drawing.Size(23, 22);
	    this.toolStripButton6.Text = "Move last";
	    // 
	    // toolStripSeparator3
	    // 
	    this.toolStripSeparator3.Name = "toolStripSeparator3";
	    this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
	    // 
	    // saveReportIDButton
	    // 
	    this.saveReportIDButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	    this.saveReportIDButton.Image = ((System.Drawing.Image)(resources.GetObject("saveReportIDButton.Image")));
	    this.saveReportIDButton.ImageTransparentColor = System.Drawing.Color.Magenta;
	    this.saveReportIDButton.Name = "saveReportIDButton";
	    this.saveReportIDButton.Size = new System.Drawing.Size(23, 22);
	    this.saveReportIDButton.Text = "&Save";
	    this.saveReportIDButton.Click += new System.EventHandler(this.OnSaveReportID);
	    // 
	    // groupBox3
	    // 
	    this.groupBox3.Controls.Add(label6);
	    this.groupBox3.Controls.Add(this.txtConName);
	    this.groupBox3.Controls.Add(label8);
	    this.groupBox3.Controls.Add(this.txtConInstitution);
	    this.groupBox3.Controls.Add(label10);
	    this.groupBox3.Controls.Add(this.txtConStreet);
	    this.groupBox3.Controls.Add(label11);
	    this.groupBox3.Controls.Add(this.txtConZIP);
	    this.groupBox3.Controls.Add(label12);
	    this.groupBox3.Controls.Add(this.txtConCity);
	    this.groupBox3.Controls.Add(label13);
	    this.groupBox3.Controls.Add(this.txtConPhone);
	    this.groupBox3.Controls.Add(label14);
	    this.groupBox3.Controls.Add(this.txtConFax);
	    this.groupBox3.Controls.Add(label15);
	    this.groupBox3.Controls.Add(this.txtConEmail);
	    this.groupBox3.Controls.Add(label16);
	    this.groupBox3.Controls.Add(this.txtConRemarks);
	    this.groupBox3.Controls.Add(this.ReporterContact);
	    this.groupBox3.Location = new System.Drawing.Point(3, 239);
	    this.groupBox3.Name = "groupBox3";
	    this.groupBox3.Size = new System.Drawing.Size(687, 321);
	    this.groupBox3.TabIndex = 3;
	    this.groupBox3.TabStop = false;
	    this.groupBox3.Text = "Contacts";
	    // 
	    // txtConName
	    // 
	    this.txtConName.Location = new System.Drawing.Point(181, 19);
	    this.txtConName.MaxLength = 64;
	    this.txtConName.Name = "txtConName";
	    this.txtConName.Size = new System.Drawing.Size(418, 20);
	    this.txtConName.TabIndex = 19;
	    // 
	    // txtConInstitution
	    // 
	    this.txtConInstitution.Location = new System.Drawing.Point(181, 45);
	    this.txtConInstitution.MaxLength = 128;
	    this.txtConInstitution.Name = "txtConInstitution";
	    this.txtConInstitution.Size = new System.Drawing.Size(418, 20);
	    this.txtConInstitution.TabIndex = 21;
	    // 
	    // txtConStreet
	    // 
	    this.txtConStreet.Location = new System.Drawing.Point(181, 71);
	    this.txtConStreet.MaxLength = 128;
	    this.txtConStreet.Name = "txtConStreet";
	    this.txtConStreet.Size = new System.Drawing.Size(418, 20);
	    this.txtConStreet.TabIndex = 23;
	    // 
	    // txtConZIP
	    // 
	    this.txtConZIP.Location = new System.Drawing.Point(181, 97);
	    this.txtConZIP.MaxLength = 8;
	    this.txtConZIP.Name = "txtConZIP";
	    this.txtConZIP.Size = new System.Drawing.Size(93, 20);
	    this.txtConZIP.TabIndex = 25;
	    // 
	    // txtConCity
	    // 
	    this.txtConCity.Location = new System.Drawing.Point(181, 123);
	    this.txtConCity.MaxLength = 64;
	    this.txtConCity.Name = "txtConCity";
	    this.txtConCity.Size = new System.Drawing.Size(268, 20);
	    this.txtConCity.TabIndex = 27;
	    // 
	    // txtConPhone
	    // 
	    this.txtConPhone.Location = new System.Drawing.Point(181, 149);
	    this.txtConPhone.MaxLength = 64;
	    this.txtConPhone.Name = "txtConPhone";
	    this.txtConPhone.Size = new System.Drawing.Size(193, 20);
	    this.txtConPhone.TabIndex = 29;
	    // 
	    // txtConFax
	    // 
	    this.txtConFax.Location = new System.Drawing.Point(181, 175);
	    this.txtConFax.MaxLength = 50;
	    this.txtConFax.Name = "txtConFax";
	    this.txtConFax.Size = new System.Drawing.Size(193, 20);
	    this.txtConFax.TabIndex = 31;
	    // 
	    // txtConEmail
	    // 
	    this.txtConEmail.Location = new System.Drawing.Point(181, 201);
	    this.txtConEmail.MaxLength = 128;
	    this.txtConEmail.Name = "txtConEmail";
	    this.txtConEmail.Size = new System.Drawing.Size(418, 20);
	    this.txtConEmail.TabIndex = 33;
	    // 
	    // txtConRemarks
	    // 
	    this.txtConRemarks.Location = new System.Drawing.Point(181, 227);
	    this.txtConRemarks.MaxLength = 255;
	    this.txtConRemarks.Name = "txtConRemarks";
	    this.txtConRemarks.Size = new System.Drawing.Size(418, 37);
	    this.txtConRemarks.TabIndex = 35;
	    this.txtConRemarks.Text = "";
	    // 
	    // ReporterContact
	    // 
	    this.ReporterContact.AddNewItem = this.addContactButton;
	    this.ReporterContact.BindingSource = this.ContactBindingSource;
	    this.ReporterContact.CountItem = this.toolStripLabel2;
	    this.ReporterContact.DeleteItem = null;
	    this.ReporterContact.Dock = System.Windows.Forms.DockStyle.Bottom;
	    this.ReporterContact.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
	    this.ReporterContact.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton9,
            this.toolStripButton10,
            this.toolStripSeparator4,
            this.toolStripTextBox2,
            this.toolStripLabel2,
            this.toolStripSeparator5,
            this.toolStripButton11,
            this.toolStripButton12,
            this.toolStripSeparator6,
            this.addContactButton,
            this.saveContactButton,
            this.deleteContact});
	    this.ReporterContact.Location = new System.Drawing.Point(3, 293);
	    this.ReporterContact.MoveFirstItem = this.toolStripButton9;
	    this.ReporterContact.MoveLastItem = this.toolStripButton12;
	    this.ReporterContact.MoveNextItem = this.toolStripButton11;
	    this.ReporterContact.MovePreviousItem = this.toolStripButton10;
	    this.ReporterContact.Name = "ReporterContact";
	    this.ReporterContact.PositionItem = this.toolStripTextBox2;
	    this.ReporterContact.Size = new System.Drawing.Size(681, 25);
	    this.ReporterContact.TabIndex = 1;
	    this.ReporterContact.Text = "bindingNavigator3";
	    // 
	    // addContactButton
	    // 
	    this.addContactButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	    this.addContactButton.Image = ((System.Drawing.Image)(resources.GetObject("addContactButton.Image")));
	    this.addContactButton.Name = "addContactButton";
	    this.addContactButton.RightToLeftAutoMirrorImage = true;
	    this.addContactButton.Size = new System.Drawing.Size(23, 22);
	    this.addContactButton.Text = "Add new";
	    // 
	    // ContactBindingSource
	    // 
	    this.ContactBindingSource.DataMember = "T_Contact";
	    this.ContactBindingSource.CurrentChanged += new System.EventHandler(this.OnCurrentContactChanged);
	    // 
	    // toolStripLabel2
	    // 
	    this.toolStripLabel2.Name = "toolStripLabel2";
	    this.toolStripLabel2.Size = new System.Drawing.Size(36, 22);
	    this.toolStripLabel2.Text = "of {0}";
	    this.toolStripLabel2.ToolTipText = "Total number of items";
	    // 
	    // deleteContact
	    // 
	    this.deleteContact.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	    this.deleteContact.Image = ((System.Drawing.Image)(resources.GetObject("deleteContact.Image")));
	    this.deleteContact.Name = "deleteContact";
	    this.deleteContact.RightToLeftAutoMirrorImage = true;
	    this.deleteContact.Size = new System.Drawing.Size(23, 22);
	    this.deleteContact.Text = "Delete";
	    this.deleteContact.Click += new System.EventHandler(this.OnDeleteContact);
	    // 
	    // toolStripButton9
	    // 
	    this.toolStripButton9.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	    this.toolStripButton9.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton9.Image")));
	    this.toolStripButton9.Name = "toolStripButton9";
	    this.toolStripButton9.RightToLeftAutoMirrorImage = true;
	    this.toolStripButton9.Size = new System.Drawing.Size(23, 22);
	    this.toolStripButton9.Text = "Move first";
	    // 
	    // toolStripButton10
	    // 
	    this.toolStripButton10.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	    this.toolStripButton10.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton10.Image")));
	    this.toolStripButton10.Name = "toolStripButton10";
	    this.toolStripButton10.RightToLeftAutoMirrorImage = true;
	    this.toolStripButton10.Size = new System.Drawing.Size(23, 22);
	    this.toolStripButton10.Text = "Move previous";
	    // 
	    // toolStripSeparator4
	    // 
	    this.toolStripSeparator4.Name = "toolStripSeparator4";
	    this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
	    // 
	    // toolStripTextBox2
	    // 
	    this.toolStripTextBox2.AccessibleName = "Position";
	    this.toolStripTextBox2.AutoSize = false;
	    this.toolStripTextBox2.Name = "toolStripTextBox2";
	    this.toolStripTextBox2.Size = new System.Drawing.Size(50, 21);
	    this.toolStripTextBox2.Text = "0";
	    this.toolStripTextBox2.ToolTipText = "Current position";
	    // 
	    // toolStripSeparator5
	    // 
	    this.toolStripSeparator5.Name = "toolStripSeparator5";
	    this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
	    // 
	    // toolStripButton11
	    // 
	    this.toolStripButton11.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	    this.toolStripButton11.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton11.Image")));
	    this.toolStripButton11.Name = "toolStripButton11";
	    this.toolStripButton11.RightToLeftAutoMirrorImage = true;
	    this.toolStripButton11.Size = new System.Drawing.Size(23, 22);
	    this.toolStripButton11.Text = "Move next";
	    // 
	    // toolStripButton12
	    // 
	    this.toolStripButton12.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	    this.toolStripButton12.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton12.Image")));
	    this.toolStripButton12.Name = "toolStripButton12";
	    this.toolStripButton12.RightToLeftAutoMirrorImage = true;
	    this.toolStripButton12.Size = new System.Drawing.Size(23, 22);
	    this.toolStripButton12.Text = "Move last";
	    // 
	    // toolStripSeparator6
	    // 
	    this.toolStripSeparator6.Name = "toolStripSeparator6";
	    this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
	    // 
	    // saveContactButton
	    // 
	    this.saveContactButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	    this.saveContactButton.Image = ((System.Drawing.Image)(resources.GetObject("saveContactButton.Image")));
	    this.saveContactButton.ImageTransparentColor = System.Drawing.Color.Magenta;
	    this.saveContactButton.Name = "saveContactButton";
	    this.saveContactButton.Size = new System.Drawing.Size(23, 22);
	    this.saveContactButton.Text = "&Save";
	    this.saveContactButton.Click += new System.EventHandler(this.OnSaveContact);
	    // 
	    // CtrlReporterEdit
	    // 
	    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
	    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
	    this.Controls.Add(this.groupBox3);
	    this.Controls.Add(this.groupBox2);
	    this.Controls.Add(this.groupBox1);
	    this.Name = "CtrlReporterEdit";
	    this.Size = new System.Drawing.Size(693, 567);
	    this.Load += new System.EventHandler(this.OnLoadForm);
	    this.groupBox1.ResumeLayout(false);
	    this.groupBox1.PerformLayout();
	    ((System.ComponentModel.ISupportInitialize)(this.ReporterIdent)).EndInit();
	    this.ReporterIdent.ResumeLayout(false);
	    this.ReporterIdent.PerformLayout();
	    ((System.ComponentModel.ISupportInitialize)(this.ReporterBindingSource)).EndInit();
	    this.groupBox2.ResumeLayout(false);
	    this.groupBox2.PerformLayout();
	    ((System.ComponentModel.ISupportInitialize)(this.ReportPeriodIdent)).EndInit();
	    this.ReportPeriodIdent.ResumeLayout(false);
	    this.ReportPeriodIdent.PerformLayout();
	    ((System.ComponentModel.ISupportInitialize)(this.ReportPeriodBindingSource)).EndInit();
	    this.groupBox3.ResumeLayout(false);
	    this.groupBox3.PerformLayout();
	    ((System.ComponentModel.ISupportInitialize)(this.ReporterContact)).EndInit();
	    this.ReporterContact.ResumeLayout(false);
	    this.ReporterContact.PerformLayout();
	    ((System.ComponentModel.ISupportInitialize)(this.ContactBindingSource)).EndInit();
	    this.ResumeLayout(false);

        }

	private System.ComponentModel.IContainer components;

	#endregion

	private GroupBox groupBox1;
	/// <summary>
	/// Navigator over ReporterBindingSource. Its Add item calls AddNew, which OnRowAdded turns into
	/// a position change. DeleteItem is null, so deletion goes through deleteReporter and its
	/// confirmation.
	/// </summary>
	private BindingNavigator ReporterIdent;
	/// <summary>
	/// Add item of ReportPeriodIdent. The reporter, period and validation handlers hide it while a
	/// reporter or period is unsaved.
	/// </summary>
	private ToolStripButton addReportPeriod;
	private Label labMemberState;
	private Label labReportingPeriod;
	/// <summary>
	/// Its items come from the LOV DataSource set in OpenForm, and its SelectedValue is bound to
	/// rptMState.
	/// </summary>
	private ComboBox comboMemberState;
	private GroupBox groupBox2;
	private Label label3;
	private Label label2;
	/// <summary>
	/// Read-only and bound to repVersion with date formatting; the handlers only enable or disable
	/// it.
	/// </summary>
	private TextBox reportVersion;
	private TextBox situationAt;
	private Label label1;
	/// <summary>
	/// Holds repCode, up to 16 characters, and must start with the reporter's member state key.
	/// </summary>
	private TextBox reportID;
	private BindingNavigator ReportPeriodIdent;
	private ToolStripLabel toolStripLabel1;
	private ToolStripButton deleteReportPeriod;
	private ToolStripButton toolStripButton3;
	private ToolStripButton toolStripButton4;
	private ToolStripSeparator toolStripSeparator1;
	private ToolStripTextBox toolStripTextBox1;
	private ToolStripSeparator toolStripSeparator2;
	private ToolStripButton toolStripButton5;
	private ToolStripButton toolStripButton6;
	private ToolStripSeparator toolStripSeparator3;
	/// <summary>
	/// Read-only; ValidateReportID fills it with the year of the situation date.
	/// </summary>
	private TextBox reportedYear;
	private GroupBox groupBox3;
	/// <summary>
	/// The contact boxes are bound to T_Contact columns in OpenForm; name, institution and phone
	/// are the ones ValidateContact checks.
	/// </summary>
	internal TextBox txtConName;
	internal TextBox txtConInstitution;
	internal TextBox txtConStreet;
	internal TextBox txtConZIP;
	internal TextBox txtConCity;
	internal TextBox txtConPhone;
	internal TextBox txtConFax;
	internal TextBox txtConEmail;
	internal RichTextBox txtConRemarks;
	private BindingNavigator ReporterContact;
	private ToolStripButton addContactButton;
	private ToolStripLabel toolStripLabel2;
	private ToolStripButton deleteContact;
	private ToolStripButton toolStripButton9;
	private ToolStripButton toolStripButton10;
	private ToolStripSeparator toolStripSeparator4;
	private ToolStripTextBox toolStripTextBox2;
	private ToolStripSeparator toolStripSeparator5;
	private ToolStripButton toolStripButton11;
	private ToolStripButton toolStripButton12;
	private ToolStripSeparator toolStripSeparator6;
	private ToolStripLabel toolStripLabel3;
	private ToolStripButton deleteReporter;
	private ToolStripButton toolStripButton14;
	private ToolStripButton toolStripButton15;
	private ToolStripSeparator toolStripSeparator7;
	private ToolStripTextBox toolStripTextBox3;
	private ToolStripSeparator toolStripSeparator8;
	private ToolStripButton toolStripButton16;
	private ToolStripButton toolStripButton17;
	private ToolStripSeparator toolStripSeparator9;
	private ToolStripButton toolStripButton18;
	/// <summary>
	/// Its current row drives CurrentReporterChanged, which filters ReportPeriodBindingSource.
	/// </summary>
	private BindingSource ReporterBindingSource;
	/// <summary>
	/// Filtered by the current reporter's rptID; its current row filters ContactBindingSource by
	/// repID.
	/// </summary>
	private BindingSource ReportPeriodBindingSource;
	/// <summary>
	/// Filtered by the current period's repID, or by 0=1 when no period is current.
	/// </summary>
	private BindingSource ContactBindingSource;

	/// <summary>
	/// Visibility is set by DataValueChanging and by the current-row handlers of each level.
	/// </summary>
	private ToolStripButton saveToolStripButton;
	private ToolStripButton saveReportIDButton;
	private ToolStripButton saveContactButton;

	/// <summary>
	/// Loaded in OpenForm with T_Reporter, T_ReportPeriod and T_Contact; every save and refill
	/// works on this instance, which all three binding sources point at.
	/// </summary>
	private DataSet dataSet;
	/// <summary>
	/// Set by CurrentReporterChanged; ValidateReportID reads its rptMStateKey, so it must be
	/// non-null whenever a Report ID is checked.
	/// </summary>
	private DataRowView currentReporter;
	private DataRowView currentReportPeriod;
	private DataRowView currentContact;

	/// <summary>
	/// Created in the constructor, attached to all three tables in OpenForm and detached in
	/// OnBackButtonClick.
	/// </summary>
	private DataColumnChangeEventHandler changeHandler;
	private DataRowChangeEventHandler deleteHandler;
    }
}
