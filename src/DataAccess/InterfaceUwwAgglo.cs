/*
 * Imports and exports the links between uww codes and agglomeration codes of one report period,
 * stored in T_Uwwtp_Agglo, both as tab-separated lines and as XML report objects. aucFldNames
 * fixes the column order of the text format, and its first eight positions line up with the first
 * eight INSERT parameters and the SELECT columns, so index-based access works across all three. On
 * import, the uww and agglomeration codes are resolved to uwwID and aggID within the period, and
 * the COLLDET key to its LOV ID; on export, the IDs are turned back into keys. Each row is
 * validated with checkQAACRule, is inserted or written even when a check fails, and is reported to
 * the logger as a success or a failure.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Reflection;
using System.IO;

namespace at.zenterix.uwwtd2008.DataAccess {
    class InterfaceUwwAgglo : InterfaceBase {

        /// <summary>
        /// Gives the column order of the text format: index 0 is the report code (stored as repID),
        /// indexes 1 to 7 match INSERT and SELECT positions 1 to 7, and the last slot, exportDate,
        /// is skipped on import and filled with the current time on export.
        /// </summary>
        private String[] aucFldNames = { "repCode", "aucUwwCode", "aucUwwName", "aucAggCode", "aucAggName", "aucPercEnteringUWWTP", 
                                "aucMethodPercEnteringUWWTP", "aucPercC2T", "exportDate" };


        public InterfaceUwwAgglo(IDbConnection conn, IDbTransaction trans, DataFormatConverter conv)
            : base(conn, trans, conv) {
        }

        private IDbCommand CreateSelectCommand() {
            string strSQL = "SELECT repID, aucUwwCode, aucUwwName, aucAggCode, aucAggName, aucPercEnteringUWWTP, " +
                            "       aucMethodPercEnteringUWWTP, aucPercC2T FROM T_Uwwtp_Agglo WHERE repID = ?;";
            IDbCommand cmd = dataFactory.CreateCommand(strSQL, conn, trans);
            cmd.Parameters.Add(dataFactory.CreateParameter("@repID", DbType.Int64, 0, "repID", null));
            return cmd;
        }

        /// <summary>
        /// Parameters 0 to 7 match aucFldNames 0 to 7, so importData can set them by index; uwwID
        /// and aggID at positions 8 and 9 have no text column and are filled from lookups.
        /// </summary>
        private IDbCommand CreateCommand() {
            string strSQL = "INSERT INTO T_Uwwtp_Agglo (repID, aucUwwCode, aucUwwName, aucAggCode, aucAggName, aucPercEnteringUWWTP, " +
                            "       aucMethodPercEnteringUWWTP, aucPercC2T, uwwID, aggID) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?); ";
            IDbCommand cmd = dataFactory.CreateCommand(strSQL, conn, trans);
            cmd.Parameters.Add(dataFactory.CreateParameter("@repID", DbType.Int64, 0, "repID", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aucUwwCode", DbType.String, 32, "aucUwwCode", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aucUwwName", DbType.String, 255, "aucUwwName", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aucAggCode", DbType.String, 32, "aucAggCode", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aucAggName", DbType.String, 255, "aucAggName", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aucPercEnteringUWWTP", DbType.Double, 0, "aucPercEnteringUWWTP", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aucMethodPercEnteringUWWTP", DbType.Int64, 0, "aucMethodPercEnteringUWWTP", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aucPercC2T", DbType.Double, 0, "aucPercC2T", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@uwwID", DbType.Int64, 0, "uwwID", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggID", DbType.Int64, 0, "aggID", null));
            return cmd;
        }

        /// <summary>
        /// Reads lines until the end of the stream; each non-blank line is one tab-separated row,
        /// inserted with a fresh INSERT command. A line that throws is logged and reported as
        /// failed, and reading goes on with the next line.
        /// </summary>
        public override void importData(StreamReader rdr, DataRow repPeriod) {
            // The code-to-ID lookups are limited to the current report period's repID, so a code
            // that exists only in another period yields no ID.
            IDbCommand cmdUwwID = dataFactory.CreateCommand("SELECT uwwID FROM T_UWWTPS WHERE repID = ? and uwwCode = ?;", conn, trans);
            cmdUwwID.Parameters.Add(dataFactory.CreateParameter("@repID", DbType.Int64, 0, "repID", repPeriod["repID"]));
            IDataParameter prmUwwID = dataFactory.CreateParameter("@uwwCode", DbType.String, 32, "uwwCode", null);
            cmdUwwID.Parameters.Add(prmUwwID);
            IDbCommand cmdAggID = dataFactory.CreateCommand("SELECT aggID FROM T_Agglomerations WHERE repID = ? and aggCode = ?;", conn, trans);
            cmdAggID.Parameters.Add(dataFactory.CreateParameter("@repID", DbType.Int64, 0, "repID", repPeriod["repID"]));
            IDataParameter prmAggID = dataFactory.CreateParameter("@aggCode", DbType.String, 32, "aggCode", null);
            cmdAggID.Parameters.Add(prmAggID);
            //for name-checks
            IDbCommand cmdUwwName = dataFactory.CreateCommand("SELECT uwwName FROM T_UWWTPS WHERE uwwCode = ?;", conn, trans);
            IDataParameter prmUwwName = dataFactory.CreateParameter("@uwwCode", DbType.String, 32, "uwwCode", null);
            cmdUwwName.Parameters.Add(prmUwwName);
            IDbCommand cmdAggName = dataFactory.CreateCommand("SELECT aggName FROM T_Agglomerations WHERE aggCode = ?;", conn, trans);
            IDataParameter prmAggName = dataFactory.CreateParameter("@aggCode", DbType.String, 32, "aggCode", null);
            cmdAggName.Parameters.Add(prmAggName);


            

            logInfo("========================================================================");
            logInfo("  Importing UwwAgglos");
            logInfo("========================================================================");
            bool checkFailed = false;
            long lineNO = 0;
            while (true) {
                checkFailed = false;
                string line = rdr.ReadLine();
                if (line == null) break;
                try {
                    lineNO++;
                    line = line.TrimEnd();
                    // Lines that are empty after trimming trailing whitespace are skipped without
                    // any success or failure report.
                    if (line.Length < 1) continue;
                    String[] fields = line.Split('\t');

                    IDbCommand cmd = CreateCommand();
                    // Fields beyond the ninth are ignored; if a line has fewer fields, the
                    // remaining parameters are not set for that line.
                    for (int i = 0; i < fields.Length; i++) {
                        if (i >= aucFldNames.Length) {
                            continue;
                        }
                        String sFldName = aucFldNames[i];

                        if (sFldName.Equals("exportDate")) continue;

                        Object value = fields[i];

                        // A failed rule only marks the line as failed; the row is still inserted.
                        if (!checkQAACRule(value, sFldName, repPeriod, true, null))
                            checkFailed = true;

                        // An empty field is stored as NULL.
                        if (fields[i].Length <= 0) {
                            // An empty code field also leaves its uwwID or aggID parameter unset
                            // for this line.
                            setParameterValue(cmd, i, null);
                            continue;
                        }

                        switch (sFldName) {
                            case "repCode":
                                // The report ID comes from the repCode in the file, not from
                                // repPeriod, while the code lookups use repPeriod's repID.
                                value = dataFactory.getRepIDforReportCode(fields[i]);
                                setParameterValue(cmd, i, value);
                                break;
                            case "aucUwwCode":
                                prmUwwID.Value = fields[i];
                                // ExecuteScalar returns null when no T_UWWTPS row of the period
                                // has this code, and setParameterValue stores that as NULL in
                                // uwwID (parameter 8).
                                value = cmdUwwID.ExecuteScalar();
                                setParameterValue(cmd, i, fields[i]);
                                setParameterValue(cmd, 8, value);
                                break;
                            case "aucAggCode":
                                prmAggID.Value = fields[i];
                                // Runs the same lookup for the agglomeration code; the aggID found
                                // goes to parameter 9.
                                value = cmdAggID.ExecuteScalar();
                                setParameterValue(cmd, i, fields[i]);
                                setParameterValue(cmd, 9, value);
                                break;
                            case "aucUwwName" :
                                setParameterValue(cmd, i, fields[i]);
                                break;
                            case "aucAggName":
                                setParameterValue(cmd, i, fields[i]);
                                break;
                            case "aucMethodPercEnteringUWWTP":
                                // The text holds the COLLDET key, and the INSERT stores its lovID.
                                value = null;
                                if (!fields[i].Equals(""))
                                    value = dataFactory.getLovRowByKey("COLLDET", fields[i])["lovID"];
                                setParameterValue(cmd, i, value);
                                break;

                            default:
                                // Covers the two percentage fields; because they are strings bound
                                // to Double parameters, setParameterValue parses them with
                                // conv.importDouble.
                                setParameterValue(cmd, i, fields[i]);
                                break;
                        }
                    }
                    cmd.ExecuteNonQuery();
                    if (checkFailed)
                        reportFail();
                    else
                        reportSuccess();
                } catch (Exception e) {
                    logError("Exception: " + e.Message);
                    reportFail();
                }
            }
        }


        /// <summary>
        /// Writes one tab-separated line per T_Uwwtp_Agglo row of the period, in aucFldNames order,
        /// ending with the export timestamp.
        /// </summary>
        public override void exportData(StreamWriter wr, DataRow repPeriod) {

            IDbCommand sCmd = CreateSelectCommand();
            logInfo("========================================================================");
            logInfo("  Exporting UwwtpAgglos");
            logInfo("========================================================================");
            // Reused for every row; each slot is rewritten for each row, so no value carries over.
            String[] res = new String[aucFldNames.Length];
            setParameterValue(sCmd, "@repID", repPeriod["repID"]);
            IDataReader rdrT = sCmd.ExecuteReader();
            try {
                while (rdrT.Read()) {
                    try {
                        bool checkFailed = false;
                        for (int i = 0; i < aucFldNames.Length; i++) {
                            String fieldName = aucFldNames[i];
                            if (fieldName.Equals("exportDate"))
                                continue;

                            // repCode has no column in the reader, so it is not checked; the other
                            // fields are checked by name, with the report code as a prefix in any
                            // log entry.
                            if (!fieldName.Equals("repCode")
                                && !fieldName.Equals("rptMStateKey")
                                && !checkQAACRule(rdrT[fieldName], fieldName, repPeriod, false, "rep: " + repPeriod["repCode"])) {
                                checkFailed = true;
                            }

                            switch (fieldName) {
                                case "repCode":
                                    res[i] = getReaderValueString(repPeriod["repCode"]);
                                    break;
                                case "aucMethodPercEnteringUWWTP":
                                    // A NULL method gives an empty field; otherwise the stored LOV
                                    // ID is written as its key.
                                    if (rdrT[i] is DBNull) {
                                        res[i] = "";
                                        break;
                                    }
                                    res[i] = (String)dataFactory.getLovRowByID(rdrT[i])["lovKey"];
                                    break;
                                default:
                                    res[i] = getReaderValueString(rdrT[i]);
                                    break;
                            }
                        }
                        // Fills the last slot, exportDate, so every line has nine fields: the
                        // repCode, the seven stored values and the current time.
                        res[res.Length - 1] = conv.formatDateLong(DateTime.Now);
                        wr.WriteLine(String.Join("\t", res));
                        if (checkFailed)
                            reportFail();
                        else
                            reportSuccess();

                    } catch (Exception e) {
                        // A row that throws is logged and reported as failed; no line is written
                        // for it.
                        logError("Export UWWAGGLO " + rdrT["aucUwwCode"] + "," + rdrT["aucAggCode"] + " caused Exception: " + e.ToString());
                        reportFail();
                    }
                }
            } finally {
                rdrT.Close();
            }
        }

        /// <summary>
        /// Builds one UwwtpAgglo XML object per row of the period and replaces report.UwwtpAgglos
        /// with the resulting array.
        /// </summary>
        public override void exportXML(at.zenterix.uwwtd2008.xml.UWWTD_DataUWWTD_Report report, DataRow repPeriod) {
            List<at.zenterix.uwwtd2008.xml.UWWTD_DataUWWTD_ReportUwwtpAgglo> uwwCol
                = new List<at.zenterix.uwwtd2008.xml.UWWTD_DataUWWTD_ReportUwwtpAgglo>();

            logInfo("========================================================================");
            logInfo("  Exporting UwwtpAgglos for ReportPeriod " + repPeriod["repCode"]);
            logInfo("========================================================================");

            IDbCommand sCmd = CreateSelectCommand();
            setParameterValue(sCmd, "@repID", repPeriod["repID"]);
            IDataReader rdrT = sCmd.ExecuteReader();

            while (rdrT.Read()) {
                bool checkFailed = false;
                try {
                    for (int i = 0; i < aucFldNames.Length; i++) {
                        String fieldName = aucFldNames[i];
                        if (fieldName.Equals("exportDate"))
                            continue;

                        // Checks use positional access; position 0 holds repID under the name
                        // repCode, which checkQAACRule lets pass through its default case.
                        if (!checkQAACRule(rdrT[i], fieldName, repPeriod, false, null)) {
                            checkFailed = true;
                        }
                    }

                    at.zenterix.uwwtd2008.xml.UWWTD_DataUWWTD_ReportUwwtpAgglo xmlUwwAgg
                        = new at.zenterix.uwwtd2008.xml.UWWTD_DataUWWTD_ReportUwwtpAgglo();
                    xmlUwwAgg.aucAggCode = rdrT["aucAggCode"] as string;
                    xmlUwwAgg.aucAggName = rdrT["aucAggName"] as string;
                    xmlUwwAgg.aucUwwCode = rdrT["aucUwwCode"] as string;
                    xmlUwwAgg.aucUwwName = rdrT["aucUwwName"] as string;

                    // A NULL method leaves the element null; otherwise the ID is turned back into
                    // its COLLDET key.
                    if (rdrT["aucMethodPercEnteringUWWTP"] is DBNull) {
                        xmlUwwAgg.aucMethodPercEnteringUWWTP = null;
                    } else {
                        xmlUwwAgg.aucMethodPercEnteringUWWTP = dataFactory.getLovRowByID(rdrT["aucMethodPercEnteringUWWTP"])["lovKey"] as String;
                    }

                    // The Specified flags tell XmlSerializer whether to emit the optional numeric
                    // elements; they are cleared for NULL columns, and present values are
                    // converted with convertDecimal.
                    xmlUwwAgg.aucPercEnteringUWWTPSpecified = true;
                    if (rdrT["aucPercEnteringUWWTP"] is DBNull) {
                        xmlUwwAgg.aucPercEnteringUWWTPSpecified = false;
                    } else {
                        xmlUwwAgg.aucPercEnteringUWWTP = convertDecimal(rdrT["aucPercEnteringUWWTP"]);
                    }
                    xmlUwwAgg.aucPercC2TSpecified = true;
                    if (rdrT["aucPercC2T"] is DBNull) {
                        xmlUwwAgg.aucPercC2TSpecified = false;
                    } else {
                        xmlUwwAgg.aucPercC2T = convertDecimal(rdrT["aucPercC2T"]);
                    }

                    uwwCol.Add(xmlUwwAgg);
                    if (checkFailed)
                        reportFail();
                    else
                        reportSuccess();
                } catch (Exception e) {
                    logError("Exception: " + e.ToString());
                    reportFail();
                }
            }
            rdrT.Close();
            // Replaces any earlier array; rows that threw are not in it.
            report.UwwtpAgglos = uwwCol.ToArray();
        }


        /// <summary>
        /// Inserts one row per deserialized object, taking the report ID from repPeriod. A single
        /// INSERT command is reused, which works because all ten parameters are set again for every
        /// object. Errors are logged per object and do not stop the loop.
        /// </summary>
        public override void importXML(
            Object collection,
            DataRow repPeriod) {
            // Throws InvalidCastException if collection is not an array of this XML type.
            at.zenterix.uwwtd2008.xml.UWWTD_DataUWWTD_ReportUwwtpAgglo[] uwwCol = (at.zenterix.uwwtd2008.xml.UWWTD_DataUWWTD_ReportUwwtpAgglo[])collection;
            IDbCommand cmdUwwID = dataFactory.CreateCommand("SELECT uwwID FROM T_UWWTPS WHERE repID = ? and uwwCode = ?;", conn, trans);
            cmdUwwID.Parameters.Add(dataFactory.CreateParameter("@repID", DbType.Int64, 0, "repID", repPeriod["repID"]));
            IDataParameter prmUwwID = dataFactory.CreateParameter("@uwwCode", DbType.String, 32, "uwwCode", null);
            cmdUwwID.Parameters.Add(prmUwwID);
            IDbCommand cmdAggID = dataFactory.CreateCommand("SELECT aggID FROM T_Agglomerations WHERE repID = ? and aggCode = ?;", conn, trans);
            cmdAggID.Parameters.Add(dataFactory.CreateParameter("@repID", DbType.Int64, 0, "repID", repPeriod["repID"]));
            IDataParameter prmAggID = dataFactory.CreateParameter("@aggCode", DbType.String, 32, "aggCode", null);
            cmdAggID.Parameters.Add(prmAggID);
            //for name-checks
            IDbCommand cmdUwwName = dataFactory.CreateCommand("SELECT uwwName FROM T_UWWTPS WHERE uwwCode = ?;", conn, trans);
            IDataParameter prmUwwName = dataFactory.CreateParameter("@uwwCode", DbType.String, 32, "uwwCode", null);
            cmdUwwName.Parameters.Add(prmUwwName);
            IDbCommand cmdAggName = dataFactory.CreateCommand("SELECT aggName FROM T_Agglomerations WHERE aggCode = ?;", conn, trans);
            IDataParameter prmAggName = dataFactory.CreateParameter("@aggCode", DbType.String, 32, "aggCode", null);
            cmdAggName.Parameters.Add(prmAggName);




            logInfo("========================================================================");
            logInfo("  Importing UwwtpAgglos");
            logInfo("========================================================================"); 
            IDbCommand cmd;
            bool checkFailed = false;
            cmd = CreateCommand();
            foreach (at.zenterix.uwwtd2008.xml.UWWTD_DataUWWTD_ReportUwwtpAgglo u in uwwCol) {
                try {
                    checkFailed = false;
                    // Runs checkQAACRule on every field except repCode and exportDate, reading
                    // each public field by name through reflection.
                    foreach (String fieldName in aucFldNames) {
                        if (fieldName.Equals("repCode")
                            || fieldName.Equals("exportDate"))
                            continue;

                        Object value = u.GetType().GetField(fieldName).GetValue(u);

                        // If the object has a matching Specified field set to false, the value is
                        // checked as missing instead of using whatever the field holds.
                        if (u.GetType().GetField(fieldName + "Specified") != null
                            && !((bool)u.GetType().GetField(fieldName + "Specified").GetValue(u))) {
                            value = null;
                        }

                        if (!checkQAACRule(value, fieldName, repPeriod, true, null))
                            checkFailed = true;
                    }
                    setParameterValue(cmd, "@repID", repPeriod["repID"]);
                    setParameterValue(cmd, "@aucUwwCode", u.aucUwwCode);
                    setParameterValue(cmd, "@aucUwwName", u.aucUwwName);
                    setParameterValue(cmd, "@aucAggCode", u.aucAggCode);
                    setParameterValue(cmd, "@aucAggName", u.aucAggName);
                    if (u.aucPercEnteringUWWTPSpecified) {
                        setParameterValue(cmd, "@aucPercEnteringUWWTP", u.aucPercEnteringUWWTP);
                    } else {
                        setParameterValue(cmd, "@aucPercEnteringUWWTP", null);
                    }
                    // A present key is mapped to its COLLDET lovID, and a missing one is stored as
                    // NULL.
                    if (u.aucMethodPercEnteringUWWTP != null) {
                        setParameterValue(cmd, "@aucMethodPercEnteringUWWTP", dataFactory.getLovRowByKey("COLLDET", u.aucMethodPercEnteringUWWTP)["lovID"]);
                    } else {
                        setParameterValue(cmd, "@aucMethodPercEnteringUWWTP", DBNull.Value);
                    }
                    if (u.aucPercC2TSpecified) {
                        setParameterValue(cmd, "@aucPercC2T", u.aucPercC2T);
                    } else {
                        setParameterValue(cmd, "@aucPercC2T", null);
                    }
                    // The lookup runs only for a non-null code; its null result for an unknown
                    // code becomes NULL in uwwID.
                    prmUwwID.Value = u.aucUwwCode;
                    if (u.aucUwwCode != null) {
                        setParameterValue(cmd, "@uwwID",
                                        cmdUwwID.ExecuteScalar());
                    } else {
                        setParameterValue(cmd, "@uwwID", DBNull.Value);
                    }
                    prmAggID.Value = u.aucAggCode;
                    if (u.aucAggCode != null) {
                        setParameterValue(cmd, "@aggID",
                                        cmdAggID.ExecuteScalar());
                    } else {
                        setParameterValue(cmd, "@aggID", DBNull.Value);
                    }
                    cmd.ExecuteNonQuery();
                    if (checkFailed)
                        reportFail();
                    else
                        reportSuccess();
                } catch (Exception e) {
                    reportFail();
                    logError("Error importing uwwAgglo for uwwID " + u.aucUwwCode + " and Agglo " + u.aucAggCode + " - " + e.Message);
                }
            }
        }



        /// <summary>
        /// Logs and returns false when a field breaks its rule, with lineInfo, when given, as a
        /// prefix to the log text. Fields not listed here, such as the two percentages, always
        /// pass.
        /// </summary>
        public override bool checkQAACRule(Object value,
                                  String fieldName,
                                  DataRow repPeriod,
                                  bool isImport,
                                  string lineInfo) {
            bool errorSet = true;
            String errorText = "";
            String temp = "";
            switch (fieldName) {
                case "aucUwwCode":
                    if (!checkFieldMandatoryPresence(value, fieldName, ref errorText)) {
                        errorSet = false;
                        break;
                    }
                    // The code must start with the lovKey of the reporter that owns the report
                    // period, found through two parent relations; with key XY, the code XY123
                    // passes and ZZ123 fails.
                    temp = repPeriod.GetParentRow("T_ReporterT_ReportPeriod").GetParentRow("T_Lov_T_Reporter")["lovKey"] as String;
                    if (!(value as String).StartsWith(temp)) {
                        errorSet = false;
                        errorText = fieldName + " (" + value + ") does not start with " + temp;
                    }
                    break;
                case "aucAggCode":
                    if (!checkFieldMandatoryPresence(value, fieldName, ref errorText)) {
                        errorSet = false;
                        break;
                    }
                    temp = repPeriod.GetParentRow("T_ReporterT_ReportPeriod").GetParentRow("T_Lov_T_Reporter")["lovKey"] as String;
                    if (!(value as String).StartsWith(temp)) {
                        errorSet = false;
                        errorText = fieldName + " (" + value + ") does not start with " + temp;
                    }
                    break;
                case "aucUwwName":
                    break;
                case "aucAggName":
                    break;
                case "aucMethodPercEnteringUWWTP":
                    // A missing method is allowed: its "not set" text is never logged, because
                    // errorSet stays true.
                    if (!checkOptionalPresence(value, fieldName, ref errorText)) {
                        break;
                    }
                    // On import the value is a COLLDET key and on export an ID; checkLOVValue
                    // handles both cases.
                    if (!checkLOVValue(value, fieldName, "COLLDET", ref errorText, isImport, null)) {
                        errorSet = false;
                        break;
                    }
                    break;
                default:
                    break;
            }
            if (!errorSet) {
                if (lineInfo != null) {
                    errorText = lineInfo + " - " + errorText;
                }
                logError(errorText);
            }
            return errorSet;

        }
    }
}
