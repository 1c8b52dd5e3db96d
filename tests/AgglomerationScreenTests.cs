/*
 * Drives the agglomeration screen of the main window through the Ui helpers, then checks with SQL
 * on the test database what each save wrote. Each test resets the database to one report period
 * and may store one agglomeration with AddAgglomeration. It then opens the screen with
 * OpenAgglomerations and closes the form in a finally block, so a failed assertion still shuts the
 * window. A save's outcome is judged by the exact list of messages its click produces, with Saved
 * as the only one expected after success. Two tests move to the big-city or collecting-system
 * editor and return with the back button, expecting the same screen object.
 */
using System;
using System.Windows.Forms;
using at.zenterix.uwwtd2008.components;
using at.zenterix.uwwtd2008.DataAccess;
using Xunit;

namespace at.zenterix.uwwtd2008.tests
{
    public class AgglomerationScreenTests
    {
        /// <summary>
        /// Exact message the screens are expected to show, alone, after a successful save.
        /// </summary>
        internal const string Saved = "Save Operation completed successfully";

        /// <summary>
        /// Stores the agglomeration ATAG1 "Graz" with all its master data in period 1.
        /// </summary>
        internal static void AddAgglomeration()
        {
            // The ? placeholder is bound to the lovID of the STAT entry with key 1, so aggState
            // holds the numeric id rather than the key. repID 1 is the period the tests later
            // query by aggCode ATAG1.
            TestDb.Execute("INSERT INTO T_Agglomerations (repID, aggState, aggCode, aggName, aggGenerated, aggLatitude, aggLongitude, aggPeriodOver) " +
                "VALUES (1, ?, 'ATAG1', 'Graz', 250000, 47.07, 15.44, '2005-12-31 00:00:00.000')", Lov("STAT", "1"));
        }

        /// <summary>
        /// Looks up the list-of-values row for the list name and key through the shared
        /// DataAccessFactory instance and returns its lovID. Tests use it to store or compare the
        /// numeric ids the tables hold.
        /// </summary>
        internal static int Lov(string name, string key)
        {
            return Convert.ToInt32(DataAccessFactory.Instance.getLovRowByKey(name, key)["lovID"]);
        }

        /// <summary>
        /// Opens the main window with period 1 current and shows the agglomeration screen.
        /// </summary>
        internal static UWWTD2008MainForm OpenAgglomerations(out CtrlAgglomerationsEdit screen)
        {
            // StartOnDataScreen is given the name of the button that opens the screen. The cast
            // throws InvalidCastException if a different control is shown, so the test fails
            // early. The caller owns the returned form and must close it.
            UWWTD2008MainForm form = Ui.StartOnDataScreen("butAgglomerations");
            screen = (CtrlAgglomerationsEdit)Ui.Content(form);
            return form;
        }

        [Fact]
        public void FirstAgglomerationWithItsMasterDataIsSaved()
        {
            TestDb.ResetWithPeriod();
            CtrlAgglomerationsEdit screen;
            UWWTD2008MainForm form = OpenAgglomerations(out screen);
            try
            {
                // cmdInsertAgglo starts a new record, and the fields are then typed. Clicking
                // linkLabel1 saves.
                Ui.Click(screen, "cmdInsertAgglo");
                Ui.Type(screen, "mtxtAggloID", "ATAG1");
                Ui.Type(screen, "mtxtAggloName", "Graz");
                Ui.Type(screen, "mtxtAggloLoad", "250000");
                Ui.Type(screen, "mtxtAggloLatitude", "47.07");
                Ui.Type(screen, "mtxtAggloLongitude", "15.44");
                // The date is typed month first, and the stored value must fall on 2005-12-31.
                Ui.Type(screen, "mtxtAggloDate", "12/31/2005");
                Assert.Equal(new[] { Saved }, Ui.Messages(() => Ui.Click(screen, "linkLabel1")));
                Assert.Equal("Graz", TestDb.Scalar("SELECT aggName FROM T_Agglomerations WHERE aggCode = 'ATAG1' AND repID = 1"));
                // These queries need no WHERE clause because the reset leaves the new row as the
                // only agglomeration.
                Assert.Equal(250000L, Convert.ToInt64(TestDb.Scalar("SELECT aggGenerated FROM T_Agglomerations")));
                // Coordinates are compared to six decimal places, which allows for floating-point
                // rounding in storage.
                Assert.Equal(47.07, Convert.ToDouble(TestDb.Scalar("SELECT aggLatitude FROM T_Agglomerations")), 6);
                Assert.Equal(15.44, Convert.ToDouble(TestDb.Scalar("SELECT aggLongitude FROM T_Agglomerations")), 6);
                // date() reduces the stored timestamp to its day, so the check does not depend on
                // how the time part is written.
                Assert.Equal("2005-12-31", TestDb.Scalar("SELECT date(aggPeriodOver) FROM T_Agglomerations"));
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void AgglomerationWithoutNameOrMemberStateKeyOrWithAUsedCodeIsRefused()
        {
            TestDb.ResetWithPeriod();
            AddAgglomeration();
            CtrlAgglomerationsEdit screen;
            UWWTD2008MainForm form = OpenAgglomerations(out screen);
            try
            {
                // ATAG2 differs from the stored ATAG1, so on this first save the missing name is
                // the only rule broken.
                Ui.Click(screen, "cmdInsertAgglo");
                Ui.Type(screen, "mtxtAggloID", "ATAG2");
                Ui.Type(screen, "mtxtAggloLoad", "4000");
                Ui.Type(screen, "mtxtAggloLatitude", "47.5");
                Ui.Type(screen, "mtxtAggloLongitude", "15.1");
                Ui.Type(screen, "mtxtAggloDate", "12/31/2005");
                Assert.Equal(new[] { "Please correct Form Errors before save:\r\nPlease provide a name for this Agglomeration" },
                    Ui.Messages(() => Ui.Click(screen, "linkLabel1")));
                // Supplying the name while switching to a code outside AT again leaves exactly one
                // broken rule: the prefix.
                Ui.Type(screen, "mtxtAggloName", "Leoben");
                Ui.Type(screen, "mtxtAggloID", "DEAG2");
                Assert.Equal(new[] { "Please correct Form Errors before save:\r\nCode for this Agglomeration has to start with AT" },
                    Ui.Messages(() => Ui.Click(screen, "linkLabel1")));
                // ATAG1 passes the prefix rule, but AddAgglomeration has already stored it.
                Ui.Type(screen, "mtxtAggloID", "ATAG1");
                Assert.Equal(new[] { "Please correct Form Errors before save:\r\nCode for Agglomeration already used" },
                    Ui.Messages(() => Ui.Click(screen, "linkLabel1")));
                // A single stored row shows that none of the three refused saves wrote to the
                // table.
                Assert.Equal(1L, Convert.ToInt64(TestDb.Scalar("SELECT COUNT(*) FROM T_Agglomerations")));
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void BigCityAddedOnItsScreenIsChosenForTheAgglomeration()
        {
            TestDb.ResetWithPeriod();
            AddAgglomeration();
            CtrlAgglomerationsEdit screen;
            UWWTD2008MainForm form = OpenAgglomerations(out screen);
            try
            {
                Ui.Choose(screen, "mcomboBoxCity", "1");
                Ui.Click(screen, "butEditBigCity");
                // butEditBigCity replaces the main form's content with the big-city editor, and
                // the cast checks which control is shown.
                CtrlBigCityEdit cities = (CtrlBigCityEdit)Ui.Content(form);
                Ui.Click(cities, "cmdInsert");
                // The grid is empty after the reset, so row 0 is the one cmdInsert added. Its
                // cells are set directly instead of typed.
                DataGridViewRow row = Ui.Get<DataGridView>(cities, "gridBigCities").Rows[0];
                row.Cells["bigCityID"].Value = "ATBC1";
                row.Cells["bigCity"].Value = "Graz";
                Assert.Equal(new[] { Saved }, Ui.Messages(() => Ui.Click(cities, "linkSave")));
                // bigCountryCode was never entered, so finding AT there shows that the editor
                // fills it in on save.
                object bigID = TestDb.Scalar("SELECT bigID FROM T_BigCity WHERE bigCityID = 'ATBC1' AND bigCity = 'Graz' AND bigCountryCode = 'AT'");
                Assert.NotNull(bigID);

                // The back button sits on the main form's splitter panel. Returning must raise no
                // message and show the very same agglomeration screen object.
                Assert.Empty(Ui.Messages(() => Ui.Click(form.getSplitterPanel(), "butBack")));
                Assert.Same(screen, Ui.Content(form));
                // After the return, the answer is chosen again before the new city's bigID is
                // picked, so the new city has to be in mcomboBoxSelectCity's list.
                Ui.Choose(screen, "mcomboBoxCity", "1");
                Ui.Choose(screen, "mcomboBoxSelectCity", bigID);
                Assert.Equal(new[] { Saved }, Ui.Messages(() => Ui.Click(screen, "linkLabel1")));
                // ATAG1 is the only agglomeration, so it is the row the screen saved.
                Assert.Equal(bigID, TestDb.Scalar("SELECT bigID FROM T_Agglomerations WHERE aggCode = 'ATAG1'"));
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void StoredBigCityAnswerIsShown()
        {
            TestDb.ResetWithPeriod();
            AddAgglomeration();
            TestDb.Execute("INSERT INTO T_BigCity (bigCityID, bigCountryCode, bigCity) VALUES ('ATBC1', 'AT', 'Graz')");
            // The subquery returns the one big city just inserted and links it to the only
            // agglomeration.
            TestDb.Execute("UPDATE T_Agglomerations SET bigID = (SELECT bigID FROM T_BigCity)");
            CtrlAgglomerationsEdit screen;
            UWWTD2008MainForm form = OpenAgglomerations(out screen);
            try
            {
                // A stored bigID must show as Yes and make the city selector visible with no user
                // action.
                Assert.Equal("Yes", Ui.Get<ComboBox>(screen, "mcomboBoxCity").Text);
                Assert.True(Ui.Get<ComboBox>(screen, "mcomboBoxSelectCity").Visible);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void CollectingSystemValuesOfTheAgglomerationAreSaved()
        {
            TestDb.ResetWithPeriod();
            AddAgglomeration();
            CtrlAgglomerationsEdit screen;
            UWWTD2008MainForm form = OpenAgglomerations(out screen);
            try
            {
                // linkLabel2 opens the collecting-system editor for the agglomeration currently on
                // the screen.
                Ui.Click(screen, "linkLabel2");
                CtrlCollectionEdit collection = (CtrlCollectionEdit)Ui.Content(form);
                Assert.Equal("Agglomeration ATAG1 Graz", Ui.Get<Label>(collection, "labAgglo").Text);
                Ui.Type(collection, "txtC1", "95.5");
                // The combos take lovIDs, looked up through Lov, as their values.
                Ui.Choose(collection, "comboMethodC1", Lov("COLLDET", "M"));
                Ui.Type(collection, "txtC2", "3");
                Ui.Type(collection, "txtPercWithoutTreatment", "1.5");
                Ui.Choose(collection, "comboSewageNetwork", Lov("SEWANET", "S"));
                Ui.Get<CheckBox>(collection, "chkPressureTest").Checked = true;
                Ui.Type(collection, "txtAccOverflowNumber", "4");
                Assert.Equal(new[] { Saved }, Ui.Messages(() => Ui.Click(collection, "linkSave")));
                // The seven columns are joined into one string so a single assertion covers them.
                // The typed 3 reads back as 3.0 and the checked box as 1, which shows how those
                // columns store their values.
                Assert.Equal("95.5|" + Lov("COLLDET", "M") + "|3.0|1.5|" + Lov("SEWANET", "S") + "|1|4", TestDb.Scalar(
                    "SELECT aggC1 || '|' || aggMethodC1 || '|' || aggC2 || '|' || aggPercWithoutTreatment || '|' || aggSewageNetwork || '|' || aggPressureTest || '|' || aggAccOverflowNumber FROM T_Agglomerations"));
                // Leaving the editor must show no message and bring back the original screen
                // object.
                Assert.Empty(Ui.Messages(() => Ui.Click(form.getSplitterPanel(), "butBack")));
                Assert.Same(screen, Ui.Content(form));
            }
            finally
            {
                form.Close();
            }
        }
    }
}
