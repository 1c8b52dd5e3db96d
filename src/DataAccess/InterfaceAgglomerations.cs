/*
 * Moves the agglomeration records of one report period between the T_Agglomerations table and two
 * exchange forms: tab-separated text lines and UWWTD_DataUWWTD_Report objects. The text import and
 * export rely on one index meaning the same field in aggFldNames, in the line, in the insert
 * parameters and in the select columns. The XML paths instead set parameters by a running counter
 * and read columns by name. Each path validates fields through checkQAACRule, converts code-list
 * keys to stored ids or back, and reports most records through reportSuccess or reportFail. The
 * text import defers links to big cities not yet in T_BigCity until all lines are inserted, then
 * creates those cities and updates the links; all commands run on the connection and transaction
 * handed to the constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using at.zenterix.uwwtd2008.xml;

namespace at.zenterix.uwwtd2008.DataAccess
{
    /// <summary>
    /// Positions must line up across aggFldNames, the insert parameters and the select columns, so
    /// a column added to one of them has to be added at the same position in the others. The last
    /// name, exportDate, sits at the position of the aggForecast column and parameter, and every
    /// loop over aggFldNames skips it there.
    /// </summary>
    internal class InterfaceAgglomerations : InterfaceBase
    {
        /// <summary>
        /// this array holds the order of fields for imports and exports
        /// </summary>
        private string[] aggFldNames = {"aggState",
            "repCode", //this field does not exist in db - it will be converted to repID
            "aggCode",
            "aggName",
            "aggNUTS",
            "aggLatitude",
            "aggLongitude",
            "aggGenerated",
            "bigID", // this will be the big city's code in export and import
            "aggCalculation",
            "aggChanges",
            "aggChangesComment",
            "aggPeriodOver",
            "aggC1",
            "aggMethodC1",
            "aggC2",
            "aggMethodC2",
            "aggPercWithoutTreatment",
            "aggMethodWithoutTreatment",
            "aggPercPrimTreatment",
            "aggPercSecTreatment",
            "aggPercStringentTreatment",
            "aggHaveRegistrationSystem",
            "aggExistMaintenancePlan",
            "aggPressureTest",
            "aggVideoInspections",
            "aggOtherMeasures",
            "aggExplanationOther",
            "aggSewageNetwork",
            "aggBestTechnicalKnowledge",
            "aggDilutionRates",
            "aggCapacity",
            "aggAccOverflows",
            "aggAccOverflowNumber",
            "aggSewerOverflows_m3",
            "aggSewerOverflows_pe",
            "aggRemarks",
            "aggCollectedThroughIAS",
            "exportDate"
        };

        /// <summary>
        /// Hands connection, transaction and converter to the base class; every command built below
        /// is bound to that connection and transaction, so both must stay usable while any method
        /// of this object runs.
        /// </summary>
        public InterfaceAgglomerations(IDbConnection conn, IDbTransaction trans, DataFormatConverter conv)
            : base(conn, trans, conv)
        { }

        /// <summary>
        /// Creates the command to add a Big City.
        /// </summary>
        /// <returns></returns>
        private IDbCommand CreateInsertBigCityCommand()
        {
            // The ? placeholders are positional, so the parameters below must be added in this
            // same order; importData fills them by index 0, 1 and 2 as city code, country key and
            // city name.
            string sql = "INSERT INTO T_BigCity (bigCityID, bigCountryCode, bigCity) VALUES (?, ?, ?);";
            IDbCommand cmd = dataFactory.CreateCommand(sql, conn, trans);

            cmd.Parameters.Add(dataFactory.CreateParameter("@bigCityID", DbType.String, 32, "bigCityID", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@bigCountryCode", DbType.String, 4, "bigCountryCode", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@bigCity", DbType.String, 255, "bigCity", null));

            return cmd;
        }

        /// <summary>
        /// Creates the Command used to set BigCityID for Agglomerations.
        /// </summary>
        /// <returns></returns>
        private IDbCommand CreateUpdateAggloCommand()
        {
            // Links an already inserted agglomeration, found by its code and report id, to a big
            // city row; importData runs it in its second pass, when the T_BigCity row exists, so
            // the bigID foreign key can be satisfied.
            string sql = "UPDATE T_Agglomerations set bigID = ? WHERE aggCode = ? and repID = ?;";
            IDbCommand cmd = dataFactory.CreateCommand(sql, conn, trans);

            // importData sets these by index 0, 1 and 2, so this order must match the
            // placeholders: bigID, then aggCode, then repID.
            cmd.Parameters.Add(dataFactory.CreateParameter("@bigID", DbType.Int32, 0, "bigID", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggCode", DbType.String, 32, "aggCode", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@repID", DbType.Int32, 0, "repID", null));

            return cmd;
        }

        /// <summary>
        /// creates the command to select all agglomerations for a report period
        /// </summary>
        /// <returns>the command</returns>
        private IDbCommand CreateSelectCommand()
        {
            // Columns follow aggFldNames position by position, except that repID stands where
            // aggFldNames has repCode and aggForecast where it has exportDate; exportData reads
            // this reader by that shared index, exportXML by column name.
            string sql =
                "SELECT aggState, " +
                    "repID, " +
                    "aggCode, " +
                    "aggName, " +
                    "aggNUTS, " +
                    "aggLatitude, " +
                    "aggLongitude, " +
                    "aggGenerated, " +
                    "bigID, " +
                    "aggCalculation, " +
                    "aggChanges, " +
                    "aggChangesComment, " +
                    "aggPeriodOver, " +
                    "aggC1, " +
                    "aggMethodC1, " +
                    "aggC2, " +
                    "aggMethodC2, " +
                    "aggPercWithoutTreatment, " +
                    "aggMethodWithoutTreatment, " +
                    "aggPercPrimTreatment, " +
                    "aggPercSecTreatment, " +
                    "aggPercStringentTreatment, " +
                    "aggHaveRegistrationSystem, " +
                    "aggExistMaintenancePlan, " +
                    "aggPressureTest, " +
                    "aggVideoInspections, " +
                    "aggOtherMeasures, " +
                    "aggExplanationOther, " +
                    "aggSewageNetwork, " +
                    "aggBestTechnicalKnowledge, " +
                    "aggDilutionRates, " +
                    "aggCapacity, " +
                    "aggAccOverflows, " +
                    "aggAccOverflowNumber, " +
                    "aggSewerOverflows_m3, " +
                    "aggSewerOverflows_pe, " +
                    "aggRemarks, " +
                    "aggCollectedThroughIAS, " +
                    "aggForecast " +
                    "FROM T_Agglomerations " +
                    "WHERE repID = ?";
            IDbCommand cmd = dataFactory.CreateCommand(sql, conn, trans);

            // The only parameter is the report id; exportData sets it by index 0 and exportXML by
            // the name @repID, and both refer to this one.
            cmd.Parameters.Add(dataFactory.CreateParameter("@repID", DbType.Int32, 0, "repID", null));
            
            return cmd;
        }

        /// <summary>
        /// creates the command for insert of an agglomeration
        /// </summary>
        /// <returns>the command</returns>
        private IDbCommand CreateCommand()
        {
            // The column list, the 39 placeholders and the parameters added below must stay equal
            // in number and order, because importData sets parameters by aggFldNames index and
            // importXML by a counter that walks them one by one.
            string sql = "INSERT INTO T_Agglomerations (" +
                "aggState, " +
                "repID, " +
                "aggCode, " +
                "aggName, " +
                "aggNUTS, " +
                "aggLatitude, " +
                "aggLongitude, " +
                "aggGenerated, " +
                "bigID, " +
                "aggCalculation, " +
                "aggChanges, " +
                "aggChangesComment, " +
                "aggPeriodOver, " +
                "aggC1, " +
                "aggMethodC1, " +
                "aggC2, " +
                "aggMethodC2, " +
                "aggPercWithoutTreatment, " +
                "aggMethodWithoutTreatment, " +
                "aggPercPrimTreatment, " +
                "aggPercSecTreatment, " +
                "aggPercStringentTreatment, " +
                "aggHaveRegistrationSystem, " +
                "aggExistMaintenancePlan, " +
                "aggPressureTest, " +
                "aggVideoInspections, " +
                "aggOtherMeasures, " +
                "aggExplanationOther, " +
                "aggSewageNetwork, " +
                "aggBestTechnicalKnowledge, " +
                "aggDilutionRates, " +
                "aggCapacity, " +
                "aggAccOverflows, " +
                "aggAccOverflowNumber, " +
                "aggSewerOverflows_m3, " +
                "aggSewerOverflows_pe, " +
                "aggRemarks, " +
                "aggCollectedThroughIAS, " +
                "aggForecast) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " +
                "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?); ";
            IDbCommand cmd = dataFactory.CreateCommand(sql, conn, trans);

            // The DbType and size given to each parameter are what the values set later through
            // setParameterValue are sent as; codes are sized 32, names 255 and free texts such as
            // aggCalculation and aggRemarks 4096.
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggState", DbType.Int32, 0, "aggState", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@repID", DbType.Int32, 0, "repID", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggCode", DbType.String, 32, "aggCode", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggName", DbType.String, 255, "aggName", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggNUTS", DbType.Int32, 0, "aggNUTS", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggLatitude", DbType.String, 20, "aggLatitude", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggLongitude", DbType.String, 20, "aggLongitude", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggGenerated", DbType.Int32, 0, "aggGenerated", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@bigID", DbType.Int32, 0, "bigID", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggCalculation", DbType.String, 4096, "aggCalculation", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggChanges", DbType.Int32, 0, "aggChanges", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggChangesComment", DbType.String, 4096, "aggChangesComment", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggPeriodOver", DbType.Date, 0, "aggPeriodOver", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggC1", DbType.Double, 0, "aggC1", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggMethodC1", DbType.Int32, 0, "aggMethodC1", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggC2", DbType.Double, 0, "aggC2", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggMethodC2", DbType.Int32, 0, "aggMethodC2", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggPercWithoutTreatment", DbType.Double, 0, "aggPercWithoutTreatment", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggMethodWithoutTreatment", DbType.Int32, 0, "aggMethodWithoutTreatment", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggPercPrimTreatment", DbType.Double, 0, "aggPercPrimTreatment", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggPercSecTreatment", DbType.Double, 0, "aggPercSecTreatment", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggPercStringentTreatment", DbType.Double, 0, "aggPercStringentTreatment", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggHaveRegistrationSystem", DbType.Int32, 0, "aggHaveRegistrationSystem", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggExistMaintenancePlan", DbType.Int32, 0, "aggExistMaintenancePlan", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggPressureTest", DbType.Boolean, 0, "aggPressureTest", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggVideoInspections", DbType.Boolean, 0, "aggVideoInspections", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggOtherMeasures", DbType.Boolean, 0, "aggOtherMeasures", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggExplanationOther", DbType.String, 4096, "aggExplanationOther", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggSewageNetwork", DbType.Int32, 0, "aggSewageNetwork", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggBestTechnicalKnowledge", DbType.Int32, 0, "aggBestTechnicalKnowledge", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggDilutionRates", DbType.Boolean, 0, "aggDilutionRates", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggCapacity", DbType.Boolean, 0, "aggCapacity", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggAccOverflows", DbType.Boolean, 0, "aggAccOverflows", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggAccOverflowNumber", DbType.Int32, 0, "aggAccOverflowNumber", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggSewerOverflows_m3", DbType.Int32, 0, "aggSewerOverflows_m3", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggSewerOverflows_pe", DbType.Int32, 0, "aggSewerOverflows_pe", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggRemarks", DbType.String, 4096, "aggRemarks", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggCollectedThroughIAS", DbType.Date, 0, "aggCollectedThroughIAS", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@aggForecast", DbType.Date, 0, "aggForecast", null));

            return cmd;
        }

        /// <summary>
        /// Reads tab-separated lines until the stream ends, inserts one row per non-empty line and
        /// reports each line as success or failure. Links to big city codes not yet in T_BigCity
        /// are collected and resolved in a second pass after every line is inserted. The repID of
        /// each row comes from the repCode field of the line; repPeriod is used only by the
        /// validation rules.
        /// </summary>
        public override void importData(StreamReader rdr, DataRow repPeriod)
        {
            // Reset for every non-empty line and set by any rule or conversion problem; it only
            // chooses between reportSuccess and reportFail, because the insert runs either way.
            bool fail = false;
            //remember data that must be handled after agglomerations were imported
            List<AggloBigcity> newAggloBigcities = new List<AggloBigcity>();
            // Holds the aggCode values accepted so far from this stream, so a code already seen on
            // an earlier line marks the later line failed; codes already stored in the database
            // are not in this list.
            ArrayList aggloCodes = new ArrayList(); //used to check if a aggloID is used twice
            // Prepared once and reused for every line and for the second pass by changing only
            // bigCityParam.Value; it returns the numeric bigID for a big city code, or null when
            // no row matches.
            IDbCommand bigIDCmd = dataFactory.CreateCommand("SELECT bigID FROM T_BigCity WHERE bigCityID = ?;", conn, trans);
            IDataParameter bigCityParam = dataFactory.CreateParameter("@bigCityID", DbType.String, 32, "bigCityID", null);
            bigIDCmd.Parameters.Add(bigCityParam);

            logInfo("========================================================================");
            logInfo("  Importing Agglomerations");
            logInfo("========================================================================");

            string line;

            // Counts every line read, blank ones included, so the numbers in the log match
            // positions in the file.
            long lineno = 0;

            // Each line has its own try, so one bad line is logged and counted but does not stop
            // the rest of the import.
            while ((line = rdr.ReadLine()) != null)
            {
                try
                {
                    lineno++;
                    // TrimEnd without arguments also strips trailing tabs, so trailing empty
                    // fields disappear and Split yields fewer entries; the parameters for the
                    // missing positions are simply never set for this line.
                    line = line.TrimEnd(); //First remove all \r\n chars
                    if (line.Length < 1) continue; // if empty, do nothing
                    fail = false;
                    // Example: "1\tAT2020\tAT123\tTown" gives four fields, mapped by position to
                    // aggState, repCode, aggCode and aggName, and the same index is later used as
                    // the insert parameter index.
                    string[] fields = line.Split('\t');
                    // Only the first field, aggState, decides whether a line counts as blank, so a
                    // line that starts with a tab is skipped even if later fields hold data.
                    if (fields[0].Equals("")) continue; //skip empty lines (even if \t are present)
                    // A fresh command per line means parameters left unset for this line start
                    // from their initial state instead of keeping values from the previous line.
                    IDbCommand insertCmd = CreateCommand();
                    // i means the same field in fields, aggFldNames and the insert parameters;
                    // position 1 is repCode in the file but the repID parameter in the command,
                    // which is why that case converts the code to an id.
                    for (int i = 0; i < fields.Length; i++)
                    {
                        if (i >= aggFldNames.Length)
                        {
                            continue; // Some producers seem to append additional - empty fields to the export
                        }
                        string fldName = aggFldNames[i];
                        // Skipping this position means the aggForecast parameter at the same index
                        // is never set from a text line.
                        if (fldName.Equals("exportDate")) continue;
                        try
                        {
                            object importValue = fields[i];
                            // Validation sees the raw text before any key is turned into an id, so
                            // checkQAACRule runs its import branches; a failed rule marks the line
                            // failed, but the value is still converted and stored below.
                            if (!checkQAACRule(importValue, fldName, repPeriod, true, "line: " + lineno)) fail = true;

                            // An empty field is stored as null without any conversion, so the
                            // code-list lookups only receive non-empty keys; it also means the
                            // aggChangesComment and aggGenerated checks below run only when their
                            // own field has content.
                            if (fields[i].Length > 0)
                            {
                                switch (fldName)
                                {
                                    case "repCode":
                                        // The report code written in the line is turned into the
                                        // report id stored in repID.
                                        importValue = dataFactory.getRepIDforReportCode(fields[i]);
                                        setParameterValue(insertCmd, i, importValue);
                                        break;
                                    case "aggState":
                                        // The lovID of the row found for the key in list STAT is
                                        // stored instead of the key text; an exception from the
                                        // lookup is caught below, logged with the line number and
                                        // marks the line failed.
                                        importValue = dataFactory.getLovRowByKey("STAT", fields[i])["lovID"];
                                        setParameterValue(insertCmd, i, importValue);
                                        break;
                                    case "aggNUTS":
                                        importValue = dataFactory.getNUTSIdForNUTSCode(fields[i]);
                                        setParameterValue(insertCmd, i, importValue);
                                        break;
                                    case "bigID":
                                        //storing this for later because unknown BCDishcarger in Agglomeration will fail foreign key check
                                        //so the big city is remembered and bigID will be updated later
                                        bigCityParam.Value = fields[i];
                                        // When the code exists, its numeric bigID is stored
                                        // directly; when it does not, the parameter gets the null
                                        // or DBNull result, so the row is inserted without a big
                                        // city and queued for the update in the second pass.
                                        importValue = bigIDCmd.ExecuteScalar();
                                        setParameterValue(insertCmd, i, importValue);
                                        if (fields[i] != null && fields[i].Length > 0 && 
                                            (importValue is DBNull || importValue == null)) // if bigCity does not exist in T_BigCity
                                        {
                                            // AggloBigcity is filled field by field as a local
                                            // value, so all three fields must be assigned before
                                            // it can be added to the list.
                                            AggloBigcity aggloBigcity;
                                            aggloBigcity.bigID = fields[i];
                                            // repID and aggCode are taken from their own positions
                                            // in fields, not from the parameters, so they are
                                            // available here whatever order the cases run in.
                                            aggloBigcity.repID = dataFactory.getRepIDforReportCode(fields[System.Array.IndexOf(aggFldNames, "repCode")]);
                                            aggloBigcity.refAggloID = fields[System.Array.IndexOf(aggFldNames, "aggCode")];

                                            newAggloBigcities.Add(aggloBigcity);
                                        }
                                        break;
                                    case "aggChanges":
                                        // Stores the YN id for the key; the raw key text stays in
                                        // fields and is what the aggChangesComment case compares.
                                        importValue = dataFactory.getLovRowByKey("YN", fields[i])["lovID"];
                                        setParameterValue(insertCmd, i, importValue);
                                        break;
                                    case "aggChangesComment":
                                        // Compares the raw text of aggChanges; a comment is
                                        // required only when that text is exactly "1", and a
                                        // missing comment is logged while the value is still
                                        // stored as given.
                                        string aggChanges = fields[System.Array.IndexOf(aggFldNames, "aggChanges")]; //get value of [aggChanges]
                                        if (aggChanges != null && aggChanges.Equals("1"))
                                        {
                                            string mf_msg = "";
                                            if (!checkFieldMandatoryPresence(fields[i], fldName, ref mf_msg, "aggChanges is set"))
                                            {
                                                logError("line " + lineno + ": " + mf_msg);
                                                fail = true;
                                            }
                                        }
                                        setParameterValue(insertCmd, i, fields[i]);
                                        break;
                                    case "aggMethodC1":
                                        // The three method fields share list COLLDET, while
                                        // aggChanges and the registration, maintenance plan and
                                        // technical knowledge fields use list YN.
                                        importValue = dataFactory.getLovRowByKey("COLLDET", fields[i])["lovID"];
                                        setParameterValue(insertCmd, i, importValue);
                                        break;
                                    case "aggMethodC2":
                                        importValue = dataFactory.getLovRowByKey("COLLDET", fields[i])["lovID"];
                                        setParameterValue(insertCmd, i, importValue);
                                        break;
                                    case "aggMethodWithoutTreatment":
                                        importValue = dataFactory.getLovRowByKey("COLLDET", fields[i])["lovID"];
                                        setParameterValue(insertCmd, i, importValue);
                                        break;
                                    case "aggHaveRegistrationSystem":
                                        importValue = dataFactory.getLovRowByKey("YN", fields[i])["lovID"];
                                        setParameterValue(insertCmd, i, importValue);
                                        break;
                                    case "aggExistMaintenancePlan":
                                        importValue = dataFactory.getLovRowByKey("YN", fields[i])["lovID"];
                                        setParameterValue(insertCmd, i, importValue);
                                        break;
                                    case "aggSewageNetwork":
                                        importValue = dataFactory.getLovRowByKey("SEWANET", fields[i])["lovID"];
                                        setParameterValue(insertCmd, i, importValue);
                                        break;
                                    case "aggBestTechnicalKnowledge":
                                        importValue = dataFactory.getLovRowByKey("YN", fields[i])["lovID"];
                                        setParameterValue(insertCmd, i, importValue);
                                        break;
                                    case "aggCode":
                                        // The check runs only against codes accepted earlier in
                                        // this stream; a duplicate leaves the aggCode parameter
                                        // unset and marks the line failed, and the insert below
                                        // still runs for that line.
                                        if (aggloCodes.Contains(fields[i]))
                                        {
                                            logError("line: " + lineno + " - The AggloID " + fields[i] + " cannot be used twice");
                                            fail = true;
                                        }
                                        else
                                        {
                                            aggloCodes.Add(fields[i]);
                                            setParameterValue(insertCmd, i, fields[i]);
                                        }
                                        break;
                                    case "aggGenerated":
                                        // Stored as read; when it has content, the aggCalculation
                                        // field at its own position in fields must be present,
                                        // even though aggCalculation comes later in the line.
                                        setParameterValue(insertCmd, i, fields[i]);
                                        if (fields[i] != null && fields[i].Length > 0)
                                        {
                                            string mf_msg = "";
                                            if (!checkFieldMandatoryPresence(
                                                fields[System.Array.IndexOf(aggFldNames, "aggCalculation")], "aggCalculation", ref mf_msg))
                                            {
                                                logError("line: " + lineno + " - " + mf_msg + " - aggGenerated is set");
                                                fail = true;
                                            }
                                        }
                                        
                                        break;
                                    default:
                                        // All remaining fields, numbers, dates and booleans
                                        // included, are passed as raw text and left to
                                        // setParameterValue and the parameter's DbType.
                                        setParameterValue(insertCmd, i, fields[i]);
                                        break;
                                }
                            }
                            else
                            {
                                // This null is what an empty field becomes in the row; no default
                                // value is substituted.
                                setParameterValue(insertCmd, i, null);
                            }
                        }
                        catch (Exception ex)
                        {
                            // An error in one field is logged with the line number and the loop
                            // continues with the next field, so one line can log several errors
                            // but is inserted once.
                            logError("line: " + lineno + ": Exception: " + ex.Message + ";");
                            fail = true;
                        }
                    }
                    // Runs whether or not fail is set; an exception here goes to the outer catch,
                    // and the line counts as failed without a row.
                    insertCmd.ExecuteNonQuery();
                    if (!fail) reportSuccess();
                    else reportFail();
                }
                catch (Exception ex)
                {
                    // Reached when building or executing the insert throws; the line is counted as
                    // failed and reading goes on with the next line.
                    logError("line: " + lineno + ": Exception: " + ex.Message + ";");
                    reportFail();
                }
            }
            
            // Runs only after every line has been inserted, so the rows it updates and the names
            // it reads already exist. Each entry is looked up again first, so a big city queued by
            // several agglomerations is inserted once and later entries reuse its new bigID.
            foreach (AggloBigcity aggloBigcity in newAggloBigcities)
            {
                try
                {
                    // In this loop we catch all the out stand aggl. bigID and insert them if they don't already exist and then update
                    bigCityParam.Value = aggloBigcity.bigID;
                    object bigID = bigIDCmd.ExecuteScalar();
                    if (bigID == null || bigID is DBNull)
                    {
                        // look up the big city's name from the agglomeration with the same code (the export does not contain it)
                        IDbCommand cmdAggloBigCity = dataFactory.CreateCommand("SELECT aggName from T_AGGLOMERATIONS WHERE aggCode = ? and repID = ?", conn, trans);
                        IDataParameter aggCode = dataFactory.CreateParameter("@aggCode", DbType.String, 32, "aggCode", null);
                        IDataParameter repID = dataFactory.CreateParameter("@repID", DbType.Int32, 0, "repID", null);
                        cmdAggloBigCity.Parameters.Add(aggCode);
                        cmdAggloBigCity.Parameters.Add(repID);
                        
                        // The big city code is used as an aggCode of the same report to find its
                        // name; for example big city "AT123" in report 5 takes the aggName of
                        // agglomeration "AT123" in report 5.
                        aggCode.Value = aggloBigcity.bigID; 
                        repID.Value = aggloBigcity.repID;
                        // The country key for T_BigCity comes from the reporter row that is the
                        // parent of the report period belonging to this entry's repID.
                        DataRow repPeriodRow = dataFactory.getRepPeridodforRepID(aggloBigcity.repID).GetParentRow("T_ReporterT_ReportPeriod");
                        string repMStateCode = repPeriodRow["rptMStateKey"] as string;

                        IDbCommand insertBCCmd = CreateInsertBigCityCommand();
                        ((IDataParameter)insertBCCmd.Parameters[0]).Value = aggloBigcity.bigID;
                        ((IDataParameter)insertBCCmd.Parameters[1]).Value = repPeriodRow["rptMStateKey"];
                        object bigCityName = cmdAggloBigCity.ExecuteScalar();
                        ((IDataParameter)insertBCCmd.Parameters[2]).Value = bigCityName;
                        // If no agglomeration carries the big city's code, no T_BigCity row is
                        // created, the failure is counted under "BigCities" and the agglomeration
                        // keeps a null bigID.
                        if(bigCityName==null||bigCityName is DBNull)
                        {
                            logError("The BigCity "+aggloBigcity.bigID+" cannot be found");
                            logger.reportFail("BigCities");
                            continue;
                        }
                        insertBCCmd.ExecuteNonQuery();
                        //now read new bigID
                        bigID = bigIDCmd.ExecuteScalar();
                    }
                    // A new update command per entry; parameters 0, 1 and 2 are bigID, aggCode and
                    // repID, in the order CreateUpdateAggloCommand added them.
                    IDbCommand updateCmd = CreateUpdateAggloCommand();
                    ((IDataParameter)updateCmd.Parameters[0]).Value = bigID; //the foreign key we can now set
                    ((IDataParameter)updateCmd.Parameters[1]).Value = aggloBigcity.refAggloID;
                    ((IDataParameter)updateCmd.Parameters[2]).Value = aggloBigcity.repID;
                    updateCmd.ExecuteNonQuery(); //here it is actually updated :)
                }
                catch (Exception ex)
                {
                    // An error for one entry is logged with its code and stack trace and counted
                    // under "BigCities"; the loop continues with the next entry.
                    logError("Failed to update BigCities (" + aggloBigcity.bigID + "): " + ex.Message + "\n" + ex.StackTrace);
                    logger.reportFail("BigCities");
                }
            }
            
        }

        /// <summary>
        /// Writes one tab-separated line per agglomeration of the report period in aggFldNames
        /// order, turning stored ids back into code-list keys and big city codes. Each row is
        /// validated with the export branches of checkQAACRule and counted as success or failure,
        /// but it is written even when a rule fails.
        /// </summary>
        public override void exportData(StreamWriter wr, DataRow repPeriod)
        {
            // Turns a stored bigID back into the big city code; prepared once and reused for every
            // row by changing idParam.Value.
            IDbCommand bigCmd = dataFactory.CreateCommand("SELECT bigCityID FROM T_BigCity WHERE bigID = ?;", conn, trans);
            IDataParameter idParam = dataFactory.CreateParameter("@bigID", DbType.Int32, 0, "bigID", null);
            bigCmd.Parameters.Add(idParam);

            logInfo("========================================================================");
            logInfo("  Exporting Agglomerations");
            logInfo("========================================================================");

            // One buffer serves all rows; every position is rewritten for each row, by the loop or
            // by the export time at the last index, so no value carries over from one line to the
            // next.
            String[] data = new String[aggFldNames.Length];

            IDbCommand selectCmd = CreateSelectCommand();
            // Sets the select's only parameter, by index, to the id of the period being exported.
            setParameterValue(selectCmd, 0, repPeriod["repID"]);
            IDataReader aggReader = selectCmd.ExecuteReader();
            try
            {
                while (aggReader.Read())
                {
                    // Reset per row, and each row has its own try, so one bad row is logged and
                    // counted without stopping the export.
                    bool fail = false;
                    try
                    {
                        for (int i = 0; i < aggFldNames.Length; i++)
                        {
                            string fldName = aggFldNames[i];
                            if (fldName.Equals("exportDate")) continue;
                            // Reader index i works because the select lists its columns in
                            // aggFldNames order; at position 1 the value is the repID number, for
                            // which checkQAACRule has no rule.
                            if (!checkQAACRule(aggReader[i], fldName, repPeriod, false, null)) fail = true;
                            switch (fldName)
                            {
                                case "repCode":
                                    // The line carries the report code of the exported period
                                    // instead of the stored repID number.
                                    data[i] = getReaderValueString(repPeriod["repCode"]);
                                    break;
                                case "aggState":
                                    // A DBNull aggState is passed to getLovRowByID as it is; an
                                    // exception from it ends the row in the catch below, and that
                                    // row is not written.
                                    data[i] = dataFactory.getLovRowByID(aggReader[i])["lovKey"] as string;
                                    break;
                                case "aggNUTS":
                                    data[i] = dataFactory.getNutsCode(aggReader[i]);
                                    break;
                                case "bigID":
                                    // A missing link becomes an empty field; otherwise the code is
                                    // read from T_BigCity, and a null from as string is written by
                                    // String.Join as an empty field.
                                    if (aggReader[i] == null || aggReader[i] is DBNull)
                                    {
                                        data[i] = "";
                                    }
                                    else
                                    {
                                        idParam.Value = aggReader[i];
                                        data[i] = bigCmd.ExecuteScalar() as string;
                                    }
                                    break;
                                case "aggChanges":
                                    if (aggReader[i] == null || aggReader[i] is DBNull)
                                    {
                                        data[i] = "";
                                    }
                                    else
                                    {
                                        data[i] = dataFactory.getLovRowByID(aggReader[i])["lovKey"] as string;
                                    }
                                    break;
                                case "aggChangesComment":
                                    string aggChanges = data[System.Array.IndexOf(aggFldNames, "aggChanges")]; //must be read here because
                                    //aggChanges is exportet before aggChangesComment
                                    if (aggChanges != null && aggChanges.Equals("1"))
                                    {
                                        string mf_msg = "";
                                        // The condition uses the key text already written for
                                        // aggChanges in this row, while the check reads the stored
                                        // comment, giving the same rule as the import: comment
                                        // required when the key is "1".
                                        if (!checkFieldMandatoryPresence(aggReader[i], fldName, ref mf_msg, "aggChanges is set"))
                                        {
                                            logError(mf_msg);
                                            fail = true;
                                        }
                                    }
                                    data[i] = getReaderValueString(aggReader[i]);
                                    break;
                                case "aggLongitude":
                                case "aggLatitude":
                                    // Coordinates pass through parseDBDecimal before being turned
                                    // into text, so they are written in the form that function
                                    // returns rather than as the raw stored value.
                                    data[i] = getReaderValueString(DataAccessFactory.parseDBDecimal(aggReader[i]));
                                    break;
                                case "aggMethodC1":
                                    if (aggReader[i] == null || aggReader[i] is DBNull)
                                    {
                                        data[i] = "";
                                    }
                                    else
                                    {
                                        data[i] = dataFactory.getLovRowByID(aggReader[i])["lovKey"] as string;
                                    }
                                    break;
                                case "aggMethodC2":
                                    if (aggReader[i] == null || aggReader[i] is DBNull)
                                    {
                                        data[i] = "";
                                    }
                                    else
                                    {
                                        data[i] = dataFactory.getLovRowByID(aggReader[i])["lovKey"] as string;
                                    }
                                    break;
                                case "aggMethodWithoutTreatment":
                                    if (aggReader[i] == null || aggReader[i] is DBNull)
                                    {
                                        data[i] = "";
                                    }
                                    else
                                    {
                                        data[i] = dataFactory.getLovRowByID(aggReader[i])["lovKey"] as string;
                                    }
                                    break;
                                case "aggHaveRegistrationSystem":
                                    if (aggReader[i] == null || aggReader[i] is DBNull)
                                    {
                                        data[i] = "";
                                    }
                                    else
                                    {
                                        data[i] = dataFactory.getLovRowByID(aggReader[i])["lovKey"] as string;
                                    }
                                    break;
                                case "aggExistMaintenancePlan":
                                    if (aggReader[i] == null || aggReader[i] is DBNull)
                                    {
                                        data[i] = "";
                                    }
                                    else
                                    {
                                        data[i] = dataFactory.getLovRowByID(aggReader[i])["lovKey"] as string;
                                    }
                                    break;
                                case "aggSewageNetwork":
                                    if (aggReader[i] == null || aggReader[i] is DBNull)
                                    {
                                        data[i] = "";
                                    }
                                    else
                                    {
                                        data[i] = dataFactory.getLovRowByID(aggReader[i])["lovKey"] as string;
                                    }
                                    break;
                                case "aggBestTechnicalKnowledge":
                                    if (aggReader[i] == null || aggReader[i] is DBNull)
                                    {
                                        data[i] = "";
                                    }
                                    else
                                    {
                                        data[i] = dataFactory.getLovRowByID(aggReader[i])["lovKey"] as string;
                                    }
                                    break;
                                case "aggGenerated":
                                    // Same rule as on import: when aggGenerated has a value, the
                                    // aggCalculation column, read by its aggFldNames index, must
                                    // be present.
                                    if(aggReader[i] != null && !(aggReader[i] is DBNull))
                                    {
                                        string mf_msg = "";
                                        if (!checkFieldMandatoryPresence(
                                            aggReader[System.Array.IndexOf(aggFldNames, "aggCalculation")], "aggCalculation", ref mf_msg))
                                        {
                                            logError(mf_msg + " - aggGenerated is set");
                                            fail = true;
                                        }
                                    }
                                    data[i] = getReaderValueString(aggReader[i]);
                                    break;
                                default:
                                    data[i] = getReaderValueString(aggReader[i]);
                                    break;
                            }

                        }
                        // The last position gets the current time formatted by
                        // conv.formatDateLong, taken anew for each row.
                        data[data.Length - 1] = conv.formatDateLong(DateTime.Now);
                        // The line is written before fail is looked at, so rows that break a rule
                        // are still exported and only counted as failed.
                        wr.WriteLine(String.Join("\t", data));
                        if (!fail) reportSuccess();
                        else reportFail();
                    }
                    catch (Exception ex)
                    {
                        logError("Exception: " + ex.Message + ";");
                        reportFail();
                    }
                }
            }
            finally
            {
                // Closed in finally so the reader is released even when an exception leaves the
                // loop.
                aggReader.Close();
            }
        }

        /// <summary>
        /// Builds one XML object per agglomeration of the report period and stores the set in
        /// report.Agglomerations. Optional values use their Specified flags, which the XML
        /// serializer reads to decide whether an element is written, so each flag is set from a
        /// DBNull test before the value is copied.
        /// </summary>
        public override void exportXML(UWWTD_DataUWWTD_Report report, DataRow repPeriod)
        {
            List<UWWTD_DataUWWTD_ReportAgglomeration> outData = new List<UWWTD_DataUWWTD_ReportAgglomeration>();
            IDbCommand selectCmd = CreateSelectCommand();
            IDbCommand aggCodeCmd = dataFactory.CreateCommand("SELECT aggCode FROM T_Agglomerations WHERE aggID = ?;", conn, trans);
            IDataParameter idParam = dataFactory.CreateParameter("@aggID", DbType.String, 32, "aggID", null);
            aggCodeCmd.Parameters.Add(idParam);

            logInfo("========================================================================");
            logInfo("  Exporting Agglomerations for ReportPeriod " + repPeriod["repCode"]);
            logInfo("========================================================================");


            // Sets the report id by parameter name; exportData sets the same single parameter by
            // index.
            setParameterValue(selectCmd, "@repID", repPeriod["repID"]);
            IDataReader aggReader = selectCmd.ExecuteReader();

            while (aggReader.Read())
            {
                bool fail = false;
                try
                {
                    for (int i = 0; i < aggFldNames.Length; i++)
                    {
                        if (aggFldNames[i].Equals("exportDate")) continue;

                        // Validation uses the index-aligned values, labelled with the aggCode when
                        // it is text, and only sets fail; the object below is built from named
                        // columns either way.
                        if (!checkQAACRule(aggReader[i], aggFldNames[i], repPeriod, false, aggReader["aggCode"] is string ? "AggID: " + aggReader["aggCode"] : null)) fail = true;

                    }
                    UWWTD_DataUWWTD_ReportAgglomeration agglo = new UWWTD_DataUWWTD_ReportAgglomeration();
                    agglo.aggCode = aggReader["aggCode"] as string;
                    // Integer columns are read through ToString and long.Parse, so a stored 12
                    // becomes the long 12 whatever integer type the provider returns.
                    agglo.aggAccOverflowNumberSpecified = !(aggReader["aggAccOverflowNumber"] is DBNull);
                    if (agglo.aggAccOverflowNumberSpecified) agglo.aggAccOverflowNumber = long.Parse(aggReader["aggAccOverflowNumber"].ToString());
                    agglo.aggAccOverflowsSpecified = !(aggReader["aggAccOverflows"] is DBNull);
                    if (agglo.aggAccOverflowsSpecified) agglo.aggAccOverflows = (bool)aggReader["aggAccOverflows"];
                    // Code-list columns go to getLovRowByID even when DBNull; an exception there
                    // is caught at the end of the row, and that agglomeration is left out of the
                    // report.
                    agglo.aggBestTechnicalKnowledge = dataFactory.getLovRowByID(aggReader["aggBestTechnicalKnowledge"])["lovKey"] as string;
                    agglo.aggC1Specified = !(aggReader["aggC1"] is DBNull);
                    // Example: a stored 12.5 becomes "12.5" through ToString and is parsed back
                    // with the same current culture, then cast to the decimal 12.5 that the aggC1
                    // field holds.
                    if (agglo.aggC1Specified) agglo.aggC1 = (decimal)Double.Parse(aggReader["aggC1"].ToString());
                    agglo.aggC2Specified = !(aggReader["aggC2"] is DBNull);
                    if (agglo.aggC2Specified) agglo.aggC2 = (decimal)Double.Parse(aggReader["aggC2"].ToString());
                    agglo.aggCalculation = aggReader["aggCalculation"] as string;
                    agglo.aggCapacitySpecified = !(aggReader["aggCapacity"] is DBNull);
                    if (agglo.aggCapacitySpecified) agglo.aggCapacity = (bool)aggReader["aggCapacity"];
                    agglo.aggChanges = dataFactory.getLovRowByID(aggReader["aggChanges"])["lovKey"] as string;
                    agglo.aggChangesComment = aggReader["aggChangesComment"] as string;
                    // Compares the key after translation back from the id, matching the text
                    // import, which compares the raw "1".
                    if (agglo.aggChanges != null && agglo.aggChanges.Equals("1"))
                    {
                        string mf_msg = "";
                        if (!checkFieldMandatoryPresence(aggReader["aggChangesComment"], "aggChangesComment", ref mf_msg, "aggChanges is set"))
                        {
                            logError("AggID " + agglo.aggCode + " - " + mf_msg);
                            fail = true;
                        }
                    }
                    agglo.aggDilutionRatesSpecified = !(aggReader["aggDilutionRates"] is DBNull);
                    if (agglo.aggDilutionRatesSpecified) agglo.aggDilutionRates = (bool)aggReader["aggDilutionRates"];
                    agglo.aggExistMaintenancePlan = dataFactory.getLovRowByID(aggReader["aggExistMaintenancePlan"])["lovKey"] as string;
                    agglo.aggExplanationOther = aggReader["aggExplanationOther"] as string;
                    agglo.aggForecastSpecified = !(aggReader["aggForecast"] is DBNull);
                    if (agglo.aggForecastSpecified) agglo.aggForecast = (DateTime)aggReader["aggForecast"];
                    // A missing aggGenerated is exported as 0 instead of being left out, as no
                    // Specified flag is set for it here; any stored value requires aggCalculation,
                    // as in the other paths.
                    if (aggReader["aggGenerated"] is DBNull)
                    {
                        agglo.aggGenerated = 0;
                    }
                    else
                    {
                        agglo.aggGenerated = long.Parse(aggReader["aggGenerated"].ToString());
                        string mf_msg = "";
                        if (!checkFieldMandatoryPresence(aggReader["aggCalculation"], "aggCalculation", ref mf_msg))
                        {
                            logError((agglo.aggCode != null ? "AggID: " + agglo.aggCode + " - " : "") +
                                mf_msg + "aggGenerated is set");
                            fail = true;
                        }
                    }
                    agglo.aggHaveRegistrationSystem = dataFactory.getLovRowByID(aggReader["aggHaveRegistrationSystem"])["lovKey"] as string;
                    agglo.aggLatitudeSpecified = !(aggReader["aggLatitude"] is DBNull);
                    if (agglo.aggLatitudeSpecified) agglo.aggLatitude = (decimal)DataAccessFactory.parseDBDecimal(aggReader["aggLatitude"]);
                    agglo.aggLongitudeSpecified = !(aggReader["aggLongitude"] is DBNull);
                    if (agglo.aggLongitudeSpecified) agglo.aggLongitude = (decimal)DataAccessFactory.parseDBDecimal(aggReader["aggLongitude"]);
                    agglo.aggMethodC1 = dataFactory.getLovRowByID(aggReader["aggMethodC1"])["lovKey"] as string;
                    agglo.aggMethodC2 = dataFactory.getLovRowByID(aggReader["aggMethodC2"])["lovKey"] as string;
                    agglo.aggMethodWithoutTreatment = dataFactory.getLovRowByID(aggReader["aggMethodWithoutTreatment"])["lovKey"] as string;
                    agglo.aggName = aggReader["aggName"] as string;
                    // A stored NUTS id that getNutsCode cannot map to a non-empty code is logged,
                    // left out of the object and marks the row failed; the row is still added to
                    // the report.
                    if (aggReader["aggNUTS"] is DBNull)
                        agglo.aggNUTS = null;
                    else
                    {
                        agglo.aggNUTS = dataFactory.getNutsCode(aggReader["aggNUTS"]);
                        if (agglo.aggNUTS == null || agglo.aggNUTS.Length < 1)
                        {
                            logError("AggID " + agglo.aggCode + " - nutsID " + aggReader["aggNUTS"] + " could not be found");
                            agglo.aggNUTS = null;
                            fail = true;
                        }
                    }

                    agglo.aggOtherMeasuresSpecified = !(aggReader["aggOtherMeasures"] is DBNull);
                    if (agglo.aggOtherMeasuresSpecified) agglo.aggOtherMeasures = (bool)aggReader["aggOtherMeasures"];
                    agglo.aggPercPrimTreatmentSpecified = !(aggReader["aggPercPrimTreatment"] is DBNull);
                    if (agglo.aggPercPrimTreatmentSpecified) agglo.aggPercPrimTreatment = convertDecimal(aggReader["aggPercPrimTreatment"]);
                    agglo.aggPercSecTreatmentSpecified = !(aggReader["aggPercSecTreatment"] is DBNull);
                    if (agglo.aggPercSecTreatmentSpecified) agglo.aggPercSecTreatment = convertDecimal(aggReader["aggPercSecTreatment"]);
                    agglo.aggPercStringentTreatmentSpecified = !(aggReader["aggPercStringentTreatment"] is DBNull);
                    if (agglo.aggPercStringentTreatmentSpecified) agglo.aggPercStringentTreatment = convertDecimal(aggReader["aggPercStringentTreatment"]);
                    agglo.aggPercWithoutTreatmentSpecified = !(aggReader["aggPercWithoutTreatment"] is DBNull);
                    if (agglo.aggPercWithoutTreatmentSpecified) agglo.aggPercWithoutTreatment = convertDecimal(aggReader["aggPercWithoutTreatment"]);
                    // A missing aggPeriodOver becomes DateTime.MinValue, since no Specified flag
                    // is set for it and checkQAACRule already treats the column as mandatory.
                    if (aggReader["aggPeriodOver"] is DBNull)
                    {
                        agglo.aggPeriodOver = DateTime.MinValue;
                    }
                    else
                    {
                        agglo.aggPeriodOver = (DateTime)aggReader["aggPeriodOver"];
                    }
                    agglo.aggPercWithoutTreatmentSpecified = !(aggReader["aggPercWithoutTreatment"] is DBNull);
                    if (agglo.aggPercWithoutTreatmentSpecified) agglo.aggPercWithoutTreatment = convertDecimal(aggReader["aggPercWithoutTreatment"]);
                    agglo.aggPressureTestSpecified = !(aggReader["aggPressureTest"] is DBNull);
                    if (agglo.aggPressureTestSpecified) agglo.aggPressureTest = (bool)aggReader["aggPressureTest"];
                    agglo.aggRemarks = aggReader["aggRemarks"] as string;
                    agglo.aggSewageNetwork = dataFactory.getLovRowByID(aggReader["aggSewageNetwork"])["lovKey"] as string;
                    agglo.aggSewerOverflows_m3Specified = !(aggReader["aggSewerOverflows_m3"] is DBNull);
                    if (agglo.aggSewerOverflows_m3Specified)
                        agglo.aggSewerOverflows_m3 = long.Parse(aggReader["aggSewerOverflows_m3"].ToString());
                    agglo.aggSewerOverflows_peSpecified = !(aggReader["aggSewerOverflows_pe"] is DBNull);
                    if (agglo.aggSewerOverflows_peSpecified)
                        agglo.aggSewerOverflows_pe = long.Parse(aggReader["aggSewerOverflows_pe"].ToString());
                    agglo.aggState = dataFactory.getLovRowByID(aggReader["aggState"])["lovKey"] as string;
                    agglo.aggVideoInspectionsSpecified = !(aggReader["aggVideoInspections"] is DBNull);
                    if (agglo.aggVideoInspectionsSpecified) agglo.aggVideoInspections = (bool)aggReader["aggVideoInspections"];
                    // The link is exported as the big city's code, not its number; a new lookup
                    // command is built for every row that has a link, and no matching row gives
                    // null.
                    if (aggReader["bigID"] is DBNull)
                    {
                        agglo.bigID = null;
                    }
                    else
                    {
                        IDbCommand cmdBigCityCode = dataFactory.CreateCommand("SELECT bigCityID FROM T_BIGCITY WHERE bigID = ?", conn, trans);
                        IDataParameter bigIDParam = dataFactory.CreateParameter("@bigID", DbType.Int32, 0, "bigID", null);
                        bigIDParam.Value = aggReader["bigID"];
                        cmdBigCityCode.Parameters.Add(bigIDParam);
                        agglo.bigID = cmdBigCityCode.ExecuteScalar() as string;
                    }
                    // Added before the counter is reported, so rows that broke a rule still appear
                    // in the report.
                    outData.Add(agglo);
                    if (fail) reportFail(); else reportSuccess();
                }
                catch (Exception ex)
                {
                    // Logged with ex.ToString(), stack trace included; the row that threw is not
                    // added to outData.
                    logError("Exception: " + ex.ToString());
                    reportFail();
                }
            }
            aggReader.Close();

            // Replaces whatever array report.Agglomerations held before.
            report.Agglomerations = outData.ToArray();
        }

        /// <summary>
        /// Inserts the agglomerations of a deserialized report into the period given by repPeriod.
        /// Unlike importData, repID comes from repPeriod, and big city codes must already exist in
        /// T_BigCity, because no second pass creates them here.
        /// </summary>
        public override void importXML(object collection, DataRow repPeriod)
        {
            UWWTD_DataUWWTD_ReportAgglomeration[] agglomerations = collection as UWWTD_DataUWWTD_ReportAgglomeration[];
            // Codes handled so far in this call; a repeated aggCode is skipped before validation,
            // with no log entry and no counter update.
            ArrayList aggloCodes = new ArrayList();
            IDbCommand bigIDCmd = dataFactory.CreateCommand("SELECT bigID FROM T_BigCity WHERE bigCityID = ?;", conn, trans);
            IDataParameter bigCityParam = dataFactory.CreateParameter("@bigCityID", DbType.String, 32, "bigCityID", null);
            bigIDCmd.Parameters.Add(bigCityParam);

            logInfo("========================================================================");
            logInfo("  Importing Agglomerations for ReportPeriod " + repPeriod["repCode"]);
            logInfo("========================================================================");

            // One insert command is reused for all records; this works because every one of its 39
            // parameters is set again for each record below, so no value carries over.
            IDbCommand insertCmd = CreateCommand();


            foreach (UWWTD_DataUWWTD_ReportAgglomeration agglo in agglomerations)
            {
                try
                {
                    if (aggloCodes.Contains(agglo.aggCode))
                    {
                        continue;
                    }
                    else
                    {
                        aggloCodes.Add(agglo.aggCode);
                    }
                    bool fail = false;
                    for (int i = 0; i < aggFldNames.Length; i++)
                    {
                        try
                        {
                            // These names are left out of the reflection checks; repCode is
                            // supplied by repPeriod, exportDate exists only in the text format,
                            // and aggCollectedThroughIAS is written as null below.
                            if (aggFldNames[i].Equals("repCode") || aggFldNames[i].Equals("exportDate") ||
                                aggFldNames[i].Equals("aggCollectedThroughIAS")) continue;

                            // Reads the public field named like the aggFldNames entry; if the
                            // class has no such field, GetField returns null and the call throws,
                            // which the catch below logs without marking the record failed.
                            object importValue = agglo.GetType().GetField(aggFldNames[i]).GetValue(agglo);
                            // If a companion field named with "Specified" exists and is false, the
                            // value is validated as absent; for example aggC1Specified false makes
                            // aggC1 count as null whatever number the field holds.
                            if (agglo.GetType().GetField(aggFldNames[i] + "Specified") != null &&
                                (bool)agglo.GetType().GetField(aggFldNames[i] + "Specified").GetValue(agglo) == false)
                            {
                                importValue = null;
                            }
                            if (!checkQAACRule(importValue, aggFldNames[i], repPeriod, true, agglo.aggCode != null ? "aggCode: " + agglo.aggCode : null))
                                fail = true;
                        }
                        catch (Exception ex)
                        {
                            logError("Error in " + aggFldNames[i] + ": " + ex.ToString());
                        }
                    }
                    
                    /* aggCalculation is checked here because checkQAACRule does not cover it */
                    string mf_msg = "";
                    // The presence of aggCalculation is tested for every record here, whatever
                    // aggGenerated holds, and the logged text ends with "aggGenerated is set".
                    if (!checkFieldMandatoryPresence(agglo.aggCalculation, "aggCalculation", ref mf_msg))
                    {
                        logError((agglo.aggCode != null ? "aggCode: " + agglo.aggCode + " - " : "") + 
                            mf_msg + "aggGenerated is set");
                        fail = true;
                    }
                    // j walks the insert parameters in CreateCommand's order, so each call below
                    // must keep its place; an added or removed call shifts every later column. j
                    // is 0 for aggState, 1 for repID, 8 for bigID and 38 for aggForecast.
                    int j = 0;
                    // Values are set regardless of fail, so records that broke a rule are still
                    // inserted.
                    setParameterValue(insertCmd, j++, dataFactory.getLovRowByKey("STAT", agglo.aggState)["lovID"]);
                    setParameterValue(insertCmd, j++, repPeriod["repID"]);
                    setParameterValue(insertCmd, j++, agglo.aggCode);
                    setParameterValue(insertCmd, j++, agglo.aggName);
                    setParameterValue(insertCmd, j++, dataFactory.getNUTSIdForNUTSCode(agglo.aggNUTS));
                    if (agglo.aggLatitudeSpecified)
                    {
                        setParameterValue(insertCmd, j++, agglo.aggLatitude);
                    }
                    else
                    {
                        setParameterValue(insertCmd, j++, DBNull.Value);
                    }
                    if (agglo.aggLongitudeSpecified)
                    {
                        setParameterValue(insertCmd, j++, agglo.aggLongitude);
                    }
                    else
                    {
                        setParameterValue(insertCmd, j++, DBNull.Value);
                    }
                    setParameterValue(insertCmd, j++, agglo.aggGenerated);
                    // The code is resolved to its id at once; ExecuteScalar gives null when no row
                    // matches, which is logged, marks the record failed and inserts it with no big
                    // city.
                    if (agglo.bigID != null && agglo.bigID.Length > 0)
                    {
                        bigCityParam.Value = agglo.bigID;
                        object bigID = bigIDCmd.ExecuteScalar();
                        setParameterValue(insertCmd, j++, bigID);
                        if (bigID == null)
                        {
                            logError("AggID: " + agglo.aggCode + " - Could not find BigCity Discharger " + agglo.bigID + ".");
                            fail = true;
                        }
                    }
                    else
                    {
                        setParameterValue(insertCmd, j++, null);
                    }
                    setParameterValue(insertCmd, j++, agglo.aggCalculation);
                    // aggChanges is translated without a null test, while the YN fields further
                    // down pass DBNull when their key is null.
                    setParameterValue(insertCmd, j++, dataFactory.getLovRowByKey("YN", agglo.aggChanges)["lovID"]);
                    if (agglo.aggChanges != null && agglo.aggChanges.Equals("1"))
                    {
                        string mf_msg1 = "";
                        if (!checkFieldMandatoryPresence(agglo.aggChangesComment, "aggChangesComment", ref mf_msg1, "aggChanges is set"))
                        {
                            logError("AggID: " + agglo.aggCode + " - " + mf_msg1);
                            fail = true;
                        }
                    }
                    setParameterValue(insertCmd, j++, agglo.aggChangesComment);
                    // Set without a Specified test, so whatever DateTime the object holds is
                    // stored.
                    setParameterValue(insertCmd, j++, agglo.aggPeriodOver);
                    if (agglo.aggC1Specified)
                    {
                        setParameterValue(insertCmd, j++, agglo.aggC1);
                    }
                    else
                    {
                        setParameterValue(insertCmd, j++, DBNull.Value);
                    }
                    setParameterValue(insertCmd, j++, dataFactory.getLovRowByKey("COLLDET", agglo.aggMethodC1)["lovID"]);
                    if (agglo.aggC2Specified)
                    {
                        setParameterValue(insertCmd, j++, agglo.aggC2);
                    }
                    else
                    {
                        setParameterValue(insertCmd, j++, DBNull.Value);
                    }
                    setParameterValue(insertCmd, j++, dataFactory.getLovRowByKey("COLLDET", agglo.aggMethodC2)["lovID"]);
                    if (agglo.aggPercWithoutTreatmentSpecified)
                    {
                        setParameterValue(insertCmd, j++, agglo.aggPercWithoutTreatment);
                    }
                    else
                    {
                        setParameterValue(insertCmd, j++, DBNull.Value);
                    }
                    setParameterValue(insertCmd, j++, dataFactory.getLovRowByKey("COLLDET", agglo.aggMethodWithoutTreatment)["lovID"]);
                    if (agglo.aggPercPrimTreatmentSpecified)
                    {
                        setParameterValue(insertCmd, j++, agglo.aggPercPrimTreatment);
                    }
                    else
                    {
                        setParameterValue(insertCmd, j++, DBNull.Value);
                    }
                    if (agglo.aggPercSecTreatmentSpecified)
                    {
                        setParameterValue(insertCmd, j++, agglo.aggPercSecTreatment);
                    }
                    else
                    {
                        setParameterValue(insertCmd, j++, DBNull.Value);
                    }
                    if (agglo.aggPercStringentTreatmentSpecified)
                    {
                        setParameterValue(insertCmd, j++, agglo.aggPercStringentTreatment);
                    }
                    else
                    {
                        setParameterValue(insertCmd, j++, DBNull.Value);
                    }
                    setParameterValue(insertCmd, j++, 
                        agglo.aggHaveRegistrationSystem != null ? dataFactory.getLovRowByKey("YN", agglo.aggHaveRegistrationSystem)["lovID"] : DBNull.Value);
                    setParameterValue(insertCmd, j++, 
                        agglo.aggExistMaintenancePlan != null ? dataFactory.getLovRowByKey("YN", agglo.aggExistMaintenancePlan)["lovID"] : DBNull.Value);
                    if (agglo.aggPressureTestSpecified)
                    {
                        setParameterValue(insertCmd, j++, agglo.aggPressureTest);
                    }
                    else
                    {
                        setParameterValue(insertCmd, j++, DBNull.Value);
                    }
                    if (agglo.aggVideoInspectionsSpecified)
                    {
                        setParameterValue(insertCmd, j++, agglo.aggVideoInspections);
                    }
                    else
                    {
                        setParameterValue(insertCmd, j++, DBNull.Value);
                    }
                    if (agglo.aggOtherMeasuresSpecified)
                    {
                        setParameterValue(insertCmd, j++, agglo.aggOtherMeasures);
                    }
                    else
                    {
                        setParameterValue(insertCmd, j++, DBNull.Value);
                    }
                    setParameterValue(insertCmd, j++, agglo.aggExplanationOther);
                    setParameterValue(insertCmd, j++,
                        (agglo.aggSewageNetwork != null) ? dataFactory.getLovRowByKey("SEWANET", agglo.aggSewageNetwork)["lovID"] : DBNull.Value);
                    setParameterValue(insertCmd, j++, 
                        agglo.aggBestTechnicalKnowledge != null ? dataFactory.getLovRowByKey("YN", agglo.aggBestTechnicalKnowledge)["lovID"] : DBNull.Value);
                    if (agglo.aggDilutionRatesSpecified)
                    {
                        setParameterValue(insertCmd, j++, agglo.aggDilutionRates);
                    }
                    else
                    {
                        setParameterValue(insertCmd, j++, DBNull.Value);
                    }
                    if (agglo.aggCapacitySpecified)
                    {
                        setParameterValue(insertCmd, j++, agglo.aggCapacity);
                    }
                    else
                    {
                        setParameterValue(insertCmd, j++, DBNull.Value);
                    }
                    if (agglo.aggAccOverflowsSpecified)
                    {
                        setParameterValue(insertCmd, j++, agglo.aggAccOverflows);
                    }
                    else
                    {
                        setParameterValue(insertCmd, j++, DBNull.Value);
                    }
                    if (agglo.aggAccOverflowNumberSpecified)
                    {
                        setParameterValue(insertCmd, j++, agglo.aggAccOverflowNumber);
                    }
                    else
                    {
                        setParameterValue(insertCmd, j++, DBNull.Value);
                    }
                    if (agglo.aggSewerOverflows_m3Specified)
                    {
                        setParameterValue(insertCmd, j++, agglo.aggSewerOverflows_m3);
                    }
                    else {
                        setParameterValue(insertCmd, j++, DBNull.Value);
                    }
                    if (agglo.aggSewerOverflows_peSpecified)
                    {
                        setParameterValue(insertCmd, j++, agglo.aggSewerOverflows_pe);
                    }
                    else
                    {
                        setParameterValue(insertCmd, j++, DBNull.Value);
                    }
                    setParameterValue(insertCmd, j++, agglo.aggRemarks);
                    // Position 37, aggCollectedThroughIAS, is set to null for every record
                    // imported from XML.
                    setParameterValue(insertCmd, j++, null);
                    if (agglo.aggForecastSpecified)
                    {
                        setParameterValue(insertCmd, j++, agglo.aggForecast);
                    }
                    else
                    {
                        setParameterValue(insertCmd, j++, null);
                    }
                    // Runs for every record that got this far, failed or not; an exception here or
                    // from any lookup above is caught below and counted as a failure.
                    insertCmd.ExecuteNonQuery();
                    if (fail)
                        reportFail();
                    else
                        reportSuccess();
                }
                catch (Exception ex)
                {
                    logError("Exception: " + ex.Message + ";");
                    reportFail();
                }
            }
        }



        /// <summary>
        /// Applies the per-field quality rules for all four paths: returns false and logs an error,
        /// prefixed by lineInfo, when a rule fails, and logs presence notes from msg_info as info.
        /// Fields without a case pass with no message. value is raw text on text import, an object
        /// field on XML import and the stored value on export, and isImport selects which form the
        /// code-list checks expect.
        /// </summary>
        public override bool checkQAACRule(object value, string fieldName, DataRow repPeriod, bool isImport, string lineInfo)
        {
            bool result = true;
            string msg = "";
            string msg_info = "";
            switch (fieldName)
            {
                case "aggState":
                    // Mandatory; when present, text is checked as a key of list STAT, and anything
                    // else as a stored id whose row must belong to STAT.
                    if (!checkFieldMandatoryPresence(value, fieldName, ref msg))
                    {
                        result = false;
                    }
                    else
                    {
                        if (value is string)
                        {
                            if (dataFactory.getLovRowByKey("STAT", value as string)["lovID"] is DBNull)
                            {
                                result = false;
                                msg = fieldName + " not set to a correct value (" + value + ")";
                            }
                        }
                        else
                        {
                            if (!dataFactory.getLovRowByID(value)["lovName"].Equals("STAT"))
                            {
                                result = false;
                                msg = fieldName + " not set to a correct value (" + value + ")";
                            }
                        }
                    }
                    break;
                case "aggName":
                    // The length test runs only when checkOptionalPresence returns true; its note
                    // goes to msg_info and is logged as info, not as an error.
                    if (checkOptionalPresence(value, fieldName, ref msg_info)) //If presence is optional do not check for length
                    {
                        if (value is string)
                        {
                            if (((string)value).Length < 1)
                            {
                                msg = fieldName + " is too short";
                                result = false;
                            }
                        }
                    }
                    break;
                case "aggCode":
                    if (!checkFieldMandatoryPresence(value, fieldName, ref msg))
                    {
                        result = false;
                    }
                    else
                    {
                        // The country code is the lovKey of the reporter's parent row; for example
                        // with key "AT", "AT123" passes and "DE123" fails with "does not start
                        // with AT".
                        string countryCode = repPeriod.GetParentRow("T_ReporterT_ReportPeriod").GetParentRow("T_Lov_T_Reporter")["lovKey"] as string;
                        if (!(value as string).StartsWith(countryCode))
                        {
                            result = false;
                            msg = fieldName + " (" + value + ") does not start with " + countryCode;
                        }
                    }
                    break;
                case "aggNUTS":
                    if (checkOptionalPresence(value, fieldName, ref msg_info)) //If presence is optional do not check for length
                    {
                        // The code is resolved only on import; on export the value is a stored id
                        // and gets only the presence check.
                        if (isImport)
                        {
                            object val = dataFactory.getNUTSIdForNUTSCode(value as string);
                            if (val == null || val is DBNull)
                            {
                                result = false;
                                msg = fieldName + " contains invalid NUTS-Code \"" + value + "\".";
                            }
                        }
                    }
                    break;
                case "aggGenerated":
                case "aggPeriodOver":
                    // Both are mandatory; checkFieldMandatoryPresence writes its message into msg,
                    // which is logged below when result is false.
                    if (!checkFieldMandatoryPresence(value, fieldName, ref msg))
                    {
                        result = false;
                    }
                    break;
                case "aggSewageNetwork":
                    // The presence message goes to msg, not msg_info, so for an absent value it is
                    // not logged because result stays true; a present value must pass
                    // checkLOVValue against list SEWANET.
                    if (checkOptionalPresence(value, fieldName, ref msg))
                    {
                        if (!checkLOVValue(value, fieldName, "SEWANET", ref msg, isImport, null)) result = false;
                    }
                    break;
                case "aggMethodC1":
                case "aggMethodC2":
                case "aggMethodWithoutTreatment":
                    // An absent value ends the check with no message; on import it must be text
                    // and a COLLDET key, on export a stored id whose row belongs to COLLDET.
                    if (!checkOptionalPresence(value, fieldName, ref msg)) break;
                    if (isImport)
                    {
                        if (!(value is string))
                        {
                            msg = fieldName + " error in program execution - on import this item should be Text";
                            result = false;
                        }
                        else
                        {
                            if (dataFactory.getLovRowByKey("COLLDET", value as string)["lovID"] is DBNull)
                            {
                                result = false;
                                msg = fieldName + " not set to a correct value (" + value + ")";
                            }
                        }
                    }
                    else
                    {
                        if (!dataFactory.getLovRowByID(value)["lovName"].Equals("COLLDET"))
                        {
                            result = false;
                            msg = fieldName + " not set to a correct value (" + value + ")";
                        }
                    }
                    break;
                case "aggLatitude":
                    // Coordinates are only checked for presence, with notes logged as info; no
                    // range test is made.
                    checkOptionalPresence(value, fieldName, ref msg_info);
                    break;
                case "aggLongitude":
                    checkOptionalPresence(value, fieldName, ref msg_info);
                    break;

            }
            // The prefix identifies the record, for example "line: 7 - " from importData or
            // "AggID: AT123 - " from exportXML.
            if (!result)
            {
                if (lineInfo != null) msg = lineInfo + " - " + msg;
                logError(msg);

            }
            // The info note is logged independently of result, so one call can log both an error
            // and a note.
            if (msg_info.Length > 0)
            {
                if (lineInfo != null) msg_info = lineInfo + " - " + msg_info;
                logInfo(msg_info);
            }
            return result;
        }
    }
}
