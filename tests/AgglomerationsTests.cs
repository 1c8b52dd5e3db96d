using System.Data;
using at.zenterix.uwwtd2008.DataAccess;
using at.zenterix.uwwtd2008.Items;
using Xunit;

namespace at.zenterix.uwwtd2008.tests
{
    public class AgglomerationsTests
    {
        const string Line = "1\tAT2008\tAT001\tVienna\tAT\t48.2\t16.37\t2000000\t\tcalc\t0\t\t12/31/2005 12:00:00 AM\t99.5\tM\t0.5\tC\t0\tE\t0\t10\t90\t1\t1\tY\tN\tN\t\tC\t1\tY\tY\tN\t3\t100\t50\tremarks\t";

        [Fact]
        public void TextImportThenExportGivesTheSameLine()
        {
            DataRow period = TestDb.ResetWithPeriod();
            LoggingClass log = Run.Import((c, t) => new InterfaceAgglomerations(c, t, Run.Conv), period, Line);
            Assert.Equal("", Run.Errors(log));
            string[] lines = Run.Export((c, t) => new InterfaceAgglomerations(c, t, Run.Conv), period, out log);
            Assert.Equal(new[] { Line }, lines);
        }
    }
}
