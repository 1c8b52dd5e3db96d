/*
 * Holds a report period's id with its reporter and loads both by joining T_ReportPeriod to
 * T_Reporter. LoadReportPeriod takes a connection from DataAccessFactory and runs one query with
 * one parameter. Its finally blocks close the reader and the connection even when the period is
 * not found.
 */
using System;
using System.Data;
using at.zenterix.uwwtd2008.DataAccess;

namespace at.zenterix.uwwtd2008.Items
{
    /// <summary>
    /// The report period the screens and the interfaces work on, with its reporter.
    /// </summary>
    public class ReportPeriod
    {
        private long repID;
        private Reporter reporter;

        public ReportPeriod(long repID, Reporter reporter)
        {
            this.repID = repID;
            this.reporter = reporter;
        }

        public long RepID
        {
            get { return repID; }
        }

        public Reporter Reporter
        {
            get { return reporter; }
        }

        /// <summary>
        /// Reads the T_ReportPeriod row with the given id and its reporter; an id that is not
        /// stored throws ArgumentOutOfRangeException.
        /// </summary>
        public static ReportPeriod LoadReportPeriod(long repID)
        {
            DataAccessFactory factory = DataAccessFactory.Instance;
            IDbConnection conn = factory.GetConnection();
            try
            {
                IDbCommand cmd = factory.CreateCommand("SELECT r.rptID, r.rptMStateKey, r.rptMStateWert FROM T_ReportPeriod p " +
                    "INNER JOIN T_Reporter r ON p.rptID = r.rptID WHERE p.repID = ?", conn);
                // The long id is cast to int for an Int32 parameter; the ? placeholder is filled
                // by position, not by the parameter's name.
                cmd.Parameters.Add(factory.CreateParameter("@repID", DbType.Int32, 0, "repID", (int)repID));
                IDataReader rdr = cmd.ExecuteReader();
                try
                {
                    // Only the first row is read; the inner join gives no row when the period or
                    // its reporter row is absent, and both cases throw.
                    if (!rdr.Read())
                    {
                        throw new ArgumentOutOfRangeException("repID", repID, "Report period not found");
                    }
                    // Convert.ToInt64 takes whatever numeric type the provider returns for rptID;
                    // a DBNull state column becomes null.
                    Reporter reporter = new Reporter(Convert.ToInt64(rdr["rptID"]),
                        rdr["rptMStateKey"] as string, rdr["rptMStateWert"] as string);
                    return new ReportPeriod(repID, reporter);
                }
                finally
                {
                    rdr.Close();
                }
            }
            finally
            {
                conn.Close();
            }
        }
    }
}
