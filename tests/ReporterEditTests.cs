/*
 * Drives the reporter edit screen of the main form. One test starts from an empty database and
 * saves a reporter, a report period and a contact. Going back must then make that period current
 * and store it in the settings. Another checks that the screen opens on the stored period rather
 * than the first one. The third checks the messages that refuse a bad or repeated report ID and a
 * short contact name.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using at.zenterix.uwwtd2008.components;
using at.zenterix.uwwtd2008.DataAccess;
using Xunit;

namespace at.zenterix.uwwtd2008.tests
{
    public class ReporterEditTests
    {
        [Fact]
        public void ReporterPeriodAndContactAreSavedAndThePeriodBecomesCurrent()
        {
            TestDb.Reset();
            UWWTD2008MainForm form = Ui.Start();
            try
            {
                Ui.Click(Ui.Content(form), "butReporter");
                CtrlReporterEdit screen = (CtrlReporterEdit)Ui.Content(form);
                // AddNew starts a new reporter row on the screen's binding source.
                Ui.Get<BindingSource>(screen, "ReporterBindingSource").AddNew();
                ComboBox state = Ui.Get<ComboBox>(screen, "comboMemberState");
                state.SelectedValue = DataAccessFactory.Instance.getLovRowByKey("MS", "AT")["lovID"];
                // Writes the selection into the bound row at once, so the save finds the member
                // state set.
                state.DataBindings[0].WriteValue();
                List<string> msgs = Ui.Messages(() => Ui.Click(screen, "saveToolStripButton"));
                Assert.Empty(msgs);
                // The saved reporter holds the state's name, found from the selected list ID.
                Assert.Equal("Austria", TestDb.Scalar("SELECT rptMStateWert FROM T_Reporter"));

                Ui.Get<BindingSource>(screen, "ReportPeriodBindingSource").AddNew();
                // A new period's report ID starts as the reporter's state key.
                Assert.Equal("AT", Ui.Get<TextBox>(screen, "reportID").Text);
                Ui.Type(screen, "reportID", "AT2008");
                Ui.Type(screen, "situationAt", "12/31/2008");
                msgs = Ui.Messages(() => Ui.Click(screen, "saveReportIDButton"));
                Assert.Empty(msgs);
                Assert.Equal("AT2008", TestDb.Scalar("SELECT repCode FROM T_ReportPeriod"));
                // The reported period is stored as 2008, although only the ID and the date were
                // typed.
                Assert.Equal("2008", TestDb.Scalar("SELECT repReportedPeriod FROM T_ReportPeriod"));
                // No version is stored for a new period.
                Assert.IsType<System.DBNull>(TestDb.Scalar("SELECT repVersion FROM T_ReportPeriod"));

                Ui.Get<BindingSource>(screen, "ContactBindingSource").AddNew();
                Ui.Type(screen, "txtConName", "Maria Huber");
                Ui.Type(screen, "txtConInstitution", "Ministry");
                Ui.Type(screen, "txtConPhone", "+43 1 234");
                msgs = Ui.Messages(() => Ui.Click(screen, "saveContactButton"));
                Assert.Empty(msgs);
                Assert.Equal("Maria Huber", TestDb.Scalar("SELECT conName FROM T_Contact"));

                // butBack belongs to the form's splitter panel, not to the edit screen.
                msgs = Ui.Messages(() => Ui.Click(form.getSplitterPanel(), "butBack"));
                Assert.Empty(msgs);
                Assert.IsType<CtrlOpener>(Ui.Content(form));
                // Going back makes the saved period current, shows its state on the panel, and
                // stores its ID as the last report period.
                Assert.Equal("AT", UWWTDBaseCtrl.CurrentRep.Reporter.State.Key);
                Assert.Equal("Austria", Ui.Get<Label>(form.getSplitterPanel(), "labMemberState").Text);
                Assert.Equal(UWWTDBaseCtrl.CurrentRep.RepID, Properties.Settings.Default.LastReportPeriod);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void ScreenReopensOnTheStoredPeriodWhenAnotherReportersPeriodComesFirst()
        {
            TestDb.ResetWithPeriod();
            // A second reporter DE gets periods 2 and 3, and initReporters reloads the reporters
            // so the form sees them.
            TestDb.AddReporter("DE");
            TestDb.Execute("INSERT INTO T_ReportPeriod (repID, rptID, repCode, repReportedPeriod) VALUES (2, 2, 'DE2008', '2008')");
            TestDb.Execute("INSERT INTO T_ReportPeriod (repID, rptID, repCode, repReportedPeriod) VALUES (3, 2, 'DE2009', '2009')");
            DataAccessFactory.Instance.initReporters();
            // Points the settings at DE2008, while AT's period 1 comes first.
            Properties.Settings.Default.LastReportPeriod = 2;
            UWWTD2008MainForm form = Ui.Start();
            try
            {
                Ui.Click(Ui.Content(form), "butReporter");
                Assert.Equal("DE2008", Ui.Get<TextBox>(Ui.Content(form), "reportID").Text);
            }
            finally
            {
                form.Close();
                // Reset afterwards, so later tests do not reopen on period 2.
                Properties.Settings.Default.LastReportPeriod = -1;
            }
        }

        [Fact]
        public void ReportIdWithoutTheKeyOrUsedTwiceAndShortContactNameAreRefused()
        {
            TestDb.ResetWithPeriod();
            UWWTD2008MainForm form = Ui.Start();
            try
            {
                Ui.Click(Ui.Content(form), "butReporter");
                CtrlReporterEdit screen = (CtrlReporterEdit)Ui.Content(form);
                Ui.Get<BindingSource>(screen, "ReportPeriodBindingSource").AddNew();
                Ui.Type(screen, "situationAt", "12/31/2009");
                Ui.Type(screen, "reportID", "2009AT");
                // An ID that does not start with the state key AT is refused.
                Assert.Equal(new[] { "Wrong Report ID" }, Ui.Messages(() => Ui.Click(screen, "saveReportIDButton")));
                Ui.Type(screen, "reportID", "AT2008");
                // AT2008 already exists, so it is refused as a duplicate and no period is added.
                Assert.Equal(new[] { "The ReportPeriodID must be uniqe" }, Ui.Messages(() => Ui.Click(screen, "saveReportIDButton")));
                Assert.Equal(1, TestDb.Scalar("SELECT COUNT(*) FROM T_ReportPeriod"));

                // Moves back to the saved period, so the new contact belongs to an existing
                // period.
                Ui.Get<BindingSource>(screen, "ReportPeriodBindingSource").Position = 0;
                Ui.Get<BindingSource>(screen, "ContactBindingSource").AddNew();
                Ui.Type(screen, "txtConName", "Max");
                Ui.Type(screen, "txtConInstitution", "Ministry");
                Ui.Type(screen, "txtConPhone", "+43 1 234");
                List<string> msgs = Ui.Messages(() => Ui.Click(screen, "saveContactButton"));
                // The short name is refused with a single form error, and no contact is stored.
                Assert.Equal(new[] { "Please correct the followin Form Errors:\r\nContact Name is Master Data" }, msgs);
                Assert.Equal(0, TestDb.Scalar("SELECT COUNT(*) FROM T_Contact"));
            }
            finally
            {
                form.Close();
            }
        }
    }
}
