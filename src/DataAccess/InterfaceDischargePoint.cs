/*
 * Moves the discharge points of one report period between the T_DischargePoints table and two
 * outside forms: tab-separated text lines and arrays of generated XML objects. Both import paths
 * fill the 27-parameter INSERT built by CreateCommand. Both export paths read the SELECT built by
 * CreateSelectCommand, whose columns follow the same order, with repID where the text has repCode
 * and no exportDate. On import, codes for plants, receiving areas, NUTS regions and list-of-value
 * keys are resolved to database ids; on export those ids are turned back into codes. Each record's
 * fields pass through checkQAACRule, and its result decides whether the record is reported as a
 * success or a failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;

namespace at.zenterix.uwwtd2008.DataAccess
{
    /// <summary>
    /// Overrides the four transfer methods and the rule check declared by InterfaceBase.
    /// dcpFldNames sets the one field order that the text format, the SELECT and the INSERT all
    /// follow, so the three must be changed together.
    /// </summary>
    class InterfaceDischargePoint : InterfaceBase
    {

        // This is used for imports and exports (text only, no XML) to specify which fields are read and in which order
        // These field-names are identical to the field-names in the database tables
        string[] dcpFldNames = new string[] { "dcpState", "repCode", "uwwID", "dcpCode", "dcpName", "dcpNuts", "dcpLatitude", "dcpLongitude", 
            "dcpWaterBodyType", "dcpIrrigation", "dcpTypeOfReceivingArea", "rcaID", "dcpSurfaceWaters", 
            "dcpWaterbodyID", "dcpNotAffect", "dcpMSProvide", "dcpCOMAccept", "dcpGroundWater", "dcpReceivingWater", "dcpWFDSubUnit", 
            "dcpWFDRBD", "dcpRemarks",  "exportDate", 
            "dcpWFDRBDReferenceDate", "dcpWaterBodyReferenceDate", "dcpGroundWaterReferenceDate", "dcpReceivingWaterReferenceDate", "dcpWFDSubUnitReferenceDate"
    };

        /// <summary>
        /// Every command below is created with the conn and trans held by the base, and conv is
        /// used later to format the export timestamp.
        /// </summary>
        public InterfaceDischargePoint(IDbConnection conn, IDbTransaction trans, DataFormatConverter conv) : base(conn, trans, conv) { }

        // Create Select-Command for config database
        private IDbCommand CreateSelectCommand()
        {
            // The columns mirror dcpFldNames, with repID in the repCode slot and exportDate left
            // out, which gives 27 columns. exportXML and exportData read columns by position
            // (reader[fldNbr]), so reordering this list without reordering the array shifts every
            // mapped field. The ? marker is positional, so the single parameter added below is the
            // repID filter.
            string sql = "SELECT dcpState, repID, uwwID, dcpCode, dcpName, dcpNuts, dcpLatitude, dcpLongitude, dcpWaterBodyType, dcpIrrigation, dcpTypeOfReceivingArea, "
                + "rcaID, dcpSurfaceWaters, dcpWaterbodyID, dcpNotAffect, dcpMSProvide, dcpCOMAccept, dcpGroundWater, "
                + "dcpReceivingWater, dcpWFDSubUnit, dcpWFDRBD, dcpRemarks, dcpWFDRBDReferenceDate, dcpWaterBodyReferenceDate, " 
                +" dcpGroundWaterReferenceDate, dcpReceivingWaterReferenceDate, dcpWFDSubUnitReferenceDate FROM T_DischargePoints "
                + "WHERE repID = ?;";
            IDbCommand sqlSelectCmd = dataFactory.CreateCommand(sql, conn, trans);
            // exportXML sets this parameter by its name @repID and exportData sets it by index 0.
            // Both mean this single parameter, so adding another parameter before it would break
            // the index-based call.
            sqlSelectCmd.Parameters.Add(dataFactory.CreateParameter("@repID", DbType.Int32, 0, "repID", null));
            return sqlSelectCmd;
        }

        // Create a Command that can be used to insert a discharge point into the config-Database
        private IDbCommand CreateCommand()
        {
            // The 27 ? markers bind by position, so the Parameters.Add calls below must stay in
            // exactly this column order. importData and importXML fill them by a running index
            // fldNbr, not by name.
            string sql = "INSERT INTO T_DischargePoints ( dcpState, repID, uwwID, dcpCode, dcpName, dcpNuts, dcpLatitude, dcpLongitude, "
                    + "dcpWaterBodyType, dcpIrrigation, dcpTypeOfReceivingArea, rcaID, dcpSurfaceWaters, "
                    + "dcpWaterbodyID, dcpNotAffect, dcpMSProvide, dcpCOMAccept, dcpGroundWater, dcpReceivingWater, dcpWFDSubUnit, "
                    + "dcpWFDRBD, dcpRemarks, dcpWFDRBDReferenceDate, dcpWaterBodyReferenceDate, dcpGroundWaterReferenceDate, dcpReceivingWaterReferenceDate, dcpWFDSubUnitReferenceDate ) "
                    + "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?); ";
            IDbCommand sqlInsertCmd = dataFactory.CreateCommand(sql, conn, trans);

            // Parameter index n is column n of the INSERT. In the text order, dcpFldNames index i
            // maps to parameter i up to dcpRemarks (21) and to i-1 after exportDate. For example,
            // dcpWFDRBDReferenceDate at array index 23 fills parameter 22.
            sqlInsertCmd.Parameters.Add(dataFactory.CreateParameter("@dcpState", DbType.Int64, 0, "dcpState", null));
            // repID takes the slot of repCode in dcpFldNames, so the text importer writes the
            // resolved report-period id into parameter 1.
            sqlInsertCmd.Parameters.Add(dataFactory.CreateParameter("@repID", DbType.Int64, 0, "repID", null));
            sqlInsertCmd.Parameters.Add(dataFactory.CreateParameter("@uwwID", DbType.Int64, 0, "uwwID", null));
            sqlInsertCmd.Parameters.Add(dataFactory.CreateParameter("@dcpCode", DbType.String, 32, "dcpCode", null));
            sqlInsertCmd.Parameters.Add(dataFactory.CreateParameter("@dcpName", DbType.String, 255, "dcpName", null));
            sqlInsertCmd.Parameters.Add(dataFactory.CreateParameter("@dcpNuts", DbType.Int64, 0, "dcpNuts", null));
            // Coordinates are stored as text of up to 20 characters. Both exporters turn them back
            // into numbers with DataAccessFactory.parseDBDecimal.
            sqlInsertCmd.Parameters.Add(dataFactory.CreateParameter("@dcpLatitude", DbType.String, 20, "dcpLatitude", null));
            sqlInsertCmd.Parameters.Add(dataFactory.CreateParameter("@dcpLongitude", DbType.String, 20, "dcpLongitude", null));
            sqlInsertCmd.Parameters.Add(dataFactory.CreateParameter("@dcpWaterBodyType", DbType.Int64, 0, "dcpWaterBodyType", null));
            sqlInsertCmd.Parameters.Add(dataFactory.CreateParameter("@dcpIrrigation", DbType.Int64, 0, "dcpIrrigation", null));
            sqlInsertCmd.Parameters.Add(dataFactory.CreateParameter("@dcpTypeOfReceivingArea", DbType.Int64, 0, "dcpTypeOfReceivingArea", null));
            sqlInsertCmd.Parameters.Add(dataFactory.CreateParameter("@rcaID", DbType.Int64, 0, "rcaID", null));
            sqlInsertCmd.Parameters.Add(dataFactory.CreateParameter("@dcpSurfaceWaters", DbType.Int64, 0, "dcpSurfaceWaters", null));
            sqlInsertCmd.Parameters.Add(dataFactory.CreateParameter("@dcpWaterbodyID", DbType.String, 64, "dcpWaterbodyID", null));
            sqlInsertCmd.Parameters.Add(dataFactory.CreateParameter("@dcpNotAffect", DbType.Int64, 0, "dcpNotAffect", null));
            sqlInsertCmd.Parameters.Add(dataFactory.CreateParameter("@dcpMSProvide", DbType.Int64, 0, "dcpMSProvide", null));
            sqlInsertCmd.Parameters.Add(dataFactory.CreateParameter("@dcpCOMAccept", DbType.Int64, 0, "dcpCOMAccept", null));
            sqlInsertCmd.Parameters.Add(dataFactory.CreateParameter("@dcpGroundWater", DbType.String, 64, "dcpGroundWater", null));
            sqlInsertCmd.Parameters.Add(dataFactory.CreateParameter("@dcpReceivingWater", DbType.String, 64, "dcpReceivingWater", null));
            sqlInsertCmd.Parameters.Add(dataFactory.CreateParameter("@dcpWFDSubUnit", DbType.String, 64, "dcpWFDSubUnit", null));
            sqlInsertCmd.Parameters.Add(dataFactory.CreateParameter("@dcpWFDRBD", DbType.String, 64, "dcpWFDRBD", null));
            sqlInsertCmd.Parameters.Add(dataFactory.CreateParameter("@dcpRemarks", DbType.String, 4096, "dcpRemarks", null));
            // These five dates come after exportDate in dcpFldNames, so the text import fills them
            // at parameter indices 22 to 26.
            sqlInsertCmd.Parameters.Add(dataFactory.CreateParameter("@dcpWFDRBDReferenceDate", DbType.Date, 0, "dcpWFDRBDReferenceDate", null));
            sqlInsertCmd.Parameters.Add(dataFactory.CreateParameter("@dcpWaterBodyReferenceDate", DbType.Date, 0, "dcpWaterBodyReferenceDate", null));
            sqlInsertCmd.Parameters.Add(dataFactory.CreateParameter("@dcpGroundWaterReferenceDate", DbType.Date, 0, "dcpGroundWaterReferenceDate", null));
            sqlInsertCmd.Parameters.Add(dataFactory.CreateParameter("@dcpReceivingWaterReferenceDate", DbType.Date, 0, "dcpReceivingWaterReferenceDate", null));
            sqlInsertCmd.Parameters.Add(dataFactory.CreateParameter("@dcpWFDSubUnitReferenceDate", DbType.Date, 0, "dcpWFDSubUnitReferenceDate", null));

            return sqlInsertCmd;
        }

        // Import data from a text and insert into config-Database
        public override void importData(StreamReader rdr, DataRow repPeriod)
        {
            // Holds the discharge-point codes seen so far in this call, so a dcpCode repeated
            // within one file is rejected. Codes already stored in the table are not checked here.
            ArrayList codesAlreadyImported = new ArrayList();
            // Create resources
            IDbCommand uwwIDCmd = dataFactory.CreateCommand("SELECT uwwID FROM T_UWWTPS WHERE repID = ? and uwwCode = ?;", conn, trans);
            // Both lookup commands are prepared once per file, with this period's repID fixed. A
            // plant or receiving-area code is therefore resolved only within the period being
            // imported, and only the code parameter changes from line to line.
            uwwIDCmd.Parameters.Add(dataFactory.CreateParameter("@repID", DbType.Int64, 0, "repID", repPeriod["repID"]));
            IDataParameter uwwCodePrm = dataFactory.CreateParameter("@uwwCode", DbType.String, 32, "uwwCode", null);
            uwwIDCmd.Parameters.Add(uwwCodePrm);
            IDbCommand rcaIDCmd = dataFactory.CreateCommand("SELECT rcaID FROM T_ReceivingAreas WHERE repID = ? and rcaCode = ?;", conn, trans);
            rcaIDCmd.Parameters.Add(dataFactory.CreateParameter("@repID", DbType.Int64, 0, "repID", repPeriod["repID"]));
            IDataParameter rcaCodePrm = dataFactory.CreateParameter("@rcaCode", DbType.String, 32, "rcaCode", null);
            rcaIDCmd.Parameters.Add(rcaCodePrm);
            logInfo("========================================================================");
            logInfo("  Importing Discharge Points");
            logInfo("========================================================================");

            String line;
            // Counts every physical line, empty ones included, so the "line: n" text passed to the
            // rule check matches the line's position in the file.
            long cntLines = 0;

            // Read lines from text file until EOF
            while ((line = rdr.ReadLine()) != null)
            {
                // Reset for each line. A failed rule check or a failed receiving-area lookup sets
                // it. The row is still inserted, but it is reported as a failure.
                bool qaacViolated = false;
                cntLines++;

                // An empty char array makes TrimEnd strip trailing white space, tabs included, so
                // trailing empty fields disappear. For example, "A\tB\t\t" becomes "A\tB" and
                // splits into 2 fields. A line that ends up empty is skipped.
                line = line.TrimEnd(new char[] { });
                if (line.Length >= 1)
                {
                    // Split line into separate fields
                    String[] flds = line.Split('\t');
                    // Any exception thrown in this block skips ExecuteNonQuery for this line only.
                    // This covers a lookup that throws, a duplicate code and a database error. The
                    // catch logs it and reports the line as failed, and the loop goes on with the
                    // next line.
                    try
                    {
                        // Create Commant to insert values
                        IDbCommand cmd = CreateCommand();

                        // A fresh INSERT command is built for each line, so values set for one
                        // line never reach the next. fldNbr is the parameter index and advances
                        // only for fields that map to a column, so after exportDate it trails i by
                        // one.
                        int fldNbr = 0; // Field-Counter
                        // for all fields check the value and insert the value into the query
                        for (int i = 0; i < flds.Length; i++)
                        {
                            // Fields beyond the 28 names are ignored. A line with fewer fields
                            // leaves the remaining parameters as they were created.
                            if (i < dcpFldNames.Length)
                            {
                                string fldName = dcpFldNames[i];

                                // exportDate is written by exportData but has no column, so it is
                                // skipped without advancing fldNbr.
                                if (!fldName.Equals("exportDate"))
                                {
                                    object value = flds[i];
                                    // The rule check sees the raw text before any code-to-id
                                    // conversion, for example the state key rather than its lovID.
                                    // A failure only marks the line; it does not stop the insert.
                                    if (!checkQAACRule(value, fldName, repPeriod, true, "line: " + cntLines))
                                    {
                                        qaacViolated = true;
                                    }

                                    // Empty text counts as a missing value and is passed as null.
                                    // Non-empty text is converted below according to its field.
                                    if (flds[i].Length > 0)
                                    {

                                        switch (fldName)
                                        {
                                            case "repCode":
                                                // The report code in the text is turned into that
                                                // report's id, which fills the repID parameter at
                                                // index 1.
                                                value = dataFactory.getRepIDforReportCode(flds[i]);
                                                setParameterValue(cmd, fldNbr, value);
                                                break;
                                            case "dcpState":
                                                // List-of-value columns store a lovID while the text
                                                // carries the lovKey. The key is looked up in the
                                                // list named by the first argument, here STAT.
                                                value = dataFactory.getLovRowByKey("STAT", flds[i])["lovID"];
                                                setParameterValue(cmd, fldNbr, value);
                                                break;
                                            case "uwwID":
                                                // The text holds the plant code. It is resolved to
                                                // the uwwID of the plant of this report period.
                                                uwwCodePrm.Value = flds[i];
                                                // ExecuteScalar returns null when no plant with this
                                                // code exists in the period, and that null is passed
                                                // on as the value.
                                                value = uwwIDCmd.ExecuteScalar();
                                                setParameterValue(cmd, fldNbr, value);
                                                break;
                                            case "dcpNuts":
                                                value = dataFactory.getNUTSIdForNUTSCode(flds[i]);
                                                setParameterValue(cmd, fldNbr, value);
                                                break;
                                            case "dcpWaterBodyType":
                                                // The list used for the water body type depends on
                                                // the surface-waters field of the same line. That
                                                // field is read straight from the raw array at its
                                                // dcpFldNames position (index 12): "1" selects
                                                // WATTYP1 and anything else selects WATTYP2. A line
                                                // with fewer than 13 fields throws here and fails as
                                                // a whole.
                                                string wattype = "WATTYP2";
                                                if (flds[Array.IndexOf(dcpFldNames, "dcpSurfaceWaters")].Equals("1"))
                                                {
                                                    wattype = "WATTYP1";
                                                }
                                                DataRow lovRw = dataFactory.getLovRowByKey(wattype, flds[i]);
                                                // An unknown key leaves this parameter as created
                                                // instead of throwing, and the rest of the line is
                                                // still processed and inserted.
                                                if (lovRw == null)
                                                {
                                                    break;
                                                }
                                                value = lovRw["lovID"];
                                                setParameterValue(cmd, fldNbr, value);
                                                break;
                                            case "dcpIrrigation":
                                                value = dataFactory.getLovRowByKey("LAND", flds[i])["lovID"];
                                                setParameterValue(cmd, fldNbr, value);
                                                break;
                                            case "dcpTypeOfReceivingArea":
                                                // value still holds the raw text here. CSA is stored
                                                // under the RATYP key SA, so a later export of this
                                                // row writes SA.
                                                if (((string)value).Equals("CSA"))
                                                {
                                                    value = "SA";
                                                }
                                                value = dataFactory.getLovRowByKey("RATYP", value as string)["lovID"];
                                                setParameterValue(cmd, fldNbr, value);
                                                break;
                                            case "rcaID":
                                                // The receiving-area code is resolved within this
                                                // report period. A code with no match is logged and
                                                // marks the line, and the null result is still
                                                // passed on to the insert.
                                                rcaCodePrm.Value = flds[i];
                                                if (flds[i].Length < 1)
                                                {
                                                    setParameterValue(cmd, fldNbr, null);
                                                    break;
                                                }
                                                value = rcaIDCmd.ExecuteScalar();
                                                if (value == null)
                                                {
                                                    logError("Receiving Area " + flds[i] + " could not be found");
                                                    qaacViolated = true;
                                                }
                                                setParameterValue(cmd, fldNbr, value);
                                                break;
                                            case "dcpSurfaceWaters":
                                                // The four yes/no fields share the YN list. The text
                                                // value is the lovKey, and the matching lovID is
                                                // what gets stored.
                                                value = dataFactory.getLovRowByKey("YN", flds[i])["lovID"];
                                                setParameterValue(cmd, fldNbr, value);
                                                break;
                                            case "dcpNotAffect":
                                                value = dataFactory.getLovRowByKey("YN", flds[i])["lovID"];
                                                setParameterValue(cmd, fldNbr, value);
                                                break;
                                            case "dcpMSProvide":
                                                value = dataFactory.getLovRowByKey("YN", flds[i])["lovID"];
                                                setParameterValue(cmd, fldNbr, value);
                                                break;
                                            case "dcpCOMAccept":
                                                value = dataFactory.getLovRowByKey("YN", flds[i])["lovID"];
                                                setParameterValue(cmd, fldNbr, value);
                                                break;
                                            case "dcpCode":
                                                // A repeated code fails the record, and it is not
                                                // inserted.
                                                if (codesAlreadyImported.Contains(flds[i]))
                                                {
                                                    throw new ArgumentException("Discharge Point " + flds[i] + " is not unique");
                                                }
                                                else
                                                {
                                                    setParameterValue(cmd, fldNbr, flds[i]);
                                                    // The code is remembered before the insert runs. If
                                                    // this line fails later, a second line with the same
                                                    // code is still rejected as a duplicate.
                                                    codesAlreadyImported.Add(flds[i]);
                                                }
                                                break;
                                            default:
                                                setParameterValue(cmd, fldNbr, flds[i]);
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        // Null pointer exception if you call this method with a null value. Thanks Microsoft
                                        setParameterValue(cmd, fldNbr, null);
                                    }
                                    fldNbr++;
                                }

                            }

                        }
                        // Execute insert query
                        cmd.ExecuteNonQuery();

                        // This is reached only when the insert has run. The line counts as a
                        // success only if no rule check or lookup marked it.
                        if (!qaacViolated)
                        {
                            reportSuccess();
                        }
                        else
                        {
                            reportFail();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Logs the message first, then reports the failure, then logs the stack
                        // trace. The line number is not part of these messages.
                        logError("Failed to do import - " + ex.Message);
                        reportFail();
                        logError(ex.StackTrace);
                    }
                }
            }
        }

        // Export data from the config-Database in XML format
        public override void exportXML(xml.UWWTD_DataUWWTD_Report report, DataRow repPeriod)
        {
            // Builds one XML object per row of the report period. The list is assigned to
            // report.DischargePoints only after the reader is done, replacing whatever array the
            // report held.
            List<xml.UWWTD_DataUWWTD_ReportDischargePoint> xmlDcps = new List<xml.UWWTD_DataUWWTD_ReportDischargePoint>();

            IDbCommand selectCmd = CreateSelectCommand();
            // Create resources

            // Query for aggCode which is not in config-Database
            IDbCommand aggCodeCmd = dataFactory.CreateCommand("SELECT aggCode FROM T_Agglomerations WHERE aggID = ?;", conn, trans);
            IDataParameter aggIDPrm = dataFactory.CreateParameter("@aggID", DbType.String, 32, "aggID", null);
            aggCodeCmd.Parameters.Add(aggIDPrm);


            logInfo("========================================================================");
            logInfo("  Exporting DischargePoints for ReportPeriod " + repPeriod["repCode"]);
            logInfo("========================================================================");
            // The SELECT's only parameter is set by name, and the period's repID limits the rows
            // to this report period.
            setParameterValue(selectCmd, "@repID", repPeriod["repID"]);

            // Execute select-statement
            IDataReader reader = selectCmd.ExecuteReader();
            // Each row is processed inside its own try. A row that throws is logged and reported
            // as failed, is not added to the list, and the loop goes on with the next row.
            while (reader.Read())
            {
                bool qaacViolated = false;
                try
                {
                    // Fill fields into array
                    int fldNbr = 0;
                    // Rules are checked against stored values read by position. fldNbr skips
                    // exportDate, so dcpFldNames[i] and column fldNbr name the same field, except
                    // that column 1 holds repID where the list says repCode. List fields therefore
                    // reach checkQAACRule as ids rather than keys.
                    for (int i = 0; i < dcpFldNames.Length; i++)
                    {
                        if (!dcpFldNames[i].Equals("exportDate"))
                        {
                            if (!checkQAACRule(reader[fldNbr], dcpFldNames[i], repPeriod, false, null))
                            {
                                qaacViolated = true;
                            }

                            fldNbr++;
                        }
                    }
                    // Create discharge point object for XML serialization
                    // We use a LOV, we export the gml-Code, but we need the id for the join
                    xml.UWWTD_DataUWWTD_ReportDischargePoint xmlDcp = new xml.UWWTD_DataUWWTD_ReportDischargePoint();
                    // The stored lovID is turned back into its list key for the XML.
                    xmlDcp.dcpState = dataFactory.getLovRowByID(reader["dcpState"])["lovKey"] as string;

                    // Execute select to get code of uwwID
                    if (!(reader["uwwID"] is DBNull))
                    {
                        // The plant id is turned into the plant's code with a separate query for
                        // each row. A NULL plant id leaves uwwID unset.
                        IDbCommand uwwCodeCmd = dataFactory.CreateCommand("SELECT uwwCode FROM T_UWWTPS WHERE uwwID = ?;", conn, trans);
                        uwwCodeCmd.Parameters.Add(dataFactory.CreateParameter("@uwwID", DbType.Int64, 0, "uwwID", reader["uwwID"]));
                        xmlDcp.uwwID = uwwCodeCmd.ExecuteScalar() as string;
                    }
                    // 'as string' yields null for DBNull, so an empty text column becomes a null
                    // property without an explicit check.
                    xmlDcp.dcpCode = reader["dcpCode"] as string;
                    xmlDcp.dcpName = reader["dcpName"] as string;
                    if (reader["dcpNuts"] is DBNull)
                    {
                        xmlDcp.dcpNUTS = null;
                    }
                    else
                    {
                        xmlDcp.dcpNUTS = dataFactory.getNutsCode(reader["dcpNuts"]);
                    }

                    // Coordinates are stored as text. A NULL sets the Specified flag to false so
                    // the value is left out. Otherwise the text is parsed by
                    // DataAccessFactory.parseDBDecimal and cast to decimal.
                    xmlDcp.dcpLatitudeSpecified = !(reader["dcpLatitude"] is DBNull);
                    if (xmlDcp.dcpLatitudeSpecified)
                    {
                        xmlDcp.dcpLatitude = (decimal)DataAccessFactory.parseDBDecimal(reader["dcpLatitude"]);
                    }
            
                    xmlDcp.dcpLongitudeSpecified = !(reader["dcpLongitude"] is DBNull);
                    if (xmlDcp.dcpLongitudeSpecified)
                    {
                        xmlDcp.dcpLongitude = (decimal)DataAccessFactory.parseDBDecimal(reader["dcpLongitude"]);
                    }
                    // Each list field is mapped from lovID back to lovKey only when the column is
                    // not NULL; a NULL column leaves the XML property null.
                    if (reader["dcpWaterBodyType"] is DBNull)
                    {
                        xmlDcp.dcpWaterBodyType = null;
                    }
                    else
                    {
                        xmlDcp.dcpWaterBodyType = dataFactory.getLovRowByID(reader["dcpWaterBodyType"])["lovKey"] as string;
                    }
                    if (reader["dcpIrrigation"] is DBNull)
                    {
                        xmlDcp.dcpIrrigation = null;
                    }
                    else
                    {
                        xmlDcp.dcpIrrigation = dataFactory.getLovRowByID(reader["dcpIrrigation"])["lovKey"] as string;
                    }
                    if (reader["dcpTypeOfReceivingArea"] is DBNull)
                    {
                        xmlDcp.dcpTypeOfReceivingArea = null;
                    }
                    else
                    {
                        xmlDcp.dcpTypeOfReceivingArea = dataFactory.getLovRowByID(reader["dcpTypeOfReceivingArea"])["lovKey"] as string;
                    }
                    // The receiving-area id becomes its code through a query for each row, and a
                    // NULL id leaves rcaID null.
                    if (reader["rcaID"] is DBNull)
                    {
                        xmlDcp.rcaID = null;
                    }
                    else
                    {
                        IDbCommand rcaCodeCmd = dataFactory.CreateCommand("SELECT rcaCode FROM T_ReceivingAreas WHERE rcaID = ?;", conn, trans);
                        rcaCodeCmd.Parameters.Add(dataFactory.CreateParameter("@rcaID", DbType.Int64, 0, "rcaID", reader["rcaID"]));
                        xmlDcp.rcaID = rcaCodeCmd.ExecuteScalar() as string;
                    }
                    if (reader["dcpWaterbodyID"] is DBNull)
                    {
                        xmlDcp.dcpWaterbodyID = null;
                    }
                    else
                    {
                        xmlDcp.dcpWaterbodyID = reader["dcpWaterbodyID"] as string;
                    }
                    if (reader["dcpSurfaceWaters"] is DBNull)
                    {
                        xmlDcp.dcpSurfaceWaters = null;
                    }
                    else
                    {
                        xmlDcp.dcpSurfaceWaters = dataFactory.getLovRowByID(reader["dcpSurfaceWaters"])["lovKey"] as string;
                    }

                    if (reader["dcpNotAffect"] is DBNull)
                    {
                        xmlDcp.dcpNotAffect = null;
                    }
                    else
                    {
                        xmlDcp.dcpNotAffect = dataFactory.getLovRowByID(reader["dcpNotAffect"])["lovKey"] as string;
                    }
                    if (reader["dcpMSProvide"] is DBNull)
                    {
                        xmlDcp.dcpMSProvide = null;
                    }
                    else
                    {
                        xmlDcp.dcpMSProvide = dataFactory.getLovRowByID(reader["dcpMSProvide"])["lovKey"] as string;
                    }
                    if (reader["dcpCOMAccept"] is DBNull)
                    {
                        xmlDcp.dcpCOMAccept = null;
                    }
                    else
                    {
                        xmlDcp.dcpCOMAccept = dataFactory.getLovRowByID(reader["dcpCOMAccept"])["lovKey"] as string;
                    }
                    xmlDcp.dcpGroundWater = reader["dcpGroundWater"] as string;
                    xmlDcp.dcpReceivingWater = reader["dcpReceivingWater"] as string;
                    xmlDcp.dcpWFDSubUnit = reader["dcpWFDSubUnit"] as string;
                    xmlDcp.dcpWFDRBD = reader["dcpWFDRBD"] as string;
                    xmlDcp.dcpRemarks = reader["dcpRemarks"] as string;

                    // A date counts as present only when the column holds a DateTime. DBNull gives
                    // false, so the date is left out and its Specified flag stays false.
                    xmlDcp.dcpWFDRBDReferenceDateSpecified = reader["dcpWFDRBDReferenceDate"] is DateTime;
                    if (xmlDcp.dcpWFDRBDReferenceDateSpecified)
                    {
                        xmlDcp.dcpWFDRBDReferenceDate = (DateTime)reader["dcpWFDRBDReferenceDate"];
                    }

                    xmlDcp.dcpWaterBodyReferenceDateSpecified = reader["dcpWaterBodyReferenceDate"] is DateTime;
                    if (xmlDcp.dcpWaterBodyReferenceDateSpecified)
                    {
                        xmlDcp.dcpWaterBodyReferenceDate = (DateTime)reader["dcpWaterBodyReferenceDate"];
                    }

                    xmlDcp.dcpGroundWaterReferenceDateSpecified = reader["dcpGroundWaterReferenceDate"] is DateTime;
                    if (xmlDcp.dcpGroundWaterReferenceDateSpecified)
                    {
                        xmlDcp.dcpGroundWaterReferenceDate = (DateTime)reader["dcpGroundWaterReferenceDate"];
                    }

                    xmlDcp.dcpReceivingWaterReferenceDateSpecified = reader["dcpReceivingWaterReferenceDate"] is DateTime;
                    if (xmlDcp.dcpReceivingWaterReferenceDateSpecified)
                    {
                        xmlDcp.dcpReceivingWaterReferenceDate = (DateTime)reader["dcpReceivingWaterReferenceDate"];
                    }

                    xmlDcp.dcpWFDSubUnitReferenceDateSpecified = reader["dcpWFDSubUnitReferenceDate"] is DateTime;
                    if (xmlDcp.dcpWFDSubUnitReferenceDateSpecified)
                    {
                        xmlDcp.dcpWFDSubUnitReferenceDate = (DateTime)reader["dcpWFDSubUnitReferenceDate"];
                    }

                    // The object is added before success or failure is reported, so a row that
                    // breaks a rule is still exported.
                    xmlDcps.Add(xmlDcp);

                    if (qaacViolated)
                    {
                        reportFail();
                    }
                    else
                    {
                        reportSuccess();
                    }
                }
                catch (Exception ex)
                {
                    logError("Exception: " + ex.ToString());
                    reportFail();
                }
            }
            reader.Close();
            // With no rows this is an empty array, not null.
            report.DischargePoints = xmlDcps.ToArray();
        }

        // Export data from config-Database in text File
        public override void exportData(StreamWriter wr, DataRow repPeriod)
        {
            // Query for uwwCode which is not in config-Database
            IDbCommand uwwCmd = dataFactory.CreateCommand("SELECT uwwCode FROM T_UWWTPS WHERE uwwID = ?;", conn, trans);
            // The parameter is named @uwwCode but carries the plant id read from each row. As the
            // only ? in the query, it binds by position.
            IDataParameter uwwIDPrm = dataFactory.CreateParameter("@uwwCode", DbType.Int32, 0, "uwwID", null);
            uwwCmd.Parameters.Add(uwwIDPrm);
            // Query for rcaCode which is not in config-Database
            IDbCommand rcaCodeCmd = dataFactory.CreateCommand("SELECT rcaCode FROM T_ReceivingAreas WHERE rcaID = ?;", conn, trans);
            // Like the plant lookup, this parameter carries the receiving-area id even though it
            // is named @rcaCode.
            IDataParameter rcaIDPrm = dataFactory.CreateParameter("@rcaCode", DbType.Int32, 0, "rcaID", null);
            rcaCodeCmd.Parameters.Add(rcaIDPrm);
            logInfo("========================================================================");
            logInfo("  Exporting DischargePoints");
            logInfo("========================================================================");

            // One array is reused for every row. Each slot is written again on each row (the
            // exportDate slot after the inner loop), so no value carries over from an earlier row.
            string[] flds = new string[dcpFldNames.Length];

            // Create command
            IDbCommand cmd = CreateSelectCommand();
            // Index 0 is the repID parameter, the only parameter of the SELECT.
            setParameterValue(cmd, 0, repPeriod["repID"]);

            // Execute select command
            IDataReader reader = cmd.ExecuteReader();

            // try/finally closes the reader even when a row throws. There is no catch per row, so
            // an exception ends the export and reaches the caller after the lines already written.
            try
            {
                while (reader.Read())
                {
                    bool qaacViolated = false;
                    int fldNbr = 0;
                    for (int i = 0; i < dcpFldNames.Length; i++)
                    {
                        string fldName = dcpFldNames[i];

                        if (!fldName.Equals("exportDate"))
                        {
                            // The rule check reads the column by name. repCode is not a column of
                            // the SELECT, so it is left out here.
                            if (!fldName.Equals("repCode") && !fldName.Equals("rptMStateKey"))
                            {
                                if (!checkQAACRule(reader[fldName], fldName, repPeriod, false, null))
                                {
                                    qaacViolated = true;
                                }
                            }
                            // Columns are read by position fldNbr, which lags i by one after
                            // exportDate. Slot i of flds keeps the dcpFldNames order, so each
                            // written line has the layout that importData reads.
                            switch (fldName)
                            {
                                case "repCode":
                                    // The report code comes from the period row, not from the
                                    // repID column at this position.
                                    flds[i] = getReaderValueString(repPeriod["repCode"]);
                                    break;
                                case "dcpState":
                                    // We use a LOV, we export the gml-Code, but we need the id for the join
                                    flds[i] = getReaderValueString(dataFactory.getLovRowByID(reader[fldNbr])["lovKey"]);
                                    break;
                                case "dcpNuts":
                                    flds[i] = dataFactory.getNutsCode(reader[fldNbr]);
                                    break;
                                case "uwwID":
                                    // Execute select to get code of uwwID
                                    uwwIDPrm.Value = reader[fldNbr];
                                    // The plant id is replaced by the plant's code, so the file
                                    // carries codes that importData resolves back to ids.
                                    flds[i] = getReaderValueString(uwwCmd.ExecuteScalar());
                                    break;
                                case "dcpLongitude":
                                case "dcpLatitude":
                                    // The stored text is parsed to a decimal and written back as
                                    // text, so the file holds the parsed form of the coordinate.
                                    flds[i] = getReaderValueString(DataAccessFactory.parseDBDecimal(reader[fldNbr]));
                                    break;
                                case "dcpWaterBodyType":
                                    flds[i] = getReaderValueString(dataFactory.getLovRowByID(reader[fldNbr])["lovKey"]);
                                    break;
                                case "dcpIrrigation":
                                    flds[i] = getReaderValueString(dataFactory.getLovRowByID(reader[fldNbr])["lovKey"]);
                                    break;
                                case "dcpTypeOfReceivingArea":
                                    flds[i] = getReaderValueString(dataFactory.getLovRowByID(reader[fldNbr])["lovKey"]);
                                    break;
                                case "rcaID":
                                    // Execute select to get code of rcaID
                                    rcaIDPrm.Value = reader[fldNbr];
                                    // An empty or missing receiving-area code is reported to the
                                    // logger under DCPWithoutRA. This does not set qaacViolated,
                                    // so the row can still count as a success.
                                    flds[i] = getReaderValueString(rcaCodeCmd.ExecuteScalar());
                                    if (flds[i] == null || flds[i].Length < 1)
                                    {
                                        logger.reportFail("DCPWithoutRA");
                                    }

                                    break;
                                case "dcpSurfaceWaters":
                                    flds[i] = getReaderValueString(dataFactory.getLovRowByID(reader[fldNbr])["lovKey"]);
                                    break;
                                case "dcpNotAffect":
                                    flds[i] = getReaderValueString(dataFactory.getLovRowByID(reader[fldNbr])["lovKey"]);
                                    break;
                                case "dcpMSProvide":
                                    flds[i] = getReaderValueString(dataFactory.getLovRowByID(reader[fldNbr])["lovKey"]);
                                    break;
                                case "dcpCOMAccept":
                                    flds[i] = getReaderValueString(dataFactory.getLovRowByID(reader[fldNbr])["lovKey"]);
                                    break;
                                default:
                                    flds[i] = getReaderValueString(reader[fldNbr]);
                                    break;
                            }
                            fldNbr++;
                        }
                    }
                    // exportDate is filled last with the current time formatted by conv. Each row
                    // gets its own timestamp, taken when the row is written, and importData skips
                    // this field.
                    flds[Array.IndexOf(dcpFldNames, "exportDate")] = conv.formatDateLong(DateTime.Now);
                    // string.Join writes null slots as empty text. A NULL column therefore becomes
                    // an empty field between tabs, which importData reads back as a missing value.
                    wr.WriteLine(string.Join("\t", flds));
                    if (qaacViolated)
                    {
                        reportFail();
                    }
                    else
                    {
                        reportSuccess();
                    }
                }
            }
            finally
            {
                reader.Close();
            }
        }

        /// <summary>
        /// collection must be an array of the generated discharge-point type. Otherwise the as cast
        /// yields null and the foreach throws before any record is handled.
        /// </summary>
        public override void importXML(object collection, DataRow repPeriod)
        {
            xml.UWWTD_DataUWWTD_ReportDischargePoint[] dcps = collection as xml.UWWTD_DataUWWTD_ReportDischargePoint[];
            // Create resources

            bool qaacViolated = false;

            // Query for uwwCode which is not in config-Database
            object resultValue;
            // The plant lookup is fixed to this period's repID. Index 1, the uwwCode parameter, is
            // set for each record.
            IDbCommand uwwIDCmd = dataFactory.CreateCommand("SELECT uwwID from T_UWWTPS WHERE repID = ? and uwwCode = ?;", conn, trans);
            uwwIDCmd.Parameters.Add(dataFactory.CreateParameter("@repID", DbType.Int64, 0, "repID", repPeriod["repID"]));
            uwwIDCmd.Parameters.Add(dataFactory.CreateParameter("@uwwCode", DbType.String, 32, "uwwCode", null));

            // Select Codes in config-Database
            IDbCommand rcaIDCmd = dataFactory.CreateCommand("SELECT rcaID from T_ReceivingAreas WHERE repID = ? and rcaCode = ?;", conn, trans);
            rcaIDCmd.Parameters.Add(dataFactory.CreateParameter("@repID", DbType.Int64, 0, "repID", repPeriod["repID"]));
            rcaIDCmd.Parameters.Add(dataFactory.CreateParameter("@rcaCode", DbType.String, 32, "rcaCode", null));

            logInfo("========================================================================");
            logInfo("  Importing Dischargepoints");
            logInfo("========================================================================");

            // Create Commant to insert values
            IDbCommand cmd = CreateCommand();
            string fldName;
            object value;

            // One INSERT command serves all records, and all 27 of its parameters are set again
            // for each record in column order. If a record throws part way, its insert is skipped
            // and the next record overwrites every value.
            foreach (xml.UWWTD_DataUWWTD_ReportDischargePoint dcp in dcps)
            {
                try
                {
                    // Reset for each record. A failed rule check or a failed lookup below sets it.
                    qaacViolated = false;

                    // Check all rules
                    foreach (string xmlFldName in dcpFldNames)
                    {
                        try
                        {
                            // repCode has no field in the XML object and exportDate is never
                            // stored, so neither is checked.
                            if (xmlFldName.Equals("repCode") || xmlFldName.Equals("exportDate"))
                            {
                                continue;
                            }

                            fldName = xmlFldName;
                            // The XML class spells this field dcpNUTS, so the name is changed
                            // before the reflection lookup. The rule check also receives the
                            // changed name.
                            if (fldName.Equals("dcpNuts"))
                            {
                                fldName = "dcpNUTS";
                            }

                            // Fields are read by reflection, using the dcpFldNames spelling. If
                            // the XML class lacks a name, GetField returns null and GetValue
                            // throws. The inner catch logs that and moves to the next field
                            // without marking the record.
                            value = dcp.GetType().GetField(fldName).GetValue(dcp);

                            // if there is a Specified-field for this field, it must be set to true
                            if (dcp.GetType().GetField(fldName + "Specified") != null && !(bool)dcp.GetType().GetField(fldName + "Specified").GetValue(dcp))
                            {
                                // An optional value whose Specified flag is false counts as
                                // missing. For example, an unset latitude's default 0 is not taken
                                // for a real coordinate.
                                value = null;
                            }

                            if (!checkQAACRule(value, fldName, repPeriod, true, null))
                            {
                                qaacViolated = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            logError("Error in " + xmlFldName + ": " + ex.ToString());
                        }
                    }

                    // fldNbr counts parameters in INSERT column order. Each setParameterValue call
                    // below uses it and then advances it, so the calls must stay in this order.
                    int fldNbr = 0;
                    // Create Commant to insert values

                    setParameterValue(cmd, fldNbr++, dataFactory.getLovRowByKey("STAT", dcp.dcpState)["lovID"]);
                    // repID always comes from the period being imported, not from the record.
                    setParameterValue(cmd, fldNbr++, repPeriod["repID"]);

                    // Index 1 is the code parameter of the plant lookup. A code with no plant in
                    // this period yields null, which is logged, marks the record and is passed on
                    // as the value.
                    setParameterValue(uwwIDCmd, 1, dcp.uwwID);
                    resultValue = uwwIDCmd.ExecuteScalar();
                    if (resultValue == null)
                    {
                        logError("uwwID \"" + dcp.uwwID + "\" could not be found");
                        qaacViolated = true;
                    }
                    setParameterValue(cmd, fldNbr++, resultValue);

                    setParameterValue(cmd, fldNbr++, dcp.dcpCode);
                    setParameterValue(cmd, fldNbr++, dcp.dcpName);
                    // The NUTS code is converted to its id, and the record's dcpNUTS is passed as
                    // is, even when it is null.
                    setParameterValue(cmd, fldNbr++, dataFactory.getNUTSIdForNUTSCode(dcp.dcpNUTS));

                    // Each coordinate is written only when its Specified flag is set, and null
                    // otherwise, so the default 0 of an unset decimal is not stored.
                    if (dcp.dcpLatitudeSpecified)
                    {
                        setParameterValue(cmd, fldNbr++, dcp.dcpLatitude);
                    }
                    else
                    {
                        setParameterValue(cmd, fldNbr++, null);
                    }
                    if (dcp.dcpLongitudeSpecified)
                    {
                        setParameterValue(cmd, fldNbr++, dcp.dcpLongitude);
                    }
                    else
                    {
                        setParameterValue(cmd, fldNbr++, null);
                    }

                    // This is the same choice as in the text import. A dcpSurfaceWaters of "1"
                    // selects WATTYP1, and anything else, null included, selects WATTYP2. The null
                    // test keeps Equals from being called on null.
                    string watType = "WATTYP2";
                    if (dcp.dcpSurfaceWaters != null && dcp.dcpSurfaceWaters.Equals("1"))
                    {
                        watType = "WATTYP1";
                    }
                    DataRow lovRw = dataFactory.getLovRowByKey(watType, dcp.dcpWaterBodyType);
                    // An unknown water body type is logged, marks the record and is passed as
                    // null, while the rest of the record is still inserted.
                    if (lovRw == null)
                    {
                        logError("lov-entry for " + watType + " \"" + dcp.dcpWaterBodyType + "\" could not be found");
                        qaacViolated = true;
                        setParameterValue(cmd, fldNbr++, null);
                    }
                    else
                    {
                        setParameterValue(cmd, fldNbr++, lovRw["lovID"]);
                    }

                    // A missing irrigation value is passed as null without a lookup. A present one
                    // is converted through the LAND list.
                    if (dcp.dcpIrrigation != null)
                    {
                        setParameterValue(cmd, fldNbr++, dataFactory.getLovRowByKey("LAND", dcp.dcpIrrigation)["lovID"]);
                    }
                    else
                    {
                        setParameterValue(cmd, fldNbr++, null);
                    }
                    value = dcp.dcpTypeOfReceivingArea;
                    // A missing type of receiving area is stored as NULL.
                    if ("CSA".Equals(value))
                    {
                        // CSA is stored under the RATYP key SA. "CSA".Equals(value) returns false
                        // rather than throwing when value is null.
                        value = "SA";
                    }
                    value = dataFactory.getLovRowByKey("RATYP", value as string)["lovID"];
                    setParameterValue(cmd, fldNbr++, value);

                    resultValue = null;
                    // A missing or empty receiving-area code is passed as null without a lookup. A
                    // code with no match in the period is logged, marks the record, and the lookup
                    // result is still passed on.
                    if (dcp.rcaID == null || dcp.rcaID.Length < 1)
                    {
                        setParameterValue(cmd, fldNbr++, null);

                    }
                    else
                    {
                        setParameterValue(rcaIDCmd, 1, dcp.rcaID);
                        resultValue = rcaIDCmd.ExecuteScalar();
                        if (resultValue == null || resultValue is DBNull)
                        {
                            logError("rcaID \"" + dcp.rcaID + "\" could not be found");
                            qaacViolated = true;
                        }
                        setParameterValue(cmd, fldNbr++, resultValue);
                    }

                    // The yes/no fields go from lovKey to lovID through the YN list.
                    // dcpWaterbodyID sits between them because that is its column position.
                    value = dataFactory.getLovRowByKey("YN", dcp.dcpSurfaceWaters)["lovID"];
                    setParameterValue(cmd, fldNbr++, value);
                    setParameterValue(cmd, fldNbr++, dcp.dcpWaterbodyID);
                    value = dataFactory.getLovRowByKey("YN", dcp.dcpNotAffect)["lovID"];
                    setParameterValue(cmd, fldNbr++, value);
                    value = dataFactory.getLovRowByKey("YN", dcp.dcpMSProvide)["lovID"];
                    setParameterValue(cmd, fldNbr++, value);
                    value = dataFactory.getLovRowByKey("YN", dcp.dcpCOMAccept)["lovID"];
                    setParameterValue(cmd, fldNbr++, value);
                    setParameterValue(cmd, fldNbr++, dcp.dcpGroundWater);
                    setParameterValue(cmd, fldNbr++, dcp.dcpReceivingWater);
                    setParameterValue(cmd, fldNbr++, dcp.dcpWFDSubUnit);
                    setParameterValue(cmd, fldNbr++, dcp.dcpWFDRBD);
                    setParameterValue(cmd, fldNbr++, dcp.dcpRemarks);

                    // Each reference date is written only when its Specified flag is set, and null
                    // otherwise.
                    if (dcp.dcpWFDRBDReferenceDateSpecified)
                    {
                        setParameterValue(cmd, fldNbr++, dcp.dcpWFDRBDReferenceDate);
                    }
                    else
                    {
                        setParameterValue(cmd, fldNbr++, null);
                    }
                    if (dcp.dcpWaterBodyReferenceDateSpecified)
                    {
                        setParameterValue(cmd, fldNbr++, dcp.dcpWaterBodyReferenceDate);
                    }
                    else
                    {
                        setParameterValue(cmd, fldNbr++, null);
                    }
                    if (dcp.dcpGroundWaterReferenceDateSpecified)
                    {
                        setParameterValue(cmd, fldNbr++, dcp.dcpGroundWaterReferenceDate);
                    }
                    else
                    {
                        setParameterValue(cmd, fldNbr++, null);
                    }
                    if (dcp.dcpReceivingWaterReferenceDateSpecified)
                    {
                        setParameterValue(cmd, fldNbr++, dcp.dcpReceivingWaterReferenceDate);
                    }
                    else
                    {
                        setParameterValue(cmd, fldNbr++, null);
                    }
                    if (dcp.dcpWFDSubUnitReferenceDateSpecified)
                    {
                        setParameterValue(cmd, fldNbr++, dcp.dcpWFDSubUnitReferenceDate);
                    }
                    else
                    {
                        setParameterValue(cmd, fldNbr++, null);
                    }
                    // The insert runs even for a record that broke a rule. qaacViolated only
                    // decides whether the record is reported as a success or a failure.
                    cmd.ExecuteNonQuery();
                    if (!qaacViolated)
                    {
                        reportSuccess();
                    }
                    else
                    {
                        reportFail();
                    }
                }
                catch (Exception ex)
                {
                    // A record that throws is logged, with its stack trace at info level, then
                    // reported as failed and skipped. The next record is still handled.
                    logError("Failed to import data - " + ex.Message);
                    logInfo(ex.StackTrace);
                    reportFail();
                }
            }
        }


        /// <summary>
        /// Checks one field value against its rule and logs the outcome, and a field with no case
        /// passes silently. Imports pass text or XML values, mostly list keys; exports pass stored
        /// values, mostly ids. Several rules therefore branch on whether value is a string. An
        /// error sets the result to false and goes to logError. A hint goes to logInfo and never
        /// changes the result.
        /// </summary>
        public override bool checkQAACRule(object value, string fieldName, DataRow repPeriod, bool isImport, string lineInfo)
        {
            bool result = true;
            string errorMessage = "";
            string infoMessage = "";

            switch (fieldName)
            {
                case "dcpState":
                    if (!checkFieldMandatoryPresence(value, fieldName, ref errorMessage))
                    {
                        result = false;
                    }
                    else
                    {
                        // A text value is a list key and must resolve to a STAT row whose lovID is
                        // not DBNull. Any other value is a stored id and must equal the lovID of
                        // STAT key "0" or "1".
                        if (value is string)
                        {
                            if (dataFactory.getLovRowByKey("STAT", value as string)["lovID"] is DBNull)
                            {
                                result = false;
                                errorMessage = fieldName + " not set to a correct value (" + value + ")";
                            }
                        }
                        else
                        {
                            if (!(value.Equals(dataFactory.getLovRowByKey("STAT", "0")["lovID"]) || value.Equals(dataFactory.getLovRowByKey("STAT", "1")["lovID"])))
                            {
                                result = false;
                                errorMessage = fieldName + " not set to a correct value (" + value + ")";
                            }
                        }
                    }
                    break;
                case "uwwID":
                    // The plant only has to be present; no lookup is done here, since the
                    // importers resolve the code themselves.
                    result = checkFieldMandatoryPresence(value, fieldName, ref errorMessage);
                    break;
                case "dcpCode":
                    if (checkFieldMandatoryPresence(value, fieldName, ref errorMessage))
                    {
                        if (value is string)
                        {
                            // The reporter's member-state key comes from the parent row of the
                            // report period, through the relation T_ReporterT_ReportPeriod. For
                            // example, with key "XX", code "XX0001" passes and "YY0001" fails. The
                            // comparison is case-sensitive.
                            string rptMStateKey = repPeriod.GetParentRow("T_ReporterT_ReportPeriod")["rptMStateKey"] as string;
                            if (!((string)value).StartsWith(rptMStateKey))
                            {
                                result = false;
                                errorMessage = fieldName + " for this reporter should start with " + rptMStateKey;
                            }
                        }
                    }
                    else
                    {
                        result = false;
                    }
                    break;
                case "rcaID":
                    // The receiving area is optional. A present text code that does not start with
                    // the member-state key only produces an info message and never fails the
                    // field. Stored ids are not strings, so exports skip the prefix test.
                    if (checkOptionalPresence(value, fieldName, ref infoMessage))
                    {

                        if (value is string)
                        {
                            string rptMStateKey = repPeriod.GetParentRow("T_ReporterT_ReportPeriod")["rptMStateKey"] as string;
                            if (!((string)value).StartsWith(rptMStateKey))
                            {
                                infoMessage = fieldName + " should start with " + rptMStateKey;
                            }
                        }
                    }
                    break;

                case "dcpWaterBodyType":
                    if (checkFieldMandatoryPresence(value, fieldName, ref errorMessage))
                    {
                        if (value is string)
                        {
                            // Only text values, as on import, are compared with the five accepted
                            // codes. On export a stored id is only checked for presence.
                            string waterBodyType = (string)value;

                            // see ACC-05
                            if (!(waterBodyType.Equals("CW") || waterBodyType.Equals("ES") || waterBodyType.Equals("FW") || waterBodyType.Equals("LC") || waterBodyType.Equals("LF")))
                            {
                                result = false;
                                errorMessage = fieldName + " has wrong Value " + waterBodyType + "; should be one of CW, ES, FW, LC or LF";
                            }
                        }
                    }
                    else
                    {
                        result = false;
                    }
                    break;

                // Coordinates are optional. A missing one can only add an info message, and this
                // field never fails.
                case "dcpLatitude":
                case "dcpLongitude":
                    // QI-CON-1 Existence of waste water discharge points and their coordinates
                    checkOptionalPresence(value, fieldName, ref infoMessage);
                    break;

                case "dcpTypeOfReceivingArea":
                    // A missing type keeps the info message from the presence check. A present one
                    // clears it and must then pass the RATYP list check.
                    if (checkOptionalPresence(value, fieldName, ref infoMessage))
                    {
                        infoMessage = "";
                        if (!checkLOVValue(value, fieldName, "RATYP", ref errorMessage, isImport, null))
                        {
                            result = false;
                        }
                    }
                    break;

                case "dcpIrrigation":
                    // A missing irrigation value stays silent, because its info message is
                    // cleared. A present one must pass the LAND list check.
                    if (!checkOptionalPresence(value, fieldName, ref infoMessage))
                    {
                        infoMessage = "";
                    }
                    else
                    {
                        if (!checkLOVValue(value, fieldName, "LAND", ref errorMessage, isImport, null))
                        {
                            result = false;
                        }
                    }

                    break;
                case "rcaOverlappingSA":
                // rcaOverlappingSA shares the yes/no rule with dcpSurfaceWaters. It is not in
                // dcpFldNames, so this class's own calls reach the rule only through
                // dcpSurfaceWaters.
                case "dcpSurfaceWaters":
                    if (!checkOptionalPresence(value, fieldName, ref infoMessage))
                    {
                        infoMessage = "";
                    }
                    else
                    {
                        if (!checkLOVValue(value, fieldName, "YN", ref errorMessage, isImport, null))
                        {
                            result = false;
                        }
                    }
                    break;



            }

            // Errors and hints are logged separately, so one field can log both. For example, with
            // lineInfo "line: 7", a failed code check logs "line: 7 - dcpCode for this reporter
            // should start with XX".
            if (!result)
            {
                if (lineInfo != null)
                {
                    errorMessage = lineInfo + " - " + errorMessage;
                }
                logError(errorMessage);
            }
            // An info message is logged even when the field passes, prefixed with lineInfo in the
            // same way as an error.
            if (infoMessage.Length > 0)
            {
                if (lineInfo != null)
                {
                    infoMessage = lineInfo + " - " + infoMessage;
                }
                logInfo(infoMessage);
            }

            return result;
        }
    }
}
