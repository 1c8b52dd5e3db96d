/*
 * Drives the data screens end to end with the Ui helpers: adding a treatment plant from an
 * agglomeration, and a discharge point to a plant. The tests check the stored rows with SQL and
 * the grids after going back. Each test resets the database, seeds the rows it needs through
 * AddAgglomeration or direct inserts, and closes the main window in a finally block. Lookup IDs
 * come from Lov, so expected values follow the lookup table. Save results are read from the
 * message boxes that Ui.Messages answers.
 */
using System;
using System.Windows.Forms;
using at.zenterix.uwwtd2008.components;
using at.zenterix.uwwtd2008.Items;
using Xunit;
using static at.zenterix.uwwtd2008.tests.AgglomerationScreenTests;

namespace at.zenterix.uwwtd2008.tests
{
    public class UwwtpScreenTests
    {
        [Fact]
        public void UwwtpAddedFromTheAgglomerationIsLinkedToItAndListedThereAlsoInANewWindow()
        {
            TestDb.ResetWithPeriod();
            AddAgglomeration();
            CtrlAgglomerationsEdit screen;
            UWWTD2008MainForm form = OpenAgglomerations(out screen);
            try
            {
                // The agglomeration's plant button replaces the main window's content with the
                // plant screen, so the new plant is created from that agglomeration.
                Ui.Click(screen, "mbutConUWWTD");
                CtrlUWWTDEdit uwwtps = (CtrlUWWTDEdit)Ui.Content(form);
                Ui.Click(uwwtps, "cmdInsert");
                Ui.Type(uwwtps, "txtCode", "ATTP1");
                Ui.Type(uwwtps, "txtName", "Graz-Goessendorf");
                Ui.Choose(uwwtps, "comboCollectingSystem", Lov("UWWTP", "ISCON"));
                // Saving must show only the saved message; any validation box would appear as an
                // extra text.
                Assert.Equal(new[] { Saved }, Ui.Messages(() => Ui.Click(uwwtps, "linkSave")));
                object aggID = TestDb.Scalar("SELECT aggID FROM T_Agglomerations WHERE aggCode = 'ATAG1'");
                // The plant row must carry the typed code and name, period 1, the chosen
                // collecting system and the agglomeration's ID.
                object uwwID = TestDb.Scalar("SELECT uwwID FROM T_UWWTPS WHERE uwwCode = 'ATTP1' AND uwwName = 'Graz-Goessendorf' AND repID = 1 " +
                    "AND uwwCollectingSystem = " + Lov("UWWTP", "ISCON") + " AND aggID = " + aggID);
                Assert.NotNull(uwwID);
                // Besides the plant's own aggID, exactly one row in the link table must join the
                // two.
                Assert.Equal(1L, Convert.ToInt64(TestDb.Scalar("SELECT COUNT(*) FROM T_UWWTP_AGGLO WHERE repID = 1 AND uwwID = " + uwwID + " AND aggID = " + aggID)));

                // Going back shows no box and returns to the same agglomeration screen object,
                // whose plant grid must now list the new plant.
                Assert.Empty(Ui.Messages(() => Ui.Click(form.getSplitterPanel(), "butBack")));
                Assert.Same(screen, Ui.Content(form));
                Assert.Equal("ATTP1", Ui.Get<DataGridView>(screen, "mgridAggloUWWTD").Rows[0].Cells["uwwCode"].Value);
            }
            finally
            {
                form.Close();
            }

            // A second window loads everything from the database, which shows the link is stored
            // and not only held by the first screen.
            form = OpenAgglomerations(out screen);
            try
            {
                DataGridView agglos = Ui.Get<DataGridView>(screen, "gridAgglos");
                Assert.Equal(1, agglos.Rows.Count);
                Assert.Equal("Graz", agglos.Rows[0].Cells["aggName"].Value);
                DataGridView plants = Ui.Get<DataGridView>(screen, "mgridAggloUWWTD");
                Assert.Equal(1, plants.Rows.Count);
                Assert.Equal("Graz-Goessendorf", plants.Rows[0].Cells["uwwName"].Value);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void DischargePointWithoutCoordinatesIsRefusedAndWithThemSavedForTheUwwtp()
        {
            TestDb.ResetWithPeriod();
            AddAgglomeration();
            // The plant takes its aggID and state from the stored agglomeration row.
            TestDb.Execute("INSERT INTO T_UWWTPS (repID, aggID, uwwState, uwwCode, uwwName, uwwCollectingSystem) " +
                "SELECT 1, aggID, aggState, 'ATTP1', 'Graz-Goessendorf', ? FROM T_Agglomerations", Lov("UWWTP", "ISCON"));
            TestDb.Execute("INSERT INTO T_ReceivingAreas (repID, rcaState, rcaCode, rcaName, rcaType) VALUES (1, ?, 'ATSA1', 'Danube', ?)",
                Lov("STAT", "1"), Lov("RATYP", "SA"));
            // The current period is set before the window opens, ahead of the data screens.
            UWWTDBaseCtrl.CurrentRep = ReportPeriod.LoadReportPeriod(1);
            UWWTD2008MainForm form = Ui.Start();
            try
            {
                // Data, then plants, then discharge points. Each click replaces the content
                // control, so it is read again through Ui.Content.
                Ui.Click(Ui.Content(form), "butData");
                Ui.Click(Ui.Content(form), "butUwwtps");
                Ui.Click(Ui.Content(form), "cmdDischargePoints");
                CtrlDischargePointsEdit screen = (CtrlDischargePointsEdit)Ui.Content(form);
                Ui.Click(screen, "button1");
                Ui.Type(screen, "txtName", "Outlet Mur");
                Ui.Type(screen, "txtCode", "ATDP1");
                Ui.Choose(screen, "comboSurfaceWaters", Lov("YN", "1"));
                Ui.Choose(screen, "comboWaterBodyType", Lov("WATTYP1", "FW"));
                Ui.Get<RadioButton>(screen, "optSensitive").Checked = true;
                object rcaID = TestDb.Scalar("SELECT rcaID FROM T_ReceivingAreas");
                Ui.Choose(screen, "comboRcaID", rcaID);
                // Without coordinates the save shows one form-error box listing both missing
                // values and stores nothing.
                Assert.Equal(new[] { "Please correct the following Form errors:\r\nLatitiude is Master Data\r\nLongitude is Master Data" },
                    Ui.Messages(() => Ui.Click(screen, "linkSave")));
                Assert.Equal(0L, Convert.ToInt64(TestDb.Scalar("SELECT COUNT(*) FROM T_DischargePoints")));

                Ui.Type(screen, "txtLatitude", "46.95");
                Ui.Type(screen, "txtLongitude", "15.48");
                Assert.Equal(new[] { Saved }, Ui.Messages(() => Ui.Click(screen, "linkSave")));
                // One query checks the name and that exactly one such point exists. It also checks
                // the chosen values, the receiving area type matching the area's type, the area ID
                // and both coordinates.
                Assert.Equal("Outlet Mur|1|" + Lov("YN", "1") + "|" + Lov("WATTYP1", "FW") + "|" + Lov("RATYP", "SA") + "|" + rcaID + "|46.95|15.48", TestDb.Scalar(
                    "SELECT d.dcpName || '|' || COUNT(*) || '|' || d.dcpSurfaceWaters || '|' || d.dcpWaterBodyType || '|' || d.dcpTypeOfReceivingArea || '|' || d.rcaID " +
                    "|| '|' || d.dcpLatitude || '|' || d.dcpLongitude FROM T_DischargePoints d INNER JOIN T_UWWTPS u ON d.uwwID = u.uwwID " +
                    "WHERE u.uwwCode = 'ATTP1' AND d.dcpCode = 'ATDP1' AND d.repID = 1"));
                // Going back must show the plant's discharge point grid, now listing the new
                // point.
                Assert.Empty(Ui.Messages(() => Ui.Click(form.getSplitterPanel(), "butBack")));
                Assert.Equal("ATDP1", Ui.Get<DataGridView>(Ui.Content(form), "gridDischargePoints").Rows[0].Cells["dcpCode"].Value);
            }
            finally
            {
                form.Close();
            }
        }
    }
}
