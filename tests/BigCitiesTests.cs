/*
 * Round-trips big-city dischargers through XML import and export in a reset period, using the same
 * Run helpers as the other interface tests. It checks which cities the export keeps and which it
 * refuses.
 */
using System.Data;
using at.zenterix.uwwtd2008.DataAccess;
using at.zenterix.uwwtd2008.Items;
using at.zenterix.uwwtd2008.xml;
using Xunit;

namespace at.zenterix.uwwtd2008.tests
{
    public class BigCitiesTests
    {
        static InterfaceBigCities Make(IDbConnection c, IDbTransaction t) { return new InterfaceBigCities(c, t, Run.Conv); }

        static UWWTD_DataUWWTD_ReportBigCityDischarger City(string id, string country, string name)
        {
            return new UWWTD_DataUWWTD_ReportBigCityDischarger { bigCityID = id, bigCountryCode = country, bigCity = name };
        }

        [Fact]
        public void XmlImportTwiceThenExportGivesTheCitiesOfTheStateOnce()
        {
            DataRow period = TestDb.ResetWithPeriod();
            var cities = new[] { City("ATBC1", "AT", "Vienna"), City("ATBC2", "AT", "Graz") };
            Run.ImportXml(Make, period, cities);
            // The second import repeats Graz and adds a German city. The export must still list
            // only the two AT cities, each once and in their first order, with two successes.
            LoggingClass log = Run.ImportXml(Make, period, new[] { cities[1], City("DEBC1", "DE", "Berlin") });
            Assert.Equal("", Run.Errors(log));
            UWWTD_DataUWWTD_Report report = Run.ExportXml(Make, period, out log);
            Assert.Equal("", Run.Errors(log));
            Assert.Equal(2, log.getCounter("BigCities").SuccessCount);
            Assert.Equal(Run.Xml(cities), Run.Xml(report.BigCityDischargers));
        }

        [Fact]
        public void ForeignCodeAndMissingNameFailOnExport()
        {
            DataRow period = TestDb.ResetWithPeriod();
            // Both records are imported without checking the import log. The rules are checked on
            // export, where the DE1 code and the missing name each fail once.
            Run.ImportXml(Make, period, new[] { City("DE1", "AT", "Vienna"), City("ATBC2", "AT", null) });
            LoggingClass log;
            Run.ExportXml(Make, period, out log);
            Assert.Equal(2, log.getCounter("BigCities").FailedCount);
            Assert.Equal(0, log.getCounter("BigCities").SuccessCount);
            Assert.Contains("ERROR\tBigCities\tbigCityID (DE1) does not start with AT", log.Lines);
            Assert.Contains("ERROR\tBigCities\tbigCity is Master Data", log.Lines);
        }
    }
}
