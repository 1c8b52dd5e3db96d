/*
 * Loading period 1 from a fresh database gives its ID and its reporter's state key and name. An
 * unknown ID throws.
 */
using System;
using at.zenterix.uwwtd2008.Items;
using Xunit;

namespace at.zenterix.uwwtd2008.tests
{
    public class ReportPeriodTests
    {
        [Fact]
        public void LoadsThePeriodWithItsReporterAndRefusesAnUnknownId()
        {
            TestDb.ResetWithPeriod();
            ReportPeriod rep = ReportPeriod.LoadReportPeriod(1);
            Assert.Equal(1, rep.RepID);
            Assert.Equal("AT", rep.Reporter.State.Key);
            Assert.Equal("Austria", rep.Reporter.State.Value);
            // Only period 1 exists.
            Assert.Throws<ArgumentOutOfRangeException>(() => ReportPeriod.LoadReportPeriod(2));
        }
    }
}
