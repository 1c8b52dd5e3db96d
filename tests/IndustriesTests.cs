/*
 * Round-trips industry records through text and XML into a reset period and checks the rules the
 * import enforces. Unlike the other interfaces, InterfaceIndustries also takes the reporter row.
 * So Make first finds the period's parent reporter and returns a factory that carries it to the
 * Run helpers.
 */
using System;
using System.Data;
using at.zenterix.uwwtd2008.DataAccess;
using at.zenterix.uwwtd2008.Items;
using at.zenterix.uwwtd2008.xml;
using Xunit;

namespace at.zenterix.uwwtd2008.tests
{
    public class IndustriesTests
    {
        /// <summary>
        /// The plant code ATIND01 and the branch 6 are the values the failure test replaces. The
        /// export must reproduce the whole line unchanged.
        /// </summary>
        internal const string Line = "AT2008\tAT\tATIND01\tDairy\t6\t50000\tY\t12/31/2005 12:00:00 AM";

        static Func<IDbConnection, IDbTransaction, InterfaceIndustries> Make(DataRow period)
        {
            // GetParentRow follows the named DataRelation from the period row to its reporter, and
            // it returns null if no reporter row is linked.
            DataRow reporter = period.GetParentRow("T_ReporterT_ReportPeriod");
            return (c, t) => new InterfaceIndustries(c, t, Run.Conv, reporter);
        }

        static UWWTD_DataUWWTD_ReportIndustry Industry(string state, string code, string branch)
        {
            return new UWWTD_DataUWWTD_ReportIndustry
            {
                indState = state, indCodePlant = code, indNamePlant = "Dairy", indBranch = branch,
                indOrganicLoad = 50000, indOrganicLoadSpecified = true, indConditions = true, indConditionsSpecified = true,
                indDateCompiliance = new DateTime(2005, 12, 31), indDateCompilianceSpecified = true
            };
        }

        [Fact]
        public void TextImportThenExportGivesTheSameLine()
        {
            DataRow period = TestDb.ResetWithPeriod();
            LoggingClass log = Run.Import(Make(period), period, Line);
            Assert.Equal("", Run.Errors(log));
            Assert.Equal(1, log.getCounter("Industries").SuccessCount);
            string[] lines = Run.Export(Make(period), period, out log);
            Assert.Equal(new[] { Line }, lines);
            Assert.Equal("", Run.Errors(log));
        }

        [Fact]
        public void XmlImportThenExportGivesTheSameIndustry()
        {
            DataRow period = TestDb.ResetWithPeriod();
            var industries = new[] { Industry("1", "ATIND01", "6") };
            LoggingClass log = Run.ImportXml(Make(period), period, industries);
            Assert.Equal("", Run.Errors(log));
            UWWTD_DataUWWTD_Report report = Run.ExportXml(Make(period), period, out log);
            Assert.Equal("", Run.Errors(log));
            Assert.Equal(Run.Xml(industries), Run.Xml(report.Industries));
        }

        [Fact]
        public void EachBrokenRuleIsCountedAsAFailure()
        {
            DataRow period = TestDb.ResetWithPeriod();
            // The tabs in the branch replacement make sure only the field holding exactly 6
            // changes, leaving 50000 and the date intact.
            LoggingClass log = Run.Import(Make(period), period,
                Line.Replace("ATIND01", "DEIND01"),
                Line.Replace("\t6\t", "\t99\t"),
                Line.Replace("ATIND01", ""),
                Line);
            // Three lines each break one rule, and the unchanged last line is the only success.
            Assert.Equal(1, log.getCounter("Industries").SuccessCount);
            Assert.Equal(3, log.getCounter("Industries").FailedCount);
            Assert.Contains("ERROR\tIndustries\tline: 1 - indCodePlant (DEIND01) does not start with AT", log.Lines);
            Assert.Contains("ERROR\tIndustries\tline: 2 - indBranch has incorrect value for 'BRANCH' (99)", log.Lines);
            Assert.Contains("ERROR\tIndustries\tline: 3 - indCodePlant is Master Data", log.Lines);

            // The XML import runs the same rules on the fields it reads by name.
            log = Run.ImportXml(Make(period), period, new[] { Industry("1", "DEIND02", "99") });
            // One record with both a foreign code and an unknown branch counts once as failed but
            // logs both messages, without line numbers.
            Assert.Equal(1, log.getCounter("Industries").FailedCount);
            Assert.Contains("ERROR\tIndustries\tindCodePlant (DEIND02) does not start with AT", log.Lines);
            Assert.Contains("ERROR\tIndustries\tindBranch has incorrect value for 'BRANCH' (99)", log.Lines);
        }
    }
}
