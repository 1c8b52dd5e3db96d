/*
 * Drives the receiving-area screens of the main form through the Ui helpers. One test adds an
 * area, is refused once and then saves, and checks the database and the reopened screen. The next
 * opens a stored area and checks how its number boxes are shown and saved. The last imports a text
 * file through the form's private Transfer method and checks the summary and the grid.
 */
using System.IO;
using System.Windows.Forms;
using at.zenterix.uwwtd2008.components;
using at.zenterix.uwwtd2008.DataAccess;
using at.zenterix.uwwtd2008.Items;
using Xunit;

namespace at.zenterix.uwwtd2008.tests
{
    public class ReceivingAreaScreenTests
    {
        [Fact]
        public void AnAddedAreaIsSavedWithItsValuesAndShownAgainWithItsTotalsAfterARestart()
        {
            TestDb.ResetWithPeriod();
            UWWTD2008MainForm form = Ui.StartOnDataScreen("butReceivingAreas");
            try
            {
                // butAdd replaces the form's content with the edit screen, which is fetched again
                // in the next line.
                Ui.Click(Ui.Content(form), "butAdd");
                CtrlRaArt5854 screen = (CtrlRaArt5854)Ui.Content(form);
                Ui.Type(screen, "txtRcaCode", "XX1");
                // A code not starting with AT is refused at save with a single message.
                Assert.Equal(new[] { "Please correct Form Errors before save:\r\nID has to start with AT" },
                    Ui.Messages(() => Ui.Click(screen, "linkSave")));
                Ui.Type(screen, "txtRcaCode", "ATA58");
                Ui.Type(screen, "txtNIncomingMeasured", "1.5");
                Ui.Type(screen, "txtNIncomingCalculated", "2");
                Ui.Type(screen, "txtNIncomingEstimated", "0.5");
                Ui.Type(screen, "txtPDischargedMeasured", "0.25");
                // The total is the sum of the three boxes: 1.5 + 2 + 0.5 = 4.
                Assert.Equal("4", Ui.Get<TextBox>(screen, "txtNIncomingTotal").Text);
                Assert.Equal(new[] { "Save Operation completed successfully" }, Ui.Messages(() => Ui.Click(screen, "linkSave")));
                // The row is found with rcaName 'Austria' although no name was typed, so the saved
                // row carries that name.
                Assert.Equal(1.5, TestDb.Scalar("SELECT rcaNIncomingMeasured FROM T_ReceivingAreas WHERE rcaCode = 'ATA58' AND rcaName = 'Austria'"));
                // rcaType is stored as a list-of-values ID, and looking it up gives the key A58.
                Assert.Equal("A58", DataAccessFactory.Instance.getLovRowByID(TestDb.Scalar("SELECT rcaType FROM T_ReceivingAreas"))["lovKey"]);
            }
            finally
            {
                form.Close();
            }
            // A new form reads the area back from the database, so the asserts below check what
            // was stored.
            form = Ui.StartOnDataScreen("butReceivingAreas");
            try
            {
                Ui.Click(Ui.Content(form), "butOpen");
                CtrlRaArt5854 screen = (CtrlRaArt5854)Ui.Content(form);
                Assert.Equal("ATA58", Ui.Get<TextBox>(screen, "txtRcaCode").Text);
                Assert.Equal("4", Ui.Get<TextBox>(screen, "txtNIncomingTotal").Text);
                // The stored 0.25 is shown without its leading zero.
                Assert.Equal(".25", Ui.Get<TextBox>(screen, "txtPDischargedTotal").Text);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void GroupedAndEmptiedNumberBoxesValidateAndSaveAsNumberAndNull()
        {
            TestDb.ResetWithPeriod();
            // Inserted directly, with rcaType as the ID of the RATYP entry A58.
            TestDb.Execute("INSERT INTO T_ReceivingAreas (repID, rcaType, rcaCode, rcaName, rcaPlantsCapacity, rcaNIncomingMeasured) VALUES (1, ?, 'ATA58', 'Austria', 500000, 1500)",
                AgglomerationScreenTests.Lov("RATYP", "A58"));
            UWWTD2008MainForm form = Ui.StartOnDataScreen("butReceivingAreas");
            try
            {
                Ui.Click(Ui.Content(form), "butOpen");
                CtrlRaArt5854 screen = (CtrlRaArt5854)Ui.Content(form);
                // The stored 500000 is shown with a group separator.
                Assert.Equal("500,000", Ui.Get<TextBox>(screen, "txtSumOrganicLoadUWWTPs").Text);
                Ui.Get<TextBox>(screen, "txtNIncomingMeasured").Text = "";
                // An emptied number box must still pass validation.
                Assert.True(screen.ValidateChildren());
                Assert.Equal(new[] { "Save Operation completed successfully" }, Ui.Messages(() => Ui.Click(screen, "linkSave")));
                // The query joins capacity and measured N with "|" and turns NULL into "".
                // "500000|" shows the grouped text was saved as a plain number and the emptied box
                // as NULL.
                Assert.Equal("500000|", TestDb.Scalar("SELECT rcaPlantsCapacity || '|' || IFNULL(rcaNIncomingMeasured, '') FROM T_ReceivingAreas"));
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void AnImportShowsItsRowsOnTheOpenScreenWithTheCountsAndLog()
        {
            TestDb.ResetWithPeriod();
            string folder = Path.Combine(Path.GetTempPath(), "uwwtd-screen");
            Directory.CreateDirectory(folder);
            // The folder holds one file named ReceivingAreas.txt that contains the single
            // sensitive area line.
            File.WriteAllText(Path.Combine(folder, "ReceivingAreas.txt"), ReceivingAreasTests.Sa);
            UWWTD2008MainForm form = Ui.StartOnDataScreen("butReceivingAreas");
            try
            {
                DataGridView grid = Ui.Get<DataGridView>(Ui.Content(form), "gridAreas");
                Assert.Equal(0, grid.Rows.Count);
                // Stands in for the folder prompt and returns the folder directly.
                System.Func<string> ask = () => folder;
                System.Func<ReportTransfer, string, LoggingClass> import = (t, f) => t.ImportText(f);
                // Transfer is a private instance method, so it is invoked by reflection. The first
                // message it shows is the import log.
                string log = Ui.Messages(() => typeof(UWWTD2008MainForm).GetMethod("Transfer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(form, new object[] { "Import text files", true, ask, import }))[0];
                // The summary starts with a header and then the counts per table: one success for
                // ReceivingAreas.
                Assert.StartsWith("Table\tSuccess\tFailed\r\nReceivingAreas\t1\t0\r\n", log);
                Assert.Contains("RAWithoutCatchment\t0\t0", log);
                // The grid is fetched again from the current content and now shows the imported
                // row.
                Assert.Equal(1, Ui.Get<DataGridView>(Ui.Content(form), "gridAreas").Rows.Count);
            }
            finally
            {
                form.Close();
            }
        }
    }
}
