/*
 * Runs an interface class against the test database the way the program does. With opens a
 * connection and begins one transaction, then builds the interface through the make delegate and
 * gives it a fresh LoggingClass. It runs the action and commits, closing the connection either
 * way, and returns the log. Import and Export pass text through in-memory streams, while ImportXml
 * and ExportXml pass objects. Xml and Errors turn results into strings that the tests compare.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using at.zenterix.uwwtd2008.DataAccess;
using at.zenterix.uwwtd2008.Items;
using at.zenterix.uwwtd2008.xml;
using System.Xml.Serialization;

namespace at.zenterix.uwwtd2008.tests
{
    /// <summary>
    /// Runs an interface class on the test database, in one transaction as the program does,
    /// with the en-US converter.
    /// </summary>
    static class Run
    {
        /// <summary>
        /// Shared by every test, so numbers and dates in the test lines are written in en-US form.
        /// </summary>
        public static readonly DataFormatConverter Conv = new DataFormatConverter("en-US");

        public static LoggingClass Import<T>(Func<IDbConnection, IDbTransaction, T> make, DataRow period, params string[] lines) where T : InterfaceBase
        {
            // The lines are joined with "\r\n" and no break follows the last one, so the reader
            // sees exactly the given lines.
            return With(make, i => i.importData(new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(string.Join("\r\n", lines)))), period));
        }

        /// <summary>
        /// Exports the period and returns the lines without their last field, the export date.
        /// </summary>
        public static string[] Export<T>(Func<IDbConnection, IDbTransaction, T> make, DataRow period, out LoggingClass log) where T : InterfaceBase
        {
            // Created outside the action so its bytes can still be read after With has closed the
            // connection.
            MemoryStream ms = new MemoryStream();
            log = With(make, i =>
            {
                StreamWriter wr = new StreamWriter(ms);
                i.exportData(wr, period);
                // The writer is never disposed, so without this flush buffered text would be
                // missing from the stream.
                wr.Flush();
            });
            // Any leading byte order mark is removed so the first line compares equal to a plain
            // string.
            string text = Encoding.UTF8.GetString(ms.ToArray()).TrimStart('\uFEFF');
            // Splits on CRLF or LF and drops empty lines, then cuts each line at its last tab, for
            // example "a\tb\t2009" becomes "a\tb". A line with no tab would give -1 here and make
            // Substring throw.
            return text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries)
                .Select(l => l.Substring(0, l.LastIndexOf('\t'))).ToArray();
        }

        public static LoggingClass ImportXml<T>(Func<IDbConnection, IDbTransaction, T> make, DataRow period, object collection) where T : InterfaceBase
        {
            return With(make, i => i.importXML(collection, period));
        }

        public static UWWTD_DataUWWTD_Report ExportXml<T>(Func<IDbConnection, IDbTransaction, T> make, DataRow period, out LoggingClass log) where T : InterfaceBase
        {
            UWWTD_DataUWWTD_Report report = new UWWTD_DataUWWTD_Report();
            log = With(make, i => i.exportXML(report, period));
            return report;
        }

        /// <summary>
        /// The XML that XmlSerializer writes for the object, to compare what was imported with
        /// what is exported.
        /// </summary>
        public static string Xml(object o)
        {
            StringWriter wr = new StringWriter();
            new XmlSerializer(o.GetType()).Serialize(wr, o);
            return wr.ToString();
        }

        /// <summary>
        /// If make or the action throws, Commit is skipped and the exception propagates after the
        /// connection is closed, so no log is returned.
        /// </summary>
        public static LoggingClass With<T>(Func<IDbConnection, IDbTransaction, T> make, Action<T> action) where T : InterfaceBase
        {
            LoggingClass log = new LoggingClass();
            IDbConnection conn = DataAccessFactory.Instance.GetConnection();
            try
            {
                IDbTransaction trans = conn.BeginTransaction();
                T i = make(conn, trans);
                i.Logger = log;
                action(i);
                trans.Commit();
            }
            finally
            {
                conn.Close();
            }
            return log;
        }

        public static string Errors(LoggingClass log)
        {
            // Gives "" when no line starts with the ERROR level, which is what the tests compare
            // against.
            return string.Join("\n", log.Lines.Where(l => l.StartsWith(LoggingLevel.ERROR)));
        }
    }
}
