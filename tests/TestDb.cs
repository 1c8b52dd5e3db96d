using System.Data;
using System.Diagnostics;
using System.IO;
using at.zenterix.uwwtd2008.components;
using at.zenterix.uwwtd2008.DataAccess;

namespace at.zenterix.uwwtd2008.tests
{
    /// <summary>
    /// Makes the database beside the tests anew from the schema, with a reporter and a report
    /// period in it.
    /// </summary>
    static class TestDb
    {
        public const string DbFile = "Uwwtd2009.db";

        public static void Reset()
        {
            // The windows of the test before are finalized now, while no window is being made:
            // libgdiplus can crash when a font is freed on the finalizer thread meanwhile.
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            // The database is made anew before the factory is first used: it reads the reporters.
            File.Delete(DbFile);
            ProcessStartInfo psi = new ProcessStartInfo("sqlite3", DbFile + " \".read schema.sql\"");
            psi.UseShellExecute = false;
            Process.Start(psi).WaitForExit();
            UWWTDBaseCtrl.CurrentRep = null;
            DataAccessFactory.Instance.initReporters();
        }

        public static void Execute(string sql, params object[] values)
        {
            DataAccessFactory f = DataAccessFactory.Instance;
            IDbConnection conn = f.GetConnection();
            try
            {
                IDbCommand cmd = f.CreateCommand(sql, conn);
                foreach (object v in values)
                {
                    cmd.Parameters.Add(f.CreateParameter("p", v is int ? DbType.Int32 : DbType.String, 0, "p", v));
                }
                cmd.ExecuteNonQuery();
            }
            finally
            {
                conn.Close();
            }
        }

        public static object Scalar(string sql)
        {
            DataAccessFactory f = DataAccessFactory.Instance;
            IDbConnection conn = f.GetConnection();
            try
            {
                return f.CreateCommand(sql, conn).ExecuteScalar();
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Every row of the report's data tables as text, to compare two databases.
        /// </summary>
        public static string Dump()
        {
            System.Text.StringBuilder text = new System.Text.StringBuilder();
            DataAccessFactory f = DataAccessFactory.Instance;
            IDbConnection conn = f.GetConnection();
            try
            {
                foreach (string table in new[] { "T_ReceivingAreas", "T_BigCity", "T_Agglomerations", "T_UWWTPS", "T_UWWTP_AGGLO", "T_DischargePoints", "T_Industries", "T_MSLevel" })
                {
                    IDataReader rdr = f.CreateCommand("SELECT * FROM " + table, conn).ExecuteReader();
                    while (rdr.Read())
                    {
                        text.Append(table);
                        for (int i = 0; i < rdr.FieldCount; i++) text.Append("|" + rdr[i]);
                        text.AppendLine();
                    }
                    rdr.Close();
                }
            }
            finally
            {
                conn.Close();
            }
            return text.ToString();
        }

        /// <summary>
        /// Stores the reporter of the member state, with the en-US culture.
        /// </summary>
        public static void AddReporter(string state)
        {
            Execute("INSERT INTO T_Reporter (rptMState, rptMStateKey, rptMStateWert, rptFormRA, rptCulture) " +
                "SELECT lovID, lovKey, lovWert, -1, 'en-US' FROM T_LOV WHERE lovName = 'MS' AND lovKey = ?", state);
        }

        /// <summary>
        /// A fresh database with the reporter of the member state and one report period; returns
        /// the period's row of the reporter data set, as the interfaces get it.
        /// </summary>
        public static DataRow ResetWithPeriod(string state = "AT", string repCode = "AT2008")
        {
            Reset();
            AddReporter(state);
            return AddPeriod(repCode);
        }

        /// <summary>
        /// Adds a report period of the first reporter and returns its row, as ResetWithPeriod.
        /// </summary>
        public static DataRow AddPeriod(string repCode)
        {
            Execute("INSERT INTO T_ReportPeriod (rptID, repCode, repReportedPeriod, repSituationAt) VALUES (1, ?, '2008', '2008-12-31 00:00:00.000')", repCode);
            DataAccessFactory.Instance.initReporters();
            return DataAccessFactory.Instance.getRepPeridodforRepID(DataAccessFactory.Instance.getRepIDforReportCode(repCode));
        }
    }
}
