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
                Ui.Get<BindingSource>(screen, "ReporterBindingSource").AddNew();
                ComboBox state = Ui.Get<ComboBox>(screen, "comboMemberState");
                state.SelectedValue = DataAccessFactory.Instance.getLovRowByKey("MS", "AT")["lovID"];
                state.DataBindings[0].WriteValue();
                List<string> msgs = Ui.Messages(() => Ui.Click(screen, "saveToolStripButton"));
                Assert.Empty(msgs);
                Assert.Equal("Austria", TestDb.Scalar("SELECT rptMStateWert FROM T_Reporter"));

                Ui.Get<BindingSource>(screen, "ReportPeriodBindingSource").AddNew();
                TextBox reportID = Ui.Get<TextBox>(screen, "reportID");
                Assert.Equal("AT", reportID.Text);
                reportID.Text = "AT2008";
                reportID.DataBindings[0].WriteValue();
                TextBox situation = Ui.Get<TextBox>(screen, "situationAt");
                situation.Text = "12/31/2008";
                situation.DataBindings[0].WriteValue();
                msgs = Ui.Messages(() => Ui.Click(screen, "saveReportIDButton"));
                Assert.Empty(msgs);
                Assert.Equal("AT2008", TestDb.Scalar("SELECT repCode FROM T_ReportPeriod"));
                Assert.Equal("2008", TestDb.Scalar("SELECT repReportedPeriod FROM T_ReportPeriod"));

                Ui.Get<BindingSource>(screen, "ContactBindingSource").AddNew();
                foreach (string[] f in new[] { new[] { "txtConName", "Maria Huber" }, new[] { "txtConInstitution", "Ministry" }, new[] { "txtConPhone", "+43 1 234" } })
                {
                    TextBox box = Ui.Get<TextBox>(screen, f[0]);
                    box.Text = f[1];
                    box.DataBindings[0].WriteValue();
                }
                msgs = Ui.Messages(() => Ui.Click(screen, "saveContactButton"));
                Assert.Empty(msgs);
                Assert.Equal("Maria Huber", TestDb.Scalar("SELECT conName FROM T_Contact"));

                msgs = Ui.Messages(() => Ui.Click(form.getSplitterPanel(), "butBack"));
                Assert.Empty(msgs);
                Assert.IsType<CtrlOpener>(Ui.Content(form));
                Assert.Equal("AT", UWWTDBaseCtrl.CurrentRep.Reporter.State.Key);
                Assert.Equal("Austria", Ui.Get<Label>(form.getSplitterPanel(), "labMemberState").Text);
                Assert.Equal(UWWTDBaseCtrl.CurrentRep.RepID, Properties.Settings.Default.LastReportPeriod);
            }
            finally
            {
                form.Close();
            }
        }
    }
}
