/*
 * Checks two failure cases of DataAccessFactory. An adapter update over a row changed in the
 * database since the fill must throw DBConcurrencyException, and initReporters must throw once the
 * extra period row exists.
 */
using System.Data;
using at.zenterix.uwwtd2008.DataAccess;
using Xunit;

namespace at.zenterix.uwwtd2008.tests
{
    public class DataAccessFactoryTests
    {
        [Fact]
        public void ARowChangedMeanwhileAndAPeriodWithoutReporterAreNotPassedOverSilently()
        {
            TestDb.ResetWithPeriod();
            DataAccessFactory f = DataAccessFactory.Instance;
            IDbConnection conn = f.GetConnection();
            try
            {
                DataSet ds = new DataSet();
                IDbDataAdapter da = f.CreateFullDataAdapter(f.CreateCommand("select * from T_ReportPeriod", conn));
                f.FillDataAdapter(da, ds, "T_ReportPeriod");
                // The direct UPDATE after the fill makes the DataSet row stale, so its original
                // values no longer match the stored row.
                TestDb.Execute("UPDATE T_ReportPeriod SET repReportedPeriod = '2009'");
                ds.Tables["T_ReportPeriod"].Rows[0]["repReportedPeriod"] = "2010";
                Assert.Throws<DBConcurrencyException>(() => f.UpdateDataAdapter(da, ds, "T_ReportPeriod"));
            }
            finally
            {
                // The connection is closed even when the expected exception assertion fails.
                conn.Close();
            }

            TestDb.Execute("INSERT INTO T_ReportPeriod (rptID, repCode) VALUES (99, 'AT2010')");
            Assert.ThrowsAny<System.Exception>(() => f.initReporters());
        }
    }
}
