/*
 * Tests the import and export of links between treatment plants and agglomerations, both as a
 * tab-separated text line and as XML report objects. Each test resets the shared database and runs
 * InterfaceUwwAgglo through the Run helpers. Round trips must give back the same line or the same
 * serialized XML. Rule checks are asserted through failure counts and exact log lines.
 */
using System.Data;
using at.zenterix.uwwtd2008.DataAccess;
using at.zenterix.uwwtd2008.Items;
using at.zenterix.uwwtd2008.xml;
using Xunit;

namespace at.zenterix.uwwtd2008.tests
{
    public class UwwAggloTests
    {
        /// <summary>
        /// This line carries codes AT001 and ATTP001, which match the rows the first test stores.
        /// The other tests edit single fields of it with Replace.
        /// </summary>
        internal const string Line = "AT2008\tATTP001\tSimmering\tAT001\tVienna\t95.5\tC\t80";

        /// <summary>
        /// Factory handed to the Run helpers, which supply the connection and transaction.
        /// </summary>
        static InterfaceUwwAgglo Make(IDbConnection c, IDbTransaction t) { return new InterfaceUwwAgglo(c, t, Run.Conv); }

        /// <summary>
        /// Builds one XML link with fixed names and a 95.5 percentage. The Specified flag is set so
        /// the serializer writes that value.
        /// </summary>
        static UWWTD_DataUWWTD_ReportUwwtpAgglo Link(string uwwCode, string aggCode, string method)
        {
            return new UWWTD_DataUWWTD_ReportUwwtpAgglo
            {
                aucUwwCode = uwwCode, aucUwwName = "Simmering", aucAggCode = aggCode, aucAggName = "Vienna",
                aucPercEnteringUWWTP = 95.5m, aucPercEnteringUWWTPSpecified = true, aucMethodPercEnteringUWWTP = method
            };
        }

        [Fact]
        public void TextImportThenExportGivesTheSameLineAndLinksPlantAndAgglomeration()
        {
            DataRow period = TestDb.ResetWithPeriod();
            // The plant and agglomeration are stored first so the imported link can be resolved to
            // their IDs, which the join below checks.
            TestDb.Execute("INSERT INTO T_Agglomerations (repID, aggCode, aggName) VALUES (1, 'AT001', 'Vienna')");
            TestDb.Execute("INSERT INTO T_UWWTPS (repID, uwwCode, uwwName) VALUES (1, 'ATTP001', 'Simmering')");
            LoggingClass log = Run.Import(Make, period, Line);
            Assert.Equal("", Run.Errors(log));
            Assert.Equal(1, log.getCounter("UwwAgglo").SuccessCount);
            Assert.Equal(1, System.Convert.ToInt32(TestDb.Scalar("SELECT COUNT(*) FROM T_Uwwtp_Agglo a JOIN T_UWWTPS u ON a.uwwID = u.uwwID " +
                "JOIN T_Agglomerations g ON a.aggID = g.aggID WHERE u.uwwCode = 'ATTP001' AND g.aggCode = 'AT001'")));
            string[] lines = Run.Export(Make, period, out log);
            // The export must reproduce the imported line exactly, field for field.
            Assert.Equal(new[] { Line }, lines);
            Assert.Equal("", Run.Errors(log));
        }

        [Fact]
        public void TextExportCountsALinkWithAnUnknownMethodAsFailed()
        {
            DataRow period = TestDb.ResetWithPeriod();
            // The link row is written straight to the table with method 9999, bypassing the
            // import, so only the export can reject it.
            TestDb.Execute("INSERT INTO T_UWWTP_AGGLO (repID, aucUwwCode, aucAggCode, aucMethodPercEnteringUWWTP) VALUES (1, 'ATTP001', 'AT001', 9999)");
            LoggingClass log;
            // A rejected row yields no line; it raises the failed count instead.
            Assert.Empty(Run.Export(Make, period, out log));
            Assert.Equal(1, log.getCounter("UwwAgglo").FailedCount);
        }

        [Fact]
        public void XmlImportThenExportGivesTheSameLink()
        {
            DataRow period = TestDb.ResetWithPeriod();
            var links = new[] { Link("ATTP001", "AT001", "M") };
            // Without the Specified flag the value would be left out of the XML, and the round
            // trip would not cover it.
            links[0].aucPercC2T = 80; links[0].aucPercC2TSpecified = true;
            LoggingClass log = Run.ImportXml(Make, period, links);
            Assert.Equal("", Run.Errors(log));
            UWWTD_DataUWWTD_Report report = Run.ExportXml(Make, period, out log);
            Assert.Equal("", Run.Errors(log));
            // Comparing the serialized XML of both lists checks every field at once.
            Assert.Equal(Run.Xml(links), Run.Xml(report.UwwtpAgglos));
        }

        [Fact]
        public void EachBrokenRuleIsCountedAsAFailure()
        {
            DataRow period = TestDb.ResetWithPeriod();
            // Five links: one valid, then a foreign agglomeration code, a foreign plant code,
            // method X, and a missing plant code. The four broken links each count as one failure.
            LoggingClass log = Run.ImportXml(Make, period, new[] {
                Link("ATTP001", "AT001", "M"),
                Link("ATTP001", "DE001", "M"),
                Link("DETP001", "AT001", "M"),
                Link("ATTP001", "AT001", "X"),
                Link(null, "AT001", "M") });
            Assert.Equal(1, log.getCounter("UwwAgglo").SuccessCount);
            Assert.Equal(4, log.getCounter("UwwAgglo").FailedCount);
            Assert.Contains("ERROR\tUwwAgglo\taucAggCode (DE001) does not start with AT", log.Lines);
            Assert.Contains("ERROR\tUwwAgglo\taucUwwCode (DETP001) does not start with AT", log.Lines);
            // The message lists the allowed values after the colon. Contains on the joined error
            // text checks only the part before them.
            Assert.Contains("ERROR\tUwwAgglo\taucMethodPercEnteringUWWTP has incorrect value for 'COLLDET' (X); Allowed: ", Run.Errors(log));
            Assert.Contains("ERROR\tUwwAgglo\taucUwwCode is Master Data", log.Lines);

            // The text import runs the same rules.
            log = Run.Import(Make, period, Line.Replace("AT001", "DE001"), Line.Replace("\tC\t", "\tX\t"));
            // One line breaks the agglomeration prefix and the other the method value, so both
            // fail.
            Assert.Equal(2, log.getCounter("UwwAgglo").FailedCount);
            Assert.Contains("ERROR\tUwwAgglo\taucAggCode (DE001) does not start with AT", log.Lines);
            Assert.Contains("ERROR\tUwwAgglo\taucMethodPercEnteringUWWTP has incorrect value for 'COLLDET' (X); Allowed: ", Run.Errors(log));
        }
    }
}
