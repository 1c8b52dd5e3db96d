/*
 * Tests the import and export of treatment plant rows through InterfaceUWWTP, both as a text line
 * and as XML report objects. Each test resets the shared database and stores agglomeration AT001
 * first, which the plant line and objects refer to. Round trips must give back the identical line
 * or identical serialized XML. The XML import applies the rules and a uniqueness check to each
 * plant, while stored rows are checked again on export. Each broken plant counts as one failure,
 * with its messages in the log.
 */
using System.Data;
using at.zenterix.uwwtd2008.DataAccess;
using at.zenterix.uwwtd2008.Items;
using at.zenterix.uwwtd2008.xml;
using Xunit;

namespace at.zenterix.uwwtd2008.tests
{
    public class UwwtpTests
    {
        // Every column filled, the 24 loads with distinct values so that a swapped column shows.
        internal const string Line = "1\tAT2008\tAT001\tATTP001\tSimmering\tISCON\t2005-06-30\thist\t48.2\t16.37\tAT\t4000000\t4100000\t" +
            "Y\tY\tN\tY\tY\tN\tN\tN\tY\tN\tN\tspec\tP\tP\tF\tNR\tP\tP\tN\tY\tN\tinfo\t" +
            "11.5\t12\t13\t21\t22\t23\t31\t32\t33\t41\t42\t43\t51\t52\t53\t61\t62\t63\t71\t72\t73\t81\t82\t83\t1234.5\tM\tremarks";

        /// <summary>
        /// Factory that the Run helpers call with their own connection and transaction.
        /// </summary>
        static InterfaceUWWTP Make(IDbConnection c, IDbTransaction t) { return new InterfaceUWWTP(c, t, Run.Conv); }

        /// <summary>
        /// Resets the data and stores agglomeration AT001 in period 1, the code that both Line and
        /// Plant use.
        /// </summary>
        static DataRow PeriodWithAgglomeration()
        {
            DataRow period = TestDb.ResetWithPeriod();
            TestDb.Execute("INSERT INTO T_Agglomerations (repID, aggCode, aggName) VALUES (1, 'AT001', 'Vienna')");
            return period;
        }

        /// <summary>
        /// Builds a plant with every non-load field set and Specified flags raised so each value is
        /// serialized. Only some load fields are set; the others stay unspecified and must come
        /// back unspecified for the XML comparison to pass.
        /// </summary>
        static UWWTD_DataUWWTD_ReportUWWTP Plant(string state, string code, string collectingSystem)
        {
            return new UWWTD_DataUWWTD_ReportUWWTP
            {
                uwwState = state, aggID = "AT001", uwwCode = code, uwwName = "Simmering", uwwCollectingSystem = collectingSystem,
                uwwDateClosing = "2005-06-30", uwwHistorie = "hist", uwwNUTS = "AT",
                uwwLatitude = 48.2m, uwwLatitudeSpecified = true, uwwLongitude = 16.37m, uwwLongitudeSpecified = true,
                uwwLoadEnteringUWWTP = 4000000, uwwLoadEnteringUWWTPSpecified = true, uwwCapacity = 4100000, uwwCapacitySpecified = true,
                uwwPrimaryTreatment = true, uwwPrimaryTreatmentSpecified = true, uwwSecondaryTreatment = true, uwwSecondaryTreatmentSpecified = true,
                uwwOtherTreatment = false, uwwOtherTreatmentSpecified = true, uwwNRemoval = true, uwwNRemovalSpecified = true,
                uwwPRemoval = true, uwwPRemovalSpecified = true, uwwUV = false, uwwUVSpecified = true,
                uwwOzonation = true, uwwOzonationSpecified = true, uwwOther = false, uwwOtherSpecified = true,
                uwwSpecification = "spec", uwwBOD5Perf = "P", uwwCODPerf = "P", uwwTSSPerf = "F", uwwNTotPerf = "NR", uwwPTotPerf = "P",
                uwwBadPerformance = false, uwwBadPerformanceSpecified = true, uwwAccidents = true, uwwAccidentsSpecified = true,
                uwwInformation = "info",
                uwwBODIncomingMeasured = 11.5m, uwwBODIncomingMeasuredSpecified = true,
                uwwBODIncomingCalculated = 12, uwwBODIncomingCalculatedSpecified = true,
                uwwBODIncomingEstimated = 13, uwwBODIncomingEstimatedSpecified = true,
                uwwCODIncomingMeasured = 21, uwwCODIncomingMeasuredSpecified = true,
                uwwNIncomingCalculated = 32, uwwNIncomingCalculatedSpecified = true,
                uwwPIncomingEstimated = 43, uwwPIncomingEstimatedSpecified = true,
                uwwBODDischargeMeasured = 51, uwwBODDischargeMeasuredSpecified = true,
                uwwBODDischargeCalculated = 52, uwwBODDischargeCalculatedSpecified = true,
                uwwBODDischargeEstimated = 53, uwwBODDischargeEstimatedSpecified = true,
                uwwCODDischargeEstimated = 63, uwwCODDischargeEstimatedSpecified = true,
                uwwNDischargeMeasured = 71, uwwNDischargeMeasuredSpecified = true,
                uwwPDischargeCalculated = 82, uwwPDischargeCalculatedSpecified = true,
                uwwWasteWaterTreated = 1234.5m, uwwWasteWaterTreatedSpecified = true,
                uwwMethodWasteWaterTreated = "M", uwwRemarks = "remarks"
            };
        }

        [Fact]
        public void TextImportThenExportGivesTheSameLine()
        {
            DataRow period = PeriodWithAgglomeration();
            LoggingClass log = Run.Import(Make, period, Line);
            Assert.Equal("", Run.Errors(log));
            Assert.Equal(1, log.getCounter("UWWTP").SuccessCount);
            string[] lines = Run.Export(Make, period, out log);
            // The export must give back the line unchanged, so a field read from or written to the
            // wrong column shows up as a difference.
            Assert.Equal(new[] { Line }, lines);
            Assert.Equal("", Run.Errors(log));
        }

        [Fact]
        public void XmlImportThenExportGivesTheSamePlant()
        {
            DataRow period = PeriodWithAgglomeration();
            var plants = new[] { Plant("1", "ATTP001", "ISCON") };
            LoggingClass log = Run.ImportXml(Make, period, plants);
            Assert.Equal("", Run.Errors(log));
            UWWTD_DataUWWTD_Report report = Run.ExportXml(Make, period, out log);
            Assert.Equal("", Run.Errors(log));
            // Serializing both lists compares every field and Specified flag at once.
            Assert.Equal(Run.Xml(plants), Run.Xml(report.UWWTPs));
        }

        [Fact]
        public void XmlImportCountsEachBrokenRuleAndDuplicateAsAFailure()
        {
            DataRow period = PeriodWithAgglomeration();
            // Five plants: one valid, a foreign code, an unknown collecting system, a missing
            // state, and a second ATTP001. Four fail, one of the two ATTP001 plants being reported
            // as not unique.
            LoggingClass log = Run.ImportXml(Make, period, new[] {
                Plant("1", "ATTP001", "ISCON"),
                Plant("1", "DETP002", "ISCON"),
                Plant("1", "ATTP003", "XX"),
                Plant(null, "ATTP004", "ISCON"),
                Plant("1", "ATTP001", "ISCON") });
            Assert.Equal(1, log.getCounter("UWWTP").SuccessCount);
            Assert.Equal(4, log.getCounter("UWWTP").FailedCount);
            Assert.Contains("ERROR\tUWWTP\tuwwCode (DETP002) does not start with AT", log.Lines);
            // Only the part before the allowed values is compared, through the joined error text.
            Assert.Contains("ERROR\tUWWTP\tuwwCollectingSystem has incorrect value for 'UWWTP' (XX); Allowed: ", Run.Errors(log));
            Assert.Contains("ERROR\tUWWTP\tuwwState is Master Data", log.Lines);
            Assert.Contains("ERROR\tUWWTP\tUWWTP ATTP001 is not Unique", log.Lines);
        }

        [Fact]
        public void TextExportCountsAStoredPlantThatBreaksTheRulesAsAFailure()
        {
            // The text import itself runs no rules; the export checks the stored values.
            DataRow period = PeriodWithAgglomeration();
            // The plant code loses its AT prefix and the collecting system is emptied, so the
            // stored row breaks two rules.
            Run.Import(Make, period, Line.Replace("ATTP001", "DETP001").Replace("ISCON", ""));
            LoggingClass log;
            Run.Export(Make, period, out log);
            // Both broken rules belong to one plant, so the failed count is 1 while the log holds
            // two messages.
            Assert.Equal(1, log.getCounter("UWWTP").FailedCount);
            Assert.Contains("ERROR\tUWWTP\tuwwCode (DETP001) does not start with AT", log.Lines);
            // An empty collecting system is reported as missing master data.
            Assert.Contains("ERROR\tUWWTP\tuwwCollectingSystem is Master Data", log.Lines);
        }
    }
}
