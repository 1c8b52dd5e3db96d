/*
 * Tests the member-state level interface on a fresh database with one report period. A text line
 * or an XML object is imported and then exported, and the result must equal the input. Missing
 * data must be counted and logged. Each run builds the interface anew for the period's reporter.
 */
using System;
using System.Data;
using at.zenterix.uwwtd2008.DataAccess;
using at.zenterix.uwwtd2008.Items;
using at.zenterix.uwwtd2008.xml;
using Xunit;

namespace at.zenterix.uwwtd2008.tests
{
    public class MemberStateTests
    {
        /// <summary>
        /// Matches an exported line only after Run.Export has removed its last field, so it holds
        /// every field except that one.
        /// </summary>
        internal const string Line = "AT\tAT2008\t1000\t1.5\t2.5\t3.5\t4.5\t5.5\t6.5\t7.5\t8.5\tremarks\t10\tY\tN\tY\texplain";

        static Func<IDbConnection, IDbTransaction, InterfaceMemberState> Make(DataRow period)
        {
            // The reporter is the period's parent row through the "T_ReporterT_ReportPeriod"
            // relation.
            DataRow reporter = period.GetParentRow("T_ReporterT_ReportPeriod");
            // A delegate, so each Run call builds its own interface on the connection and
            // transaction that With opens.
            return (c, t) => new InterfaceMemberState(c, t, Run.Conv, reporter);
        }

        [Fact]
        public void TextImportThenExportGivesTheSameLine()
        {
            DataRow period = TestDb.ResetWithPeriod();
            LoggingClass log = Run.Import(Make(period), period, Line);
            Assert.Equal("", Run.Errors(log));
            Assert.Equal(1, log.getCounter("MemberState").SuccessCount);
            string[] lines = Run.Export(Make(period), period, out log);
            Assert.Equal(new[] { Line }, lines);
            Assert.Equal("", Run.Errors(log));
        }

        [Fact]
        public void XmlImportThenExportGivesTheSameData()
        {
            DataRow period = TestDb.ResetWithPeriod();
            // Each value has its Specified flag set, so XmlSerializer writes it and the final
            // string comparison covers it.
            var msl = new UWWTD_DataUWWTD_ReportMSLevel
            {
                mslSludgeProduction = 1000, mslSludgeProductionSpecified = true,
                mslDischargePipelines = 1.5m, mslDischargePipelinesSpecified = true,
                mslDischargeOthers = 3.5m, mslDischargeOthersSpecified = true,
                mslReuseSoilAgriculture = 4.5m, mslReuseSoilAgricultureSpecified = true,
                mslDisposalLandfill = 6.5m, mslDisposalLandfillSpecified = true,
                mslDisposalIncineration = 7.5m, mslDisposalIncinerationSpecified = true,
                mslRemarks = "remarks", mslWWReusePerc = 10, mslWWReusePercSpecified = true,
                mslWWReuseAgri = true, mslWWReuseAgriSpecified = true, mslWWReuseInd = false, mslWWReuseIndSpecified = true,
                mslWWReuseExplain = "explain"
            };
            LoggingClass log = Run.ImportXml(Make(period), period, msl);
            Assert.Equal("", Run.Errors(log));
            UWWTD_DataUWWTD_Report report = Run.ExportXml(Make(period), period, out log);
            Assert.Equal("", Run.Errors(log));
            Assert.Equal(Run.Xml(msl), Run.Xml(report.MSLevel));
        }

        [Fact]
        public void MissingDataIsReported()
        {
            DataRow period = TestDb.ResetWithPeriod();
            // A null collection counts as one failure and logs an error instead of throwing.
            LoggingClass log = Run.ImportXml(Make(period), period, null);
            Assert.Equal(1, log.getCounter("MemberState").FailedCount);
            Assert.Contains("ERROR\tMemberState\tNo Memberstate Level Data available!!", log.Lines);

            // Nothing was imported, so the export also fails once.
            Run.ExportXml(Make(period), period, out log);
            Assert.Equal(1, log.getCounter("MemberState").FailedCount);
            Assert.Contains("ERROR\tMemberState\tNo Memberstate Level Data Present", log.Lines);

            // Missing sludge production is only noted.
            log = Run.Import(Make(period), period, Line.Replace("\t1000\t", "\t\t"));
            // Replacing "\t1000\t" empties the sludge production field, yet the line still counts
            // as a success with only an INFO entry.
            Assert.Equal(1, log.getCounter("MemberState").SuccessCount);
            Assert.Contains("INFO\tMemberState\tline: 1 - mslSludgeProduction is not present", log.Lines);
        }
    }
}
