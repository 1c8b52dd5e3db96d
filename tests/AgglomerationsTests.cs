/*
 * Checks the agglomeration interface in both directions: text lines and XML report objects are
 * imported into a freshly reset period, then exported again. The Run helpers call Make to build an
 * InterfaceAgglomerations on their connection and transaction, and they return a LoggingClass
 * whose counters and lines the tests inspect. The round-trip tests expect no errors and output
 * equal to the input. The failure tests expect one failed count per bad record and a log line for
 * each broken rule; text messages are keyed by line number, XML messages by aggCode.
 */
using System;
using System.Data;
using at.zenterix.uwwtd2008.DataAccess;
using at.zenterix.uwwtd2008.Items;
using at.zenterix.uwwtd2008.xml;
using Xunit;

namespace at.zenterix.uwwtd2008.tests
{
    public class AgglomerationsTests
    {
        /// <summary>
        /// Tab-separated record. Index 0 is the state key, 2 the code and 12 the period-over date;
        /// these are the fields the failure test replaces. The exported line must match it
        /// character for character, including empty fields and the trailing tab.
        /// </summary>
        internal const string Line = "1\tAT2008\tAT001\tVienna\tAT\t48.2\t16.37\t2000000\t\tcalc\t0\t\t12/31/2005 12:00:00 AM\t99.5\tM\t0.5\tC\t0\tE\t0\t10\t90\t1\t1\tY\tN\tN\t\tC\t1\tY\tY\tN\t3\t100\t50\tremarks\t";

        /// <summary>
        /// Factory passed to the Run helpers, which supply the connection and transaction.
        /// </summary>
        static InterfaceAgglomerations Make(IDbConnection c, IDbTransaction t) { return new InterfaceAgglomerations(c, t, Run.Conv); }

        [Fact]
        public void TextImportThenExportGivesTheSameLine()
        {
            DataRow period = TestDb.ResetWithPeriod();
            LoggingClass log = Run.Import(Make, period, Line);
            Assert.Equal("", Run.Errors(log));
            string[] lines = Run.Export(Make, period, out log);
            Assert.Equal(new[] { Line }, lines);
        }

        [Fact]
        public void XmlImportThenExportGivesTheSameAgglomeration()
        {
            DataRow period = TestDb.ResetWithPeriod();
            // The XML record refers to big city ATBC1, so that city must exist before the import.
            TestDb.Execute("INSERT INTO T_BigCity (bigCityID, bigCountryCode, bigCity) VALUES ('ATBC1', 'AT', 'Vienna')");
            // Each optional value has its Specified flag set, because XmlSerializer writes such a
            // member only when its flag is true. Without the flags these values would drop out of
            // the compared XML.
            var a = new UWWTD_DataUWWTD_ReportAgglomeration
            {
                aggState = "1", aggCode = "AT001", aggName = "Vienna", aggNUTS = "AT",
                aggLatitude = 48.2m, aggLatitudeSpecified = true, aggLongitude = 16.37m, aggLongitudeSpecified = true,
                aggGenerated = 2000000, bigID = "ATBC1", aggCalculation = "calc", aggChanges = "1", aggChangesComment = "merged",
                aggPeriodOver = new DateTime(2005, 12, 31),
                aggC1 = 99.5m, aggC1Specified = true, aggMethodC1 = "M", aggC2 = 0.5m, aggC2Specified = true, aggMethodC2 = "C",
                aggPercWithoutTreatment = 0.5m, aggPercWithoutTreatmentSpecified = true, aggMethodWithoutTreatment = "E",
                aggPercPrimTreatment = 10, aggPercPrimTreatmentSpecified = true, aggPercSecTreatment = 89.5m, aggPercSecTreatmentSpecified = true,
                aggPercStringentTreatment = 0, aggPercStringentTreatmentSpecified = true,
                aggHaveRegistrationSystem = "1", aggExistMaintenancePlan = "0",
                aggPressureTest = true, aggPressureTestSpecified = true, aggVideoInspections = false, aggVideoInspectionsSpecified = true,
                aggOtherMeasures = true, aggOtherMeasuresSpecified = true, aggExplanationOther = "other",
                aggSewageNetwork = "S", aggBestTechnicalKnowledge = "1",
                aggDilutionRates = true, aggDilutionRatesSpecified = true, aggCapacity = false, aggCapacitySpecified = true,
                aggAccOverflows = true, aggAccOverflowsSpecified = true, aggAccOverflowNumber = 3, aggAccOverflowNumberSpecified = true,
                aggSewerOverflows_m3 = 100, aggSewerOverflows_m3Specified = true, aggSewerOverflows_pe = 50, aggSewerOverflows_peSpecified = true,
                aggRemarks = "remarks", aggForecast = new DateTime(2010, 6, 30), aggForecastSpecified = true
            };
            LoggingClass log = Run.ImportXml(Make, period, new[] { a });
            Assert.Equal("", Run.Errors(log));
            UWWTD_DataUWWTD_Report report = Run.ExportXml(Make, period, out log);
            Assert.Equal("", Run.Errors(log));
            // Both lists are serialized, so the comparison covers every element and value rather
            // than object identity.
            Assert.Equal(Run.Xml(new[] { a }), Run.Xml(report.Agglomerations));
        }

        /// <summary>Line with another aggCode and, if given, one more field replaced.</summary>
        static string With(string code, int field = 0, string value = null)
        {
            // field defaults to 0 and value to null, so With("DE001") only swaps the code at index
            // 2. A value replaces its index after the code is set, so passing field 2 would
            // override the code.
            string[] f = Line.Split('\t');
            f[2] = code;
            if (value != null) f[field] = value;
            return string.Join("\t", f);
        }

        [Fact]
        public void ForeignCodeUnknownStateAndMissingPeriodOverFailOnImportAndExport()
        {
            DataRow period = TestDb.ResetWithPeriod();
            // Each of the three lines breaks one rule: a foreign code, state 7, and an empty
            // period-over date at index 12. Line numbers in the messages count from 1.
            LoggingClass log = Run.Import(Make, period, With("DE001"), With("AT002", 0, "7"), With("AT003", 12, ""));
            Assert.Equal(3, log.getCounter("Agglomerations").FailedCount);
            Assert.Equal(0, log.getCounter("Agglomerations").SuccessCount);
            Assert.Contains("ERROR\tAgglomerations\tline: 1 - aggCode (DE001) does not start with AT", log.Lines);
            Assert.Contains("ERROR\tAgglomerations\tline: 2 - aggState not set to a correct value (7)", log.Lines);
            Assert.Contains("ERROR\tAgglomerations\tline: 3 - aggPeriodOver is Master Data", log.Lines);

            // The export finds all three agglomerations, so the failed imports were stored anyway.
            // State 7 comes back as a missing value, logged as Master Data rather than as a wrong
            // value.
            Run.Export(Make, period, out log);
            Assert.Equal(3, log.getCounter("Agglomerations").FailedCount);
            Assert.Equal(0, log.getCounter("Agglomerations").SuccessCount);
            Assert.Contains("ERROR\tAgglomerations\taggCode (DE001) does not start with AT", log.Lines);
            Assert.Contains("ERROR\tAgglomerations\taggState is Master Data", log.Lines);
            Assert.Contains("ERROR\tAgglomerations\taggPeriodOver is Master Data", log.Lines);
        }

        [Fact]
        public void XmlImportCountsForeignCodeUnknownMethodAndMissingCalculation()
        {
            DataRow period = TestDb.ResetWithPeriod();
            // One record with three faults counts as a single failure, yet each fault gets its own
            // log line prefixed with the code.
            var a = new UWWTD_DataUWWTD_ReportAgglomeration { aggState = "1", aggCode = "DE001", aggGenerated = 5000, aggPeriodOver = new DateTime(2005, 12, 31), aggMethodC1 = "X" };
            LoggingClass log = Run.ImportXml(Make, period, new[] { a });
            Assert.Equal(1, log.getCounter("Agglomerations").FailedCount);
            Assert.Equal(0, log.getCounter("Agglomerations").SuccessCount);
            Assert.Contains("ERROR\tAgglomerations\taggCode: DE001 - aggCode (DE001) does not start with AT", log.Lines);
            Assert.Contains("ERROR\tAgglomerations\taggCode: DE001 - aggMethodC1 not set to a correct value (X)", log.Lines);
            // The calculation message is matched by prefix only, so any text after these words is
            // allowed.
            Assert.Contains(log.Lines, l => l.StartsWith("ERROR\tAgglomerations\taggCode: DE001 - aggCalculation is Master Data"));
        }
    }
}
