/*
 * Tests the round trips of ReportTransfer: data loaded through the per-table text files is
 * exported, then imported again into a freshly reset database, and the row dump or the XML report
 * must come out equal. PeriodWithData builds the shared starting state by writing seven text files
 * into a temp folder and running the text import, asserting that nothing failed. WithContact adds
 * a contact and reloads the reporter data before the XML export reads it. All tests share one
 * database through TestDb and reuse temp folders under fixed names, so each test resets what it
 * uses.
 */
using System.IO;
using System.Linq;
using System.Data;
using at.zenterix.uwwtd2008.components;
using at.zenterix.uwwtd2008.DataAccess;
using at.zenterix.uwwtd2008.Items;
using Xunit;

namespace at.zenterix.uwwtd2008.tests
{
    /// <summary>
    /// The main window's import and export commands, through the class they run.
    /// </summary>
    public class TransferTests
    {
        /// <summary>
        /// Returns an empty folder under the system temp path. It first deletes any folder of the
        /// same name with all its contents, so files left by an earlier run cannot slip into an
        /// import.
        /// </summary>
        static string Folder(string name)
        {
            string folder = Path.Combine(Path.GetTempPath(), "uwwtd-" + name);
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// A fresh period with rows in every table, put in through the text files that the text
        /// import reads.
        /// </summary>
        static DataRow PeriodWithData()
        {
            DataRow period = TestDb.ResetWithPeriod();
            string folder = Folder("in");
            // The sample lines are edited so the rows fit together: the receiving area code
            // becomes ATRCA1, and the agglomeration line gets AT001 in a field the sample leaves
            // empty. The XML test below expects that AT001 under bigCityID.
            File.WriteAllText(Path.Combine(folder, "ReceivingAreas.txt"), ReceivingAreasTests.Sa.Replace("ATSA1", "ATRCA1"));
            File.WriteAllText(Path.Combine(folder, "Agglomerations.txt"), AgglomerationsTests.Line.Replace("\t\tcalc", "\tAT001\tcalc"));
            File.WriteAllText(Path.Combine(folder, "UWWTP.txt"), UwwtpTests.Line);
            File.WriteAllText(Path.Combine(folder, "UwwAgglo.txt"), UwwAggloTests.Line);
            File.WriteAllText(Path.Combine(folder, "DischargePoint.txt"), DischargePointTests.Line);
            File.WriteAllText(Path.Combine(folder, "Industries.txt"), IndustriesTests.Line);
            File.WriteAllText(Path.Combine(folder, "MemberState.txt"), MemberStateTests.Line);
            LoggingClass log = new ReportTransfer(period).ImportText(folder);
            // An empty error text and zero failures in every counter make sure callers start from
            // a fully loaded period and not a partial one.
            Assert.Equal("", Run.Errors(log));
            Assert.All(log.Counters, c => Assert.Equal(0, c.FailedCount));
            return period;
        }

        [Fact]
        public void TextExportThenImportIntoAFreshDatabaseGivesTheSameRows()
        {
            DataRow period = PeriodWithData();
            // This dump, taken before the export, is the reference that the import into the reset
            // database must reproduce exactly.
            string rows = TestDb.Dump();
            string folder = Folder("text");
            LoggingClass log = new ReportTransfer(period).ExportText(folder);
            // Seven files in all, one per table, matching the seven files that PeriodWithData
            // wrote.
            Assert.Equal(7, Directory.GetFiles(folder).Length);
            Assert.Equal(1, log.getCounter("Agglomerations").SuccessCount);

            // Resetting leaves only a new empty period, so every row found afterwards came from
            // the exported files.
            period = TestDb.ResetWithPeriod();
            log = new ReportTransfer(period).ImportText(folder);
            Assert.All(log.Counters, c => Assert.Equal(0, c.FailedCount));
            Assert.Equal(rows, TestDb.Dump());
        }

        /// <summary>
        /// Gives the period a contact, which the XML report carries from the reporter data set.
        /// </summary>
        static DataRow WithContact()
        {
            // The contact belongs to reporter 1. initReporters reloads the reporter data, and the
            // period row is then fetched again so that it carries the contact.
            TestDb.Execute("INSERT INTO T_Contact (repID, conName, conInstitution, conPhone) VALUES (1, 'Maria Huber', 'Ministry', '+43 1 234')");
            DataAccessFactory.Instance.initReporters();
            return DataAccessFactory.Instance.getRepPeridodforRepID(1);
        }

        [Fact]
        public void XmlExportThenImportIntoAFreshDatabaseGivesTheSameReport()
        {
            PeriodWithData();
            string file = Path.Combine(Folder("xml"), "first.xml");
            // The first export is checked for the contact and for the agglomeration code, showing
            // that both reach the XML.
            new ReportTransfer(WithContact()).ExportXml(file);
            string first = File.ReadAllText(file);
            Assert.Contains("<conName>Maria Huber</conName>", first);
            Assert.Contains("<bigCityID>AT001</bigCityID>", first);

            TestDb.ResetWithPeriod();
            DataRow period = WithContact();
            LoggingClass log = new ReportTransfer(period).ImportXml(file);
            Assert.Equal(1, log.getCounter("DischargePoint").SuccessCount);
            string second = Path.Combine(Path.GetDirectoryName(file), "second.xml");
            new ReportTransfer(period).ExportXml(second);
            // The export date attribute differs between two runs, so it is cut out before the
            // texts are compared. Everything else must match exactly.
            System.Func<string, string> withoutDate = x => System.Text.RegularExpressions.Regex.Replace(x, "rptDateexported=\"[^\"]*\"", "");
            Assert.Equal(withoutDate(first), withoutDate(File.ReadAllText(second)));
        }

        [Fact]
        public void ARowWithoutTheMemberStateKeyIsCountedAsAFailureWithItsMessage()
        {
            DataRow period = TestDb.ResetWithPeriod();
            string folder = Folder("bad");
            // Changing AT001 to XX001 breaks the rule that the agglomeration code starts with AT.
            File.WriteAllText(Path.Combine(folder, "Agglomerations.txt"), AgglomerationsTests.Line.Replace("AT001", "XX001"));
            LoggingClass log = new ReportTransfer(period).ImportText(folder);
            Assert.Equal(1, log.getCounter("Agglomerations").FailedCount);
            // The log line ends with the rule's message, with the offending code in parentheses.
            Assert.Contains(log.Lines, l => l.EndsWith("aggCode (XX001) does not start with AT"));
        }

        [Fact]
        public void AnImportedRowIsChangedOnItsScreen()
        {
            DataRow period = TestDb.ResetWithPeriod();
            // One agglomeration is imported directly through its interface class, bypassing
            // ReportTransfer, so the screen has a row to show.
            Run.Import((c, t) => new InterfaceAgglomerations(c, t, Run.Conv), period, AgglomerationsTests.Line);
            CtrlAgglomerationsEdit screen;
            UWWTD2008MainForm form = AgglomerationScreenTests.OpenAgglomerations(out screen);
            try
            {
                // Type also writes the bound value, as leaving the field would, so the save sees
                // the new name.
                Ui.Type(screen, "mtxtAggloName", "Wien");
                // Messages answers any box the save shows with OK so the test cannot block. The
                // box texts are not checked here.
                Ui.Messages(() => Ui.Click(screen, "linkLabel1"));
                Assert.Equal("Wien", TestDb.Scalar("SELECT aggName FROM T_Agglomerations"));
            }
            finally
            {
                // Closing in finally keeps a failed assertion from leaving the window open for
                // later tests.
                form.Close();
            }
        }
    }
}
