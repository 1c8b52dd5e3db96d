/*
 * Tests the receiving-area interface in text and XML form. Round trips must give back the same
 * areas, including the link from catchment areas to their sensitive area. Import must refuse bad
 * codes, list keys and names and a repeated code. Export must log areas without designation
 * criteria, and area C without the other directive's date, under the area's code. Rca builds
 * variants of the Sa line by field position.
 */
using System;
using System.Data;
using at.zenterix.uwwtd2008.DataAccess;
using at.zenterix.uwwtd2008.Items;
using at.zenterix.uwwtd2008.xml;
using Xunit;

namespace at.zenterix.uwwtd2008.tests
{
    public class ReceivingAreasTests
    {
        // A sensitive area with criteria A (N and P); fields in the order of the text file.
        internal const string Sa = "AT2008\t1\tATSA1\tLake\tSA\t\t1/1/1998 12:00:00 AM\tY\tY\tN\t1/1/1998 12:00:00 AM\tY\tY\tN\tN\t\tN\tN\tN\tN\t\t3\t50000\t1.5\t2\t3\t0.5\t0.25\t1\t1.2\t1.3\t1.4\t0.1\t0.2\t0.3\tgis\t\t\tremarks\tN";

        /// <summary>
        /// Has the signature of the make delegate, so it is passed to Run as a method group.
        /// </summary>
        static InterfaceReceivingAreas Make(IDbConnection c, IDbTransaction t) { return new InterfaceReceivingAreas(c, t, Run.Conv); }

        /// <summary>Sa with the fields at the given positions replaced (position, value, ...).</summary>
        static string Rca(params object[] changes)
        {
            // Example: Rca(2, "DE1") copies Sa's fields and sets index 2, the area code, to "DE1".
            string[] f = Sa.Split('\t');
            // Changes come in pairs of an int position and a string value. A non-int position or
            // non-string value fails the cast, and an odd count indexes past the end.
            for (int i = 0; i < changes.Length; i += 2) f[(int)changes[i]] = (string)changes[i + 1];
            return string.Join("\t", f);
        }

        [Fact]
        public void TextImportThenExportGivesTheSameLinesWithTheSensitiveAreaLink()
        {
            DataRow period = TestDb.ResetWithPeriod();
            // Catchment areas of type CSA point at ATSA1 in field 5. Fields 11 and 12 (the A
            // criteria) are set to N and field 13 to Y, so each still has a criterion.
            string csa = Rca(2, "ATCSA1", 3, "Catchment", 4, "CSA", 5, "ATSA1", 11, "N", 12, "N", 13, "Y");
            string csa2 = Rca(2, "ATCSA2", 3, "Catchment 2", 4, "CSA", 5, "ATSA1", 11, "N", 12, "N", 13, "Y");
            LoggingClass log = Run.Import(Make, period, Sa, csa, csa2);
            Assert.Equal("", Run.Errors(log));
            // The sensitive area has catchments, so the RAWithoutCatchment counter records no
            // failure.
            Assert.Equal(0, log.getCounter("RAWithoutCatchment").FailedCount);
            string[] lines = Run.Export(Make, period, out log);
            Assert.Equal("", Run.Errors(log));
            // The export gives the three lines back in import order, with the link to ATSA1
            // intact.
            Assert.Equal(new[] { Sa, csa, csa2 }, lines);
        }

        /// <summary>
        /// Fills every field and sets every Specified flag. sa is the linked sensitive area code,
        /// or null for none.
        /// </summary>
        static UWWTD_DataUWWTD_ReportReceivingArea Xml(string code, string type, string sa)
        {
            return new UWWTD_DataUWWTD_ReportReceivingArea
            {
                rcaState = "1", rcaCode = code, rcaName = "Lake", rcaType = type, rcaSensitiveArea = sa,
                rcaDateArt58 = new DateTime(1998, 1, 1), rcaDateArt58Specified = true,
                rcaParameterN = true, rcaParameterNSpecified = true, rcaParameterP = false, rcaParameterPSpecified = true,
                rcaParameterOther = false, rcaParameterOtherSpecified = true,
                rcaDateDesignation = new DateTime(1998, 6, 1), rcaDateDesignationSpecified = true,
                rcaANitro = true, rcaANitroSpecified = true, rcaAPhos = false, rcaAPhosSpecified = true,
                rcaB = false, rcaBSpecified = true, rcaC = true, rcaCSpecified = true, rcaCRelevantDirective = "Bathing water",
                rcaMorphology = true, rcaMorphologySpecified = true, rcaHydrologie = false, rcaHydrologieSpecified = true,
                rcaHydraulic = true, rcaHydraulicSpecified = true, rcaAbsenceRisk = false, rcaAbsenceRiskSpecified = true,
                rcaDateArt54 = new DateTime(2000, 1, 1), rcaDateArt54Specified = true,
                rcaPlants = 3, rcaPlantsSpecified = true, rcaPlantsCapacity = 50000, rcaPlantsCapacitySpecified = true,
                rcaNIncomingMeasured = 1.5m, rcaNIncomingMeasuredSpecified = true, rcaNIncomingCalculated = 2, rcaNIncomingCalculatedSpecified = true,
                rcaNIncomingEstimated = 3, rcaNIncomingEstimatedSpecified = true, rcaPIncomingMeasured = 0.5m, rcaPIncomingMeasuredSpecified = true,
                rcaPIncomingCalculated = 0.25m, rcaPIncomingCalculatedSpecified = true, rcaPIncomingEstimated = 1, rcaPIncomingEstimatedSpecified = true,
                rcaNDischargedMeasured = 1.2m, rcaNDischargedMeasuredSpecified = true, rcaNDischargedCalculated = 1.3m, rcaNDischargedCalculatedSpecified = true,
                rcaNDischargedEstimated = 1.4m, rcaNDischargedEstimatedSpecified = true, rcaPDischargedMeasured = 0.1m, rcaPDischargedMeasuredSpecified = true,
                rcaPDischargedCalculated = 0.2m, rcaPDischargedCalculatedSpecified = true, rcaPDischargedEstimated = 0.3m, rcaPDischargedEstimatedSpecified = true,
                rcaGIS = "gis", rcaCIDOtherDirective = "BW-1", rcaCDateOtherDirective = new DateTime(2006, 2, 15), rcaCDateOtherDirectiveSpecified = true,
                rcaRemarks = "remarks", rcaArt54Applied = true, rcaArt54AppliedSpecified = true
            };
        }

        [Fact]
        public void XmlImportThenExportGivesTheSameAreasWithTheSensitiveAreaLink()
        {
            DataRow period = TestDb.ResetWithPeriod();
            // The catchment area comes before the sensitive area it points at, and the export must
            // keep this order.
            var areas = new[] { Xml("ATCSA1", "CSA", "ATSA1"), Xml("ATSA1", "SA", null) };
            // Unspecified values are imported as NULL, as the query below shows. The export must
            // leave them unspecified too, or the XML strings would differ.
            areas[1].rcaPlantsSpecified = false;
            areas[1].rcaPIncomingCalculatedSpecified = false;
            LoggingClass log = Run.ImportXml(Make, period, areas);
            Assert.Equal("", Run.Errors(log));
            Assert.IsType<DBNull>(TestDb.Scalar("SELECT rcaPlants FROM T_ReceivingAreas WHERE rcaCode = 'ATSA1'"));
            UWWTD_DataUWWTD_Report report = Run.ExportXml(Make, period, out log);
            Assert.Equal("", Run.Errors(log));
            Assert.Equal(Run.Xml(areas), Run.Xml(report.ReceivingAreas));
        }

        [Fact]
        public void ForeignCodeUnknownListKeysMissingNameAndRepeatedCodeFailOnImport()
        {
            DataRow period = TestDb.ResetWithPeriod();
            // Six lines: a foreign code, state 7, type XX, an empty name, and Sa twice. Only the
            // first Sa succeeds.
            LoggingClass log = Run.Import(Make, period, Rca(2, "DE1"), Rca(2, "AT2", 1, "7"), Rca(2, "AT3", 4, "XX"), Rca(2, "AT4", 3, ""), Sa, Sa);
            Assert.Equal(5, log.getCounter("ReceivingAreas").FailedCount);
            Assert.Equal(1, log.getCounter("ReceivingAreas").SuccessCount);
            Assert.Contains("ERROR\tReceivingAreas\tline: 1 - rcaCode (DE1) does not start with AT", log.Lines);
            Assert.Contains("ERROR\tReceivingAreas\tline: 2 - rcaState has incorrect value for 'STAT' (7); Allowed: 0, 1", log.Lines);
            Assert.Contains("ERROR\tReceivingAreas\tline: 3 - rcaType has incorrect value for 'RATYP' (XX)", log.Lines);
            Assert.Contains("ERROR\tReceivingAreas\tline: 4 - rcaName is Master Data", log.Lines);
            // The repeated code is reported as an exception naming the area, not by line number.
            Assert.Contains("ERROR\tReceivingAreas\tException: Receiving Area ATSA1 is not unique;", log.Lines);
            // Exactly one row is left: the first Sa. None of the refused lines stored a row.
            Assert.Equal(1, Convert.ToInt32(TestDb.Scalar("SELECT COUNT(*) FROM T_ReceivingAreas WHERE rcaCode = 'ATSA1' OR rcaCode IS NULL")));
        }

        [Fact]
        public void AnAreaWithoutTypeAndCriteriaIsStillExportedToTextAndXml()
        {
            DataRow period = TestDb.ResetWithPeriod();
            Run.Import(Make, period, Sa);
            // Clears the type and all four criteria directly in the table, past the import checks.
            TestDb.Execute("UPDATE T_ReceivingAreas SET rcaType = NULL, rcaANitro = NULL, rcaAPhos = NULL, rcaB = NULL, rcaC = NULL");
            LoggingClass log;
            // The text export still writes the line while counting it as failed.
            Assert.Single(Run.Export(Make, period, out log));
            Assert.Equal(1, log.getCounter("ReceivingAreas").FailedCount);
            UWWTD_DataUWWTD_Report report = Run.ExportXml(Make, period, out log);
            Assert.Equal("ATSA1", Assert.Single(report.ReceivingAreas).rcaCode);
            // The XML export also includes the area and logs exactly one error for it.
            Assert.Equal("ERROR\tReceivingAreas\tRcaID ATSA1: No designation criteria specified", Run.Errors(log));
        }

        [Fact]
        public void TextExportLetsAnArt54AreaWithoutCriteriaPassButNotANormalArea()
        {
            DataRow period = TestDb.ResetWithPeriod();
            // Both lines have criteria A turned off, and Sa already has fields 13 and 14 as N.
            // Type A54 passes; type NA fails.
            Run.Import(Make, period, Rca(2, "AT54", 4, "A54", 11, "N", 12, "N"), Rca(2, "ATNA", 4, "NA", 11, "N", 12, "N"));
            LoggingClass log;
            Run.Export(Make, period, out log);
            Assert.Equal(1, log.getCounter("ReceivingAreas").SuccessCount);
            Assert.Equal(1, log.getCounter("ReceivingAreas").FailedCount);
            Assert.Equal("ERROR\tReceivingAreas\tRcaID ATNA: No designation criteria specified", Run.Errors(log));
        }

        [Fact]
        public void TextExportLogsAFailingFieldUnderTheAreasOwnCode()
        {
            DataRow period = TestDb.ResetWithPeriod();
            Run.Import(Make, period, Sa);
            TestDb.Execute("UPDATE T_ReceivingAreas SET rcaState = NULL");
            LoggingClass log;
            Run.Export(Make, period, out log);
            // The error names the area by its code instead of by a line number.
            Assert.Contains("ERROR\tReceivingAreas\trca : ATSA1 - rcaState is Master Data", log.Lines);
        }

        [Fact]
        public void CriterionCNeedsTheOtherDirectivesDateOnTextImportAndExport()
        {
            DataRow period = TestDb.ResetWithPeriod();
            // Both lines set criterion C with a relevant directive and a directive ID. Only the
            // first gives that directive's date in field 37.
            string dated = Rca(2, "ATC1", 14, "Y", 15, "Bathing water", 36, "BW-1", 37, "2/15/2006 12:00:00 AM");
            string undated = Rca(2, "ATC2", 14, "Y", 15, "Bathing water", 36, "BW-2");
            const string Error = "ERROR\tReceivingAreas\tRcaID ATC2: rcaCDateOtherSpecified is Master Data - rcaC is Set";
            LoggingClass log = Run.Import(Make, period, dated, undated);
            Assert.Equal(1, log.getCounter("ReceivingAreas").SuccessCount);
            Assert.Equal(1, log.getCounter("ReceivingAreas").FailedCount);
            // The undated line fails with a single error that names the area.
            Assert.Equal(Error, Run.Errors(log));
            string[] lines = Run.Export(Make, period, out log);
            // Both lines come back, so the undated line was stored although its import counted as
            // failed.
            Assert.Equal(new[] { dated, undated }, lines);
            Assert.Equal(1, log.getCounter("ReceivingAreas").SuccessCount);
            Assert.Equal(1, log.getCounter("ReceivingAreas").FailedCount);
            Assert.Equal(Error, Run.Errors(log));
        }
    }
}
