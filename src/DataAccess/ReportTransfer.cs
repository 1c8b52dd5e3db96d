using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml.Serialization;
using at.zenterix.uwwtd2008.Items;
using at.zenterix.uwwtd2008.xml;

namespace at.zenterix.uwwtd2008.DataAccess
{
    /// <summary>
    /// Moves a report period's data out to and in from tab-separated text files (one per table
    /// class) and the XML report, through the interface classes, on one connection in one
    /// transaction. Each run checks the rows with their QA/AC rules and counts them in the
    /// LoggingClass it returns.
    /// </summary>
    internal class ReportTransfer
    {
        /// <summary>
        /// Counters that do not belong to one table; they are listed in every run's result.
        /// </summary>
        private static readonly string[] SpecialCounters = { "RAWithoutCatchment", "DCPWithoutRA", "BigCities" };

        private DataAccessFactory dataFactory = DataAccessFactory.Instance;
        private DataRow repPeriod;
        private DataRow reporter;
        private DataFormatConverter conv;

        public ReportTransfer(DataRow repPeriod)
        {
            this.repPeriod = repPeriod;
            this.reporter = repPeriod.GetParentRow("T_ReporterT_ReportPeriod");
            this.conv = new DataFormatConverter(reporter["rptCulture"] as string);
        }

        /// <summary>
        /// The text interfaces in the order that their references need on import: receiving
        /// areas, agglomerations (with their big cities), UWWTPs, their links, discharge points,
        /// industries, member-state level.
        /// </summary>
        private InterfaceBase[] TextInterfaces(IDbConnection conn, IDbTransaction trans)
        {
            return new InterfaceBase[] {
                new InterfaceReceivingAreas(conn, trans, conv),
                new InterfaceAgglomerations(conn, trans, conv),
                new InterfaceUWWTP(conn, trans, conv),
                new InterfaceUwwAgglo(conn, trans, conv),
                new InterfaceDischargePoint(conn, trans, conv),
                new InterfaceIndustries(conn, trans, conv, reporter),
                new InterfaceMemberState(conn, trans, conv, reporter) };
        }

        /// <summary>
        /// The text file of an interface class in the folder, named after its table class.
        /// </summary>
        private static string TextFile(string folder, InterfaceBase table)
        {
            return Path.Combine(folder, table.GetType().Name.Substring(9) + ".txt");
        }

        public LoggingClass ExportText(string folder)
        {
            return Run(delegate(IDbConnection conn, IDbTransaction trans, LoggingClass log)
            {
                foreach (InterfaceBase table in TextInterfaces(conn, trans))
                {
                    table.Logger = log;
                    using (StreamWriter wr = new StreamWriter(TextFile(folder, table), false, conv.FileEncoding))
                    {
                        table.exportData(wr, repPeriod);
                    }
                }
            });
        }

        /// <summary>
        /// Reads the files that the text export writes; a table whose file is missing is left out.
        /// </summary>
        public LoggingClass ImportText(string folder)
        {
            return Run(delegate(IDbConnection conn, IDbTransaction trans, LoggingClass log)
            {
                foreach (InterfaceBase table in TextInterfaces(conn, trans))
                {
                    table.Logger = log;
                    if (!File.Exists(TextFile(folder, table))) continue;
                    using (StreamReader rdr = new StreamReader(TextFile(folder, table), conv.FileEncoding))
                    {
                        table.importData(rdr, repPeriod);
                    }
                }
            });
        }

        /// <summary>
        /// Writes UWWTD_Data with one report: reporter, period and its contacts from the reporter
        /// data set, and what every interface class adds.
        /// </summary>
        public LoggingClass ExportXml(string file)
        {
            UWWTD_DataUWWTD_Report report = new UWWTD_DataUWWTD_Report();
            report.Reporter = new UWWTD_DataUWWTD_ReportReporter();
            report.Reporter.rptMStateKey = reporter["rptMStateKey"] as string;
            report.Reporter.rptMStateValue = reporter["rptMStateWert"] as string;
            report.Reporter.rptCulture = reporter["rptCulture"] as string;
            report.Reporter.rptFormRASpecified = !(reporter["rptFormRA"] is DBNull);
            if (report.Reporter.rptFormRASpecified) report.Reporter.rptFormRA = Convert.ToInt64(reporter["rptFormRA"]);
            report.ReportPeriod = new UWWTD_DataUWWTD_ReportReportPeriod();
            report.ReportPeriod.repCode = repPeriod["repCode"] as string;
            report.ReportPeriod.repVersionSpecified = repPeriod["repVersion"] is DateTime;
            if (report.ReportPeriod.repVersionSpecified) report.ReportPeriod.repVersion = (DateTime)repPeriod["repVersion"];
            if (repPeriod["repSituationAt"] is DateTime) report.ReportPeriod.repSituationAt = (DateTime)repPeriod["repSituationAt"];
            report.ReportPeriod.repReportedPeriod = repPeriod["repReportedPeriod"] as string;
            List<UWWTD_DataUWWTD_ReportContact> contacts = new List<UWWTD_DataUWWTD_ReportContact>();
            foreach (DataRow row in repPeriod.GetChildRows("T_ReportPeriodT_Contact"))
            {
                UWWTD_DataUWWTD_ReportContact contact = new UWWTD_DataUWWTD_ReportContact();
                foreach (System.Reflection.FieldInfo field in contact.GetType().GetFields())
                {
                    field.SetValue(contact, row[field.Name] as string);
                }
                contacts.Add(contact);
            }
            report.Contacts = contacts.ToArray();
            report.rptDateexported = DateTime.Now;
            LoggingClass result = Run(delegate(IDbConnection conn, IDbTransaction trans, LoggingClass log)
            {
                foreach (InterfaceBase table in XmlInterfaces(conn, trans))
                {
                    table.Logger = log;
                    table.exportXML(report, repPeriod);
                }
            });
            UWWTD_Data data = new UWWTD_Data();
            data.UWWTD_Report = new UWWTD_DataUWWTD_Report[] { report };
            using (StreamWriter wr = new StreamWriter(file, false, System.Text.Encoding.UTF8))
            {
                new XmlSerializer(typeof(UWWTD_Data)).Serialize(wr, data);
            }
            return result;
        }

        /// <summary>
        /// Hands each collection of the file's report to the matching interface class, big cities
        /// before agglomerations; a collection the file does not hold is left out.
        /// </summary>
        public LoggingClass ImportXml(string file)
        {
            UWWTD_Data data;
            using (StreamReader rdr = new StreamReader(file))
            {
                data = (UWWTD_Data)new XmlSerializer(typeof(UWWTD_Data)).Deserialize(rdr);
            }
            UWWTD_DataUWWTD_Report report = data.UWWTD_Report[0];
            return Run(delegate(IDbConnection conn, IDbTransaction trans, LoggingClass log)
            {
                object[] collections = { report.ReceivingAreas, report.BigCityDischargers, report.Agglomerations, report.UWWTPs,
                    report.UwwtpAgglos, report.DischargePoints, report.Industries, report.MSLevel };
                InterfaceBase[] tables = XmlInterfaces(conn, trans);
                for (int i = 0; i < tables.Length; i++)
                {
                    tables[i].Logger = log;
                    if (collections[i] != null || tables[i] is InterfaceMemberState)
                    {
                        tables[i].importXML(collections[i], repPeriod);
                    }
                }
            });
        }

        /// <summary>
        /// The text interfaces with the big cities after the receiving areas, before the
        /// agglomerations that refer to them.
        /// </summary>
        private InterfaceBase[] XmlInterfaces(IDbConnection conn, IDbTransaction trans)
        {
            List<InterfaceBase> tables = new List<InterfaceBase>(TextInterfaces(conn, trans));
            tables.Insert(1, new InterfaceBigCities(conn, trans, conv));
            return tables.ToArray();
        }

        private delegate void Step(IDbConnection conn, IDbTransaction trans, LoggingClass log);

        /// <summary>
        /// Runs the step on one connection in one transaction, which is committed when the step
        /// ends and rolled back when it throws.
        /// </summary>
        private LoggingClass Run(Step step)
        {
            LoggingClass log = new LoggingClass();
            IDbConnection conn = dataFactory.GetConnection();
            try
            {
                IDbTransaction trans = conn.BeginTransaction();
                try
                {
                    step(conn, trans, log);
                    trans.Commit();
                }
                catch
                {
                    trans.Rollback();
                    throw;
                }
            }
            finally
            {
                conn.Close();
            }
            foreach (string name in SpecialCounters) log.getCounter(name);
            return log;
        }
    }
}
