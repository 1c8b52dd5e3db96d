/*
 * Tests the discharge point interface. Text and XML records are imported into a period that
 * already holds plant ATTP001 and receiving area ATRCA1, which they refer to, then exported and
 * compared with the input. Export writes through a StreamWriter into memory and blanks the export
 * date column, so a whole line can be compared with Line, which leaves that column empty. Field
 * builds variants of Line with one column replaced, and the failure tests combine such variants to
 * break one rule per line.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using at.zenterix.uwwtd2008.DataAccess;
using at.zenterix.uwwtd2008.Items;
using at.zenterix.uwwtd2008.xml;
using Xunit;

namespace at.zenterix.uwwtd2008.tests
{
    public class DischargePointTests
    {
        // The export date is column 22, in the middle of the line: the reference dates follow it.
        const int ExportDateColumn = 22;
        const string Date = "12/31/2007 12:00:00 AM";
        /// <summary>
        /// Index 2 holds the plant code, 3 the point code, 8 the water body type, 9 irrigation and
        /// 11 the receiving area. The other tests replace exactly these indexes.
        /// </summary>
        internal static readonly string Line = string.Join("\t", "1", "AT2008", "ATTP001", "ATDP001", "Outlet", "AT", "48.1", "16.4", "FW", "IRR", "SA",
            "ATRCA1", "1", "ATWB1", "0", "1", "0", "GW1", "Danube", "SU1", "ATRBD", "remarks", "",
            Date, "1/15/2008 12:00:00 AM", "2/15/2008 12:00:00 AM", "3/15/2008 12:00:00 AM", "4/15/2008 12:00:00 AM");

        static InterfaceDischargePoint Make(IDbConnection c, IDbTransaction t) { return new InterfaceDischargePoint(c, t, Run.Conv); }

        /// <summary>
        /// Every point in these tests links plant ATTP001 and area ATRCA1, so both are stored in
        /// period 1 first.
        /// </summary>
        static DataRow PeriodWithPlantAndArea()
        {
            DataRow period = TestDb.ResetWithPeriod();
            AddPlantAndArea(1);
            return period;
        }

        static void AddPlantAndArea(int repID)
        {
            // The repID parameter lets the same codes exist in two periods, which the own-period
            // test needs.
            TestDb.Execute("INSERT INTO T_UWWTPS (repID, uwwCode, uwwName) VALUES (?, 'ATTP001', 'Simmering')", repID);
            TestDb.Execute("INSERT INTO T_ReceivingAreas (repID, rcaCode, rcaName) VALUES (?, 'ATRCA1', 'Danube')", repID);
        }

        /// <summary>
        /// The exported lines with the export date blanked out.
        /// </summary>
        static string[] Export(DataRow period, out LoggingClass log)
        {
            MemoryStream ms = new MemoryStream();
            // The writer is flushed so that all text reaches the stream before it is read.
            log = Run.With(Make, i => { StreamWriter wr = new StreamWriter(ms); i.exportData(wr, period); wr.Flush(); });
            // A leading byte order mark is stripped and lines are split on CRLF or LF with blank
            // entries dropped. Then the export date column of each line is emptied.
            return Encoding.UTF8.GetString(ms.ToArray()).TrimStart('\uFEFF').Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries)
                .Select(l => { string[] f = l.Split('\t'); f[ExportDateColumn] = ""; return string.Join("\t", f); }).ToArray();
        }

        static string Field(string line, int column, string value)
        {
            // Splitting and rejoining keeps every other column as it was, empty ones included, and
            // calls can be nested to replace two columns.
            string[] f = line.Split('\t');
            f[column] = value;
            return string.Join("\t", f);
        }

        [Fact]
        public void TextImportThenExportGivesTheSameLine()
        {
            DataRow period = PeriodWithPlantAndArea();
            LoggingClass log = Run.Import(Make, period, Line);
            Assert.Equal("", Run.Errors(log));
            Assert.Equal(1, log.getCounter("DischargePoint").SuccessCount);
            // Export counts one success again, so the stored point passes the export rules too.
            Assert.Equal(new[] { Line }, Export(period, out log));
            Assert.Equal("", Run.Errors(log));
            Assert.Equal(1, log.getCounter("DischargePoint").SuccessCount);
        }

        [Fact]
        public void XmlImportThenExportGivesTheSamePoints()
        {
            DataRow period = PeriodWithPlantAndArea();
            // Only the first point sets its optional dates and coordinates, so the comparison also
            // covers a point where they are absent.
            var points = new[] {
                new UWWTD_DataUWWTD_ReportDischargePoint
                {
                    dcpState = "1", uwwID = "ATTP001", dcpCode = "ATDP001", dcpName = "Outlet", dcpNUTS = "AT",
                    dcpLatitude = 48.1m, dcpLatitudeSpecified = true, dcpLongitude = 16.4m, dcpLongitudeSpecified = true,
                    dcpWaterBodyType = "FW", dcpTypeOfReceivingArea = "SA", rcaID = "ATRCA1", dcpSurfaceWaters = "1",
                    dcpWaterbodyID = "ATWB1", dcpWaterBodyReferenceDate = new DateTime(2008, 1, 15), dcpWaterBodyReferenceDateSpecified = true,
                    dcpNotAffect = "0", dcpMSProvide = "1", dcpCOMAccept = "0", dcpGroundWater = "GW1",
                    dcpReceivingWater = "Danube", dcpReceivingWaterReferenceDate = new DateTime(2008, 3, 15), dcpReceivingWaterReferenceDateSpecified = true,
                    dcpWFDSubUnit = "SU1", dcpWFDRBD = "ATRBD", dcpWFDRBDReferenceDate = new DateTime(2007, 12, 31), dcpWFDRBDReferenceDateSpecified = true,
                    dcpRemarks = "remarks"
                },
                // A point on land has no type of receiving area and no receiving area.
                new UWWTD_DataUWWTD_ReportDischargePoint
                {
                    dcpState = "1", uwwID = "ATTP001", dcpCode = "ATDP002", dcpName = "Field",
                    dcpWaterBodyType = "LF", dcpIrrigation = "INF", dcpSurfaceWaters = "0"
                } };
            LoggingClass log = Run.ImportXml(Make, period, points);
            Assert.Equal("", Run.Errors(log));
            Assert.Equal(2, log.getCounter("DischargePoint").SuccessCount);
            UWWTD_DataUWWTD_Report report = Run.ExportXml(Make, period, out log);
            Assert.Equal("", Run.Errors(log));
            Assert.Equal(Run.Xml(points), Run.Xml(report.DischargePoints));
        }

        [Fact]
        public void TextImportLinksThePlantAndAreaOfItsOwnPeriod()
        {
            PeriodWithPlantAndArea();
            // AddPeriod creates AT2010 as repID 2, and it receives the same plant and area codes,
            // so the codes alone cannot tell the periods apart.
            DataRow period = TestDb.AddPeriod("AT2010");
            AddPlantAndArea(2);
            // Replacing AT2008 in field 1 moves the record into the new period.
            Run.Import(Make, period, Line.Replace("AT2008", "AT2010"));
            // The count is 1 only if the point, its plant and its area all have repID 2.
            Assert.Equal(1, Convert.ToInt32(TestDb.Scalar("SELECT COUNT(*) FROM T_DischargePoints d JOIN T_UWWTPS u ON d.uwwID = u.uwwID " +
                "JOIN T_ReceivingAreas r ON d.rcaID = r.rcaID WHERE d.repID = 2 AND u.repID = 2 AND r.repID = 2")));
        }

        [Fact]
        public void TextExportCountsPointsWithoutReceivingAreaUnderDCPWithoutRA()
        {
            DataRow period = PeriodWithPlantAndArea();
            // The second point, ATDP002, has an empty receiving area at index 11.
            Run.Import(Make, period, Line, Field(Field(Line, 3, "ATDP002"), 11, ""));
            LoggingClass log;
            Export(period, out log);
            Assert.Equal(1, log.getCounter("DCPWithoutRA").FailedCount);
            // Both points are still exported, while the one without an area is also counted as
            // failed under DCPWithoutRA.
            Assert.Equal(2, log.getCounter("DischargePoint").SuccessCount);
        }

        [Fact]
        public void EachBrokenRuleIsCountedAsAFailure()
        {
            DataRow period = PeriodWithPlantAndArea();
            LoggingClass log = Run.Import(Make, period,
                Field(Line, 3, "DEDP001"),
                Field(Field(Line, 3, "ATDP002"), 9, "XX"),
                Field(Field(Line, 3, "ATDP003"), 2, ""),
                Field(Field(Line, 3, "ATDP004"), 8, ""),
                Field(Field(Line, 3, "ATDP005"), 11, "ATRCA9"),
                Field(Line, 3, "ATDP006"));
            Assert.Equal(1, log.getCounter("DischargePoint").SuccessCount);
            Assert.Equal(5, log.getCounter("DischargePoint").FailedCount);
            Assert.Contains("ERROR\tDischargePoint\tline: 1 - dcpCode for this reporter should start with AT", log.Lines);
            // The irrigation message continues with the allowed values, so it is searched for in
            // the joined error text rather than matched as a whole line.
            Assert.Contains("ERROR\tDischargePoint\tline: 2 - dcpIrrigation has incorrect value for 'LAND' (XX); Allowed: ", Run.Errors(log));
            Assert.Contains("ERROR\tDischargePoint\tline: 3 - uwwID is Master Data", log.Lines);
            Assert.Contains("ERROR\tDischargePoint\tline: 4 - dcpWaterBodyType is Master Data", log.Lines);
            // An unknown area is reported without a line number, unlike the field checks.
            Assert.Contains("ERROR\tDischargePoint\tReceiving Area ATRCA9 could not be found", log.Lines);

            // The XML import flags a plant or receiving area that is not in the period.
            var point = new UWWTD_DataUWWTD_ReportDischargePoint
            {
                dcpState = "1", uwwID = "ATTP009", dcpCode = "ATDP007", dcpWaterBodyType = "FW", dcpSurfaceWaters = "1",
                dcpTypeOfReceivingArea = "SA", rcaID = "ATRCA9"
            };
            log = Run.ImportXml(Make, period, new[] { point });
            // The single record counts as one failure although both of its missing references are
            // logged.
            Assert.Equal(1, log.getCounter("DischargePoint").FailedCount);
            Assert.Contains("ERROR\tDischargePoint\tuwwID \"ATTP009\" could not be found", log.Lines);
            Assert.Contains("ERROR\tDischargePoint\trcaID \"ATRCA9\" could not be found", log.Lines);
        }
    }
}
