/*
 * Moves the receiving areas of one report period between the T_ReceivingAreas table and two
 * outside forms: a tab-separated text file (importData, exportData) and an XML report object
 * (importXML, exportXML). All four paths share the rcaFldNames order, which matches the column
 * order of the insert and select statements. Each path runs checkQAACRule on the fields and a
 * designation check on the four criteria flags and on rcaC's companion fields, and counts records
 * with reportSuccess or reportFail. Both imports insert every area with rcaSensitiveArea left null
 * and remember which code each area names there. Once all rows are in, a second pass looks up the
 * named area's rcaID and writes it into the referencing row. The exports turn that stored rcaID
 * back into a code, and list ids back into list keys.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Collections;
using at.zenterix.uwwtd2008.xml;

namespace at.zenterix.uwwtd2008.DataAccess
{
    /// <summary>
    /// Everything used here but not declared here comes through InterfaceBase: conn, trans,
    /// dataFactory, conv, logger, and helpers such as setParameterValue, logError and reportFail.
    /// The class overrides the four transfer methods and checkQAACRule.
    /// </summary>
    class InterfaceReceivingAreas : InterfaceBase
    {
        /// <summary>
        /// One name for each column of a tab-separated line, 41 in all. Index 0 is repCode, which
        /// is stored as repID. Indexes 1 to 39 match the insert parameters and the select columns
        /// one for one. Index 40, exportDate, exists only in exported files. The text paths use the
        /// same index i for the file field, the insert parameter and the reader column, so any
        /// reorder here must also be made in both SQL texts.
        /// </summary>
        private string[] rcaFldNames = {
			"repCode",
			"rcaState",
			"rcaCode",
			"rcaName",
			"rcaType",
			"rcaSensitiveArea",
			"rcaDateArt58",
			"rcaParameterN",
			"rcaParameterP",
			"rcaParameterOther",
			"rcaDateDesignation",
			"rcaANitro",
			"rcaAPhos",
			"rcaB",
			"rcaC",
			"rcaCRelevantDirective",
			"rcaMorphology",
			"rcaHydrologie",
			"rcaHydraulic",
			"rcaAbsenceRisk",
			"rcaDateArt54",
			"rcaPlants",
			"rcaPlantsCapacity",
			"rcaNIncomingMeasured",
			"rcaNIncomingCalculated",
			"rcaNIncomingEstimated",
			"rcaPIncomingMeasured",
			"rcaPIncomingCalculated",
			"rcaPIncomingEstimated",
			"rcaNDischargedMeasured",
			"rcaNDischargedCalculated",
			"rcaNDischargedEstimated",
			"rcaPDischargedMeasured",
			"rcaPDischargedCalculated",
			"rcaPDischargedEstimated",
			"rcaGIS",
			"rcaCIDOtherDirective",
			"rcaCDateOtherDirective",
			"rcaRemarks",
            "rcaArt54Applied",
			"exportDate"};

        /// <summary>
        /// Hands the connection, the transaction and the converter to InterfaceBase. Every command
        /// built below is created on this conn and trans, so it takes part in the caller's
        /// transaction.
        /// </summary>
        public InterfaceReceivingAreas(IDbConnection conn, IDbTransaction trans, DataFormatConverter conv)
            : base(conn, trans, conv)
        {
        }

        private IDbCommand CreateSelectCommand()
        {
            string sql = @"SELECT repID, rcaState, rcaCode, rcaName, rcaType, rcaSensitiveArea, rcaDateArt58, rcaParameterN, rcaParameterP, rcaParameterOther, rcaDateDesignation, rcaANitro, rcaAPhos, rcaB, rcaC, rcaCRelevantDirective, rcaMorphology, rcaHydrologie, rcaHydraulic, rcaAbsenceRisk, rcaDateArt54, rcaPlants, rcaPlantsCapacity, rcaNIncomingMeasured, rcaNIncomingCalculated, rcaNIncomingEstimated, rcaPIncomingMeasured, rcaPIncomingCalculated, rcaPIncomingEstimated, rcaNDischargedMeasured, rcaNDischargedCalculated, rcaNDischargedEstimated, rcaPDischargedMeasured, rcaPDischargedCalculated, rcaPDischargedEstimated, rcaGIS, rcaCIDOtherDirective, rcaCDateOtherDirective, rcaRemarks, rcaArt54Applied FROM T_ReceivingAreas WHERE repID = ?; ";
            IDbCommand cmd = dataFactory.CreateCommand(sql, conn, trans);
            cmd.Parameters.Add(dataFactory.CreateParameter("@repID", DbType.Int32, 0, "repID", null));
            return cmd;
        }
        

        /// <summary>
        /// Links one area to the area it names as its sensitive area by storing the named area's
        /// rcaID, not its code, in rcaSensitiveArea. It is only run after all inserts of an import,
        /// so that the named area already has a row.
        /// </summary>
        private IDbCommand CreateUpdateSesitiveAreaCmd()
        {
            // The ? markers carry no names, so the values bind in the order the parameters are
            // added: the new rcaSensitiveArea id first, then the referencing area's rcaCode, then
            // repID. Both second passes fill them in that order.
            string sql = @"UPDATE T_ReceivingAreas set rcaSensitiveArea = ? where rcaCode = ? and repID = ?";
            IDbCommand cmd = dataFactory.CreateCommand(sql, conn, trans);
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaSensitiveArea", System.Data.DbType.Int64, 0, "rcaSensitiveArea", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaCode", System.Data.DbType.String, 0, "rcaCode", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@repID", System.Data.DbType.Int64, 0, "repID", null));
            return cmd;
        }

        /// <summary>
        /// Finds the rcaID of an area by its code within one report period. ExecuteScalar gives
        /// null when no row matches, and the second passes take that to mean the link is left
        /// unset.
        /// </summary>
        private IDbCommand CreateGetRcaIDCmd()
        {
            string sql = @"SELECT rcaID from T_ReceivingAreas where rcaCode = ? and repID = ?";
            IDbCommand cmd = dataFactory.CreateCommand(sql, conn, trans);
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaCode", System.Data.DbType.String, 0, "rcaCode", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@repID", System.Data.DbType.Int64, 0, "repID", null));
            return cmd;
        }
        

        /// <summary>
        /// The insert has 40 parameters in rcaFldNames order, with index 0 as repID. This lets
        /// importData fill parameter i from file field i, and lets importXML fill them with a
        /// running counter. rcaSensitiveArea is Int64 because it holds another row's rcaID. The
        /// string sizes passed to CreateParameter are 32 for rcaCode, 255 for rcaName, and 128 or
        /// 4096 for the other texts.
        /// </summary>
        private IDbCommand CreateCommand()
        {
            string sql = @"INSERT INTO T_ReceivingAreas ( repID, rcaState, rcaCode, rcaName, rcaType, rcaSensitiveArea, rcaDateArt58, rcaParameterN, rcaParameterP, rcaParameterOther, rcaDateDesignation, rcaANitro, rcaAPhos, rcaB, rcaC, rcaCRelevantDirective, rcaMorphology, rcaHydrologie, rcaHydraulic, rcaAbsenceRisk, rcaDateArt54, rcaPlants, rcaPlantsCapacity, rcaNIncomingMeasured, rcaNIncomingCalculated, rcaNIncomingEstimated, rcaPIncomingMeasured, rcaPIncomingCalculated, rcaPIncomingEstimated, rcaNDischargedMeasured, rcaNDischargedCalculated, rcaNDischargedEstimated, rcaPDischargedMeasured, rcaPDischargedCalculated, rcaPDischargedEstimated, rcaGIS, rcaCIDOtherDirective, rcaCDateOtherDirective, rcaRemarks, rcaArt54Applied ) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ? ); ";
            IDbCommand cmd = dataFactory.CreateCommand(sql, conn, trans);

            // Parameters must be added in the order of the ? markers in the VALUES list, because
            // the markers bind by position, not by the @ names.
            cmd.Parameters.Add(dataFactory.CreateParameter("@repID", System.Data.DbType.Int64, 0, "repID", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaState", System.Data.DbType.Int64, 0, "rcaState", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaCode", System.Data.DbType.String, 32, "rcaCode", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaName", System.Data.DbType.String, 255, "rcaName", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaType", System.Data.DbType.Int64, 0, "rcaType", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaSensitiveArea", System.Data.DbType.Int64, 0, "rcaSensitiveArea", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaDateArt58", System.Data.DbType.Date, 0, "rcaDateArt58", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaParameterN", System.Data.DbType.Boolean, 0, "rcaParameterN", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaParameterP", System.Data.DbType.Boolean, 0, "rcaParameterP", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaParameterOther", System.Data.DbType.Boolean, 0, "rcaParameterOther", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaDateDesignation", System.Data.DbType.Date, 0, "rcaDateDesignation", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaANitro", System.Data.DbType.Boolean, 0, "rcaANitro", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaAPhos", System.Data.DbType.Boolean, 0, "rcaAPhos", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaB", System.Data.DbType.Boolean, 0, "rcaB", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaC", System.Data.DbType.Boolean, 0, "rcaC", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaCRelevantDirective", System.Data.DbType.String, 4096, "rcaCRelevantDirective", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaMorphology", System.Data.DbType.Boolean, 0, "rcaMorphology", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaHydrologie", System.Data.DbType.Boolean, 0, "rcaHydrologie", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaHydraulic", System.Data.DbType.Boolean, 0, "rcaHydraulic", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaAbsenceRisk", System.Data.DbType.Boolean, 0, "rcaAbsenceRisk", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaDateArt54", System.Data.DbType.Date, 0, "rcaDateArt54", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaPlants", System.Data.DbType.Int64, 0, "rcaPlants", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaPlantsCapacity", System.Data.DbType.Int64, 0, "rcaPlantsCapacity", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaNIncomingMeasured", System.Data.DbType.Double, 0, "rcaNIncomingMeasured", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaNIncomingCalculated", System.Data.DbType.Double, 0, "rcaNIncomingCalculated", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaNIncomingEstimated", System.Data.DbType.Double, 0, "rcaNIncomingEstimated", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaPIncomingMeasured", System.Data.DbType.Double, 0, "rcaPIncomingMeasured", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaPIncomingCalculated", System.Data.DbType.Double, 0, "rcaPIncomingCalculated", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaPIncomingEstimated", System.Data.DbType.Double, 0, "rcaPIncomingEstimated", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaNDischargedMeasured", System.Data.DbType.Double, 0, "rcaNDischargedMeasured", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaNDischargedCalculated", System.Data.DbType.Double, 0, "rcaNDischargedCalculated", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaNDischargedEstimated", System.Data.DbType.Double, 0, "rcaNDischargedEstimated", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaPDischargedMeasured", System.Data.DbType.Double, 0, "rcaPDischargedMeasured", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaPDischargedCalculated", System.Data.DbType.Double, 0, "rcaPDischargedCalculated", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaPDischargedEstimated", System.Data.DbType.Double, 0, "rcaPDischargedEstimated", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaGIS", System.Data.DbType.String, 128, "rcaGIS", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaCIDOtherDirective", System.Data.DbType.String, 128, "rcaCIDOtherDirective", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaCDateOtherDirective", System.Data.DbType.Date, 0, "rcaCDateOtherDirective", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaRemarks", System.Data.DbType.String, 4096, "rcaRemarks", null));
            cmd.Parameters.Add(dataFactory.CreateParameter("@rcaArt54Applied", System.Data.DbType.Boolean, 0, "rcaArt54Applied", null));
            return cmd;
        }

        /// <summary>
        /// Reads one area per non-empty line of the reader. Each line is split on tabs; field i is
        /// checked and then placed in insert parameter i, the designation checks run, and the row
        /// is inserted. Errors inside a line are caught there, logged and counted as a failure, so
        /// the next line is still read. After the last line, the stored sensitive-area references
        /// are resolved. CSA areas whose row did not get linked become the failed count of
        /// RAWithoutCatchment.
        /// </summary>
        public override void importData(StreamReader rdr, DataRow repPeriod)
        {
            // Codes already seen in this import, used for the duplicate check.
            ArrayList ids = new ArrayList();
            // save mapping from RCA code to Sensitive Area code, so we can set those relations in a 2nd step
            Hashtable rcaMapping = new Hashtable();
            // save list of rcaCodes referring to a catchment so we know which aren't assigned later
            ArrayList catchments = new ArrayList();

            // Reset at the start of each line's try block. It collects QA and check failures for
            // the current line only.
            bool isFailed = false;
            string line;
            int lineNo = 0;

            logInfo("========================================================================");
            logInfo("  Importing Receiving Areas");
            logInfo("========================================================================");

            while ((line = rdr.ReadLine()) != null)
            {
                // Counted before the blank-line skip, so lineNo in messages is the physical line
                // in the file, blank lines included.
                lineNo++;
                try
                {
                    isFailed = false;
                    // TrimEnd also removes trailing tabs, so empty trailing fields disappear and a
                    // line can yield fewer than 41 fields. The later parameters of the fresh
                    // command are then never set and keep the value CreateParameter gave them.
                    line = line.TrimEnd();
                    // A line that is empty after trimming is skipped with no success or fail
                    // count.
                    if (line.Length < 1)
                        continue;
                    // Example: "R1\tS1\tC1" gives three fields, which go to repCode, rcaState and
                    // rcaCode. Two tabs in a row give an empty field, which the else branch stores
                    // as null.
                    string[] fields = line.Split("\t".ToCharArray());

                    // Set while field 0 (repCode) is handled. Since repCode comes first, repID is
                    // already filled when rcaSensitiveArea (index 5) builds its reference.
                    object repID = null;
                    // A new insert command for each line, so no parameter value from the previous
                    // line carries over.
                    IDbCommand cmd = CreateCommand();
                    for (int i = 0; i < fields.Length; i++)
                    {
                        // More than 41 fields: the surplus is ignored and the line is marked
                        // failed, but the values gathered so far are still inserted below.
                        if (i >= rcaFldNames.Length)
                        {
                            logError("Too many Items on line #" + lineNo);
                            isFailed = true;
                            break;
                        }
                        string fldName = rcaFldNames[i];
                        // Index 40 has no insert parameter, so the exportDate value of a re-read
                        // export file is dropped here.
                        if (fldName.Equals("exportDate"))
                        {
                            // this field is only available at export to file
                            continue;
                        }
                        // The raw text goes to checkQAACRule whether it is empty or not, so the
                        // mandatory checks see empty fields. A failed rule only marks the line;
                        // the value is still written to the command.
                        object value = fields[i];
                        // QA/AC Rules
                        if (!checkQAACRule(value, fldName, repPeriod, true, "line: " + lineNo))
                        {
                            isFailed = true;
                        }

                        // Empty fields skip all lookups and become null. Non-empty fields are
                        // converted according to the field name.
                        if (fields[i].Length > 0)
                        {
                            switch (fldName)
                            {
                                case "repCode":
                                    // The report code is replaced by its repID. The same id is
                                    // kept in repID for the sensitive-area reference built later
                                    // on this line.
                                    repID = dataFactory.getRepIDforReportCode(fields[i]);
                                    setParameterValue(cmd, i, repID);
                                    break;
                                case "rcaState":
                                    // State and type are stored as list ids: the row with this key
                                    // in list STAT (or RATYP for the type) supplies lovID.
                                    value = dataFactory.getLovRowByKey("STAT", fields[i])["lovID"];
                                    setParameterValue(cmd, i, value);
                                    break;
                                case "rcaType":
                                    value = dataFactory.getLovRowByKey("RATYP", fields[i])["lovID"];
                                    setParameterValue(cmd, i, value);
                                    // A type key of CSA adds this line's rcaCode (field 2, which
                                    // comes before rcaType) to catchments. Codes still in that
                                    // list after the linking pass are counted as
                                    // RAWithoutCatchment failures.
                                    if (fields[i].Equals("CSA"))
                                    {
                                        catchments.Add(fields[Array.IndexOf(rcaFldNames, "rcaCode")]);
                                    }
                                    break;
                                // Codes are compared as raw text, so "A1" and "a1" count as
                                // different areas.
                                case "rcaCode":
                                    // A repeated code fails the line, and it is not inserted.
                                    if (ids.Contains(fields[i]))
                                    {
                                        throw new ArgumentException("Receiving Area " + fields[i] + " is not unique");
                                    }
                                    ids.Add(fields[i]);
                                    setParameterValue(cmd, i, fields[i]);
                                    break;
                                case "rcaSensitiveArea":
                                    // The column is written as null for now, because the named
                                    // area may appear later in the file. The reference is stored
                                    // in rcaMapping, keyed by the named code plus repID, with this
                                    // line's rcaCode as the value. Example: the line for area B
                                    // names A, so the key is (A, repID) and the value is "B"; the
                                    // second pass later gives B's row A's rcaID.
                                    setParameterValue(cmd, i, null);
                                    RcaRef rcaRef = new RcaRef();
                                    rcaRef.repID = repID;
                                    rcaRef.rcaCode = fields[i];
                                    rcaMapping[rcaRef] = fields[Array.IndexOf(rcaFldNames, "rcaCode")];
                                    break;
                                default:
                                    // Every other field is passed on as its raw string. The
                                    // parameter's declared DbType (Date, Boolean, Int64, Double or
                                    // String) goes with it to setParameterValue.
                                    setParameterValue(cmd, i, fields[i]);
                                    break;
                            }
                        }
                        else
                        {
                            // An empty field becomes null whatever its column type.
                            setParameterValue(cmd, i, null);
                        }
                    }
                    // check designation criteria according to Directive
                    bool aNitro = ((IDbDataParameter)cmd.Parameters["@rcaANitro"]).Value is DBNull ? false : (bool)((IDbDataParameter)cmd.Parameters["@rcaANitro"]).Value;
                    bool aPhos = ((IDbDataParameter)cmd.Parameters["@rcaAPhos"]).Value is DBNull ? false : (bool)((IDbDataParameter)cmd.Parameters["@rcaAPhos"]).Value;
                    bool b = ((IDbDataParameter)cmd.Parameters["@rcaB"]).Value is DBNull ? false : (bool)((IDbDataParameter)cmd.Parameters["@rcaB"]).Value;
                    bool c = ((IDbDataParameter)cmd.Parameters["@rcaC"]).Value is DBNull ? false : (bool)((IDbDataParameter)cmd.Parameters["@rcaC"]).Value;
                    // a54 is true when the rcaType parameter holds the lovID of the RATYP row
                    // keyed A54. An empty type never matches. If the list has no A54 row, indexing
                    // [0] throws and the line ends in the catch without being inserted.
                    bool a54 = dataFactory.getRATYPLovValues().Select("lovKey='A54'")[0]["lovID"].Equals(((IDbDataParameter)cmd.Parameters["@rcaType"]).Value);
                    
                    // A parameter still holding DBNull counts as false in the four flags above. A
                    // line with none of the four flags set fails only when its type is A54; any
                    // other type passes this check. Example: all four empty with type A54 logs an
                    // error and sets isFailed, while the same flags with another type log nothing.
                    if (!(aNitro || aPhos || b || c))
                    {
                        if (a54)
                        {
                            // only required to art. 54 areas
                            logError("RcaID " + ((IDbDataParameter)cmd.Parameters["@rcaCode"]).Value + ": No designation criteria specified");
                            isFailed = true;
                        }
                    }

                    //check related directive specification
                    if (c)
                    {
                        // With rcaC true, rcaCDateOtherDirective must be non-null, and
                        // rcaCIDOtherDirective and rcaCRelevantDirective must pass
                        // checkFieldMandatoryPresence. Each miss logs its own error tagged with
                        // the area code.
                        string message = "";
                        if (((IDbDataParameter)cmd.Parameters["@rcaCDateOtherDirective"]).Value is DBNull)
                        {
                            logError("RcaID " + ((IDbDataParameter)cmd.Parameters["@rcaCode"]).Value + ": rcaCDateOtherSpecified is Master Data - rcaC is Set");
                            isFailed = true;
                        }

                        if (!checkFieldMandatoryPresence(((IDbDataParameter)cmd.Parameters["@rcaCIDOtherDirective"]).Value, "rcaCIDOtherDirective", ref message, "rcaC is Set"))
                        {
                            logError("RcaID " + ((IDbDataParameter)cmd.Parameters["@rcaCode"]).Value + ": " + message);
                            isFailed = true;
                        }

                        if (!checkFieldMandatoryPresence(((IDbDataParameter)cmd.Parameters["@rcaCRelevantDirective"]).Value, "rcaCRelevantDirective", ref message, "rcaC is Set"))
                        {
                            logError("RcaID " + ((IDbDataParameter)cmd.Parameters["@rcaCode"]).Value + ": " + message);
                            isFailed = true;
                        }
                    }

                    // The row is inserted even when isFailed is set; the flag only picks
                    // reportFail over reportSuccess. Only an exception before this line, such as
                    // the duplicate-code exception, keeps the row out.
                    cmd.ExecuteNonQuery();
                    if (isFailed)
                        reportFail();
                    else
                        reportSuccess();
                }
                catch (Exception e)
                {
                    // Only e.Message is logged, without lineNo. The line counts as failed and
                    // reading goes on with the next line.
                    logError("Exception: " + e.Message + ";");
                    reportFail();
                }
            }

            // update all mappings
            foreach (object pair in rcaMapping.Keys)
            {
                // Runs after every line has been inserted, so a reference to an area further down
                // the file still resolves. Each key is looked up as (named code, repID).
                RcaRef rcaRef = (RcaRef)pair;
                try
                {
                    IDbCommand cmdGetId = CreateGetRcaIDCmd();
                    setParameterValue(cmdGetId, 0, rcaRef.rcaCode);
                    setParameterValue(cmdGetId, 1, rcaRef.repID);
                    object Id = cmdGetId.ExecuteScalar();
                    // No area with the named code in this period: the referencing area stays
                    // unlinked, nothing is logged, and a CSA area stays in catchments.
                    if (Id == null || Id is DBNull)
                        continue;

                    IDbCommand cmd = CreateUpdateSesitiveAreaCmd();
                    setParameterValue(cmd, 0, Id);
                    // Parameter 0 gets the named area's rcaID and parameter 1 the referencing
                    // code, matching the UPDATE's marker order: set rcaSensitiveArea where rcaCode
                    // and repID match.
                    setParameterValue(cmd, 1, rcaMapping[pair]);
                    setParameterValue(cmd, 2, rcaRef.repID);
                    cmd.ExecuteNonQuery();

                    // ArrayList.Remove drops the first equal entry and does nothing when the code
                    // is absent, so non-CSA codes pass through without effect. Whatever remains in
                    // catchments after the loop becomes the failed count of RAWithoutCatchment.
                    catchments.Remove(rcaMapping[pair]);
                }
                catch (Exception e)
                {
                    // A failure while linking one pair is logged with its stack trace and does not
                    // stop the other pairs. It is not counted through reportFail.
                    logError("Exception while trying to connect Sensitive Area " + rcaRef.rcaCode + ": " + e.Message + "\n" + e.StackTrace);
                }
            }
            // check for catchment area without corresponding receiving area
            logger.getCounter("RAWithoutCatchment").SetFailedCount(catchments.Count);
        }

        /// <summary>
        /// Writes one tab-separated line per area of the report period, in rcaFldNames order, so
        /// the file has the 41-column layout that importData reads, with the export time in the
        /// last column. List ids become keys, and a stored rcaSensitiveArea id becomes the linked
        /// area's code. Each row is checked and counted; a row whose processing throws is not
        /// written.
        /// </summary>
        public override void exportData(StreamWriter wr, DataRow repPeriod)
        {
            // One lookup command and its parameter are shared by all rows; only pSensArea.Value
            // changes from row to row.
            IDbCommand cmdGetRcaCode = dataFactory.CreateCommand("SELECT rcaCode FROM T_ReceivingAreas WHERE rcaID = ?;", conn, trans);
            IDataParameter pSensArea = dataFactory.CreateParameter("@rcaID", System.Data.DbType.Int32, 0, "rcaID", null);
            cmdGetRcaCode.Parameters.Add(pSensArea);

            logInfo("========================================================================");
            logInfo("  Exporting Receiving Areas");
            logInfo("========================================================================");

            // Shared across rows. Every slot is overwritten for each row, and slot 40 is set last
            // to the export time, so no value leaks from the previous row into a written line.
            string[] fields = new string[rcaFldNames.Length];

            IDbCommand cmd = CreateSelectCommand();
            // Position 0 is the only parameter, @repID.
            setParameterValue(cmd, 0, repPeriod["repID"]);
            IDataReader idr = cmd.ExecuteReader();
            try
            {
                while (idr.Read())
                {
                    bool isFailed = false;
                    try
                    {

                        for (int i = 0; i < rcaFldNames.Length; i++)
                        {
                            string fldName = rcaFldNames[i];
                            if (fldName.Equals("exportDate"))
                            {
                                // this field is only available at export to file
                                continue;
                            }
                            // repCode is skipped because the reader has repID in that place and no
                            // repCode column; here the QA values are read by column name.
                            if (!fldName.Equals("repCode"))
                            {
                                // isImport is false on this path, and checkQAACRule passes it on
                                // to checkLOVValue.
                                if (!checkQAACRule(idr[fldName], fldName, repPeriod, false, "rca : " + idr["rcaCode"]))
                                {
                                    isFailed = true;
                                }
                            }
                            switch (fldName)
                            {
                                case "repCode":
                                    fields[i] = getReaderValueString(repPeriod["repCode"]);
                                    break;
                                case "rcaState":
                                    // idr[i] is valid because reader column i is rcaFldNames[i]
                                    // for i up to 39. The stored list id is turned back into its
                                    // key.
                                    fields[i] = dataFactory.getLovRowByID(idr[i])["lovKey"] as string;
                                    break;
                                case "rcaType":
                                    fields[i] = dataFactory.getLovRowByID(idr[i])["lovKey"] as string;
                                    break;
                                case "rcaSensitiveArea":
                                    // No stored link. rcaType (index 4) comes before
                                    // rcaSensitiveArea (index 5), so fields[4] already holds this
                                    // row's type key. For CSA, one failure is added to
                                    // RAWithoutCatchment.
                                    if (idr[i] == null || idr[i] is DBNull)
                                    {
                                        fields[i] = getReaderValueString(null);
                                        if ("CSA".Equals(fields[Array.IndexOf(rcaFldNames, "rcaType")]))
                                        {
                                            logger.reportFail("RAWithoutCatchment");
                                        }
                                    }
                                    else
                                    {
                                        // The stored rcaID is turned back into that area's code,
                                        // so the file names the linked area by code, as importData
                                        // expects.
                                        pSensArea.Value = idr[i];
                                        fields[i] = getReaderValueString(cmdGetRcaCode.ExecuteScalar());
                                    }
                                    break;
                                default:
                                    fields[i] = getReaderValueString(idr[i]);
                                    break;
                            }
                        }
                        // check designation criteria according to Directive
                        bool aNitro = idr["rcaANitro"] is DBNull ? false : (bool)idr["rcaANitro"];
                        bool aPhos = idr["rcaAPhos"] is DBNull ? false : (bool)idr["rcaAPhos"];
                        bool b = idr["rcaB"] is DBNull ? false : (bool)idr["rcaB"];
                        bool c = idr["rcaC"] is DBNull ? false : (bool)idr["rcaC"];
                        // a54 is true when the stored type id equals the id of list key "A54".
                        bool a54 = dataFactory.getRATYPLovValues().Select("lovKey='A54'")[0]["lovID"].Equals(idr["rcaType"]);
                        
                        // On this path A54 counts as a criterion. A row fails when none of the
                        // four flags is true (DBNull is read as false) and its type id is not the
                        // A54 id.
                        if (!(aNitro || aPhos || b || c || a54))
                        {
                            logError("RcaID " + idr["rcaCode"] + ": No designation criteria specified");
                            isFailed = true;
                        }

                        //check related directive specification
                        if (c)
                        {
                            string message = "";
                            // Same rcaC companion checks as the import, applied to the stored
                            // values.
                            if (idr["rcaCDateOtherDirective"] is DBNull)
                            {
                                logError("RcaID " + idr["rcaCode"] + ": rcaCDateOtherSpecified is Master Data - rcaC is Set");
                                isFailed = true;
                            }

                            if (!checkFieldMandatoryPresence(idr["rcaCIDOtherDirective"], "rcaCIDOtherDirective", ref message, "rcaC is Set"))
                            {
                                logError("RcaID " + idr["rcaCode"] + ": " + message);
                                isFailed = true;
                            }

                            if (!checkFieldMandatoryPresence(idr["rcaCRelevantDirective"], "rcaCRelevantDirective", ref message, "rcaC is Set"))
                            {
                                logError("RcaID " + idr["rcaCode"] + ": " + message);
                                isFailed = true;
                            }
                        }
                        // fields.Length-1 is 40, the exportDate slot. It gets the current time
                        // formatted by conv.formatDateLong.
                        fields[fields.Length-1] = conv.formatDateLong(DateTime.Now);
                        // Written before counting, so a row that failed a check still appears in
                        // the file.
                        wr.WriteLine(String.Join("\t", fields));
                        if (!isFailed)
                            reportSuccess();
                        else
                            reportFail();
                    }
                    catch (Exception e)
                    {
                        logError("Exception: " + e.Message + ";");
                        reportFail();
                    }

                }
            }
            finally
            {
                // The reader is closed even when the loop ends in an exception that is not caught
                // per row.
                idr.Close();
            }
        }

        /// <summary>
        /// Builds one XML ReceivingArea object per stored area of the report period and places the
        /// whole list in report.ReceivingAreas once the reader is finished. Each object gets list
        /// keys for state and type and the linked area's code in rcaSensitiveArea. Every nullable
        /// value gets a Specified flag that is false when its column is DBNull. The checks log
        /// errors and count records, but every object that converts without an exception is
        /// exported, whether or not it failed a check.
        /// </summary>
        public override void exportXML(UWWTD_DataUWWTD_Report report, DataRow repPeriod)
        {
            // prepare result collection
            List<UWWTD_DataUWWTD_ReportReceivingArea> xdata = new List<UWWTD_DataUWWTD_ReportReceivingArea>();

            // database handling
            IDbCommand cmdSelect = CreateSelectCommand();

            // Sensitive Areas: get RCA code from Sensitive Area
            IDbCommand cmdSelectRca = dataFactory.CreateCommand("select rcaCode from T_ReceivingAreas where rcaID = ?", conn, trans);
            // Created with DBNull.Value. Each row that has a stored link sets parameter 0 and runs
            // ExecuteScalar to fetch the linked area's code.
            cmdSelectRca.Parameters.Add(dataFactory.CreateParameter("@rcaID", System.Data.DbType.Int32, 0, "rcaID", DBNull.Value));

            logInfo("========================================================================");
            logInfo("  Exporting Receiving Areas for ReportPeriod " + repPeriod["repCode"]);
            logInfo("========================================================================");

            // Set by name here, while exportData sets the same parameter by position 0.
            setParameterValue(cmdSelect, "@repID", repPeriod["repID"]);
            IDataReader idr = cmdSelect.ExecuteReader();
            while (idr.Read())
            {
                bool isFailed = false;
                try
                {
                    // QA/AC-Rules
                    for (int i = 0; i < rcaFldNames.Length; i++)
                    {
                        // The && test stops before idr[40], since the reader only has columns 0 to
                        // 39. Index 0 carries repID under the name repCode, which checkQAACRule
                        // does not test. lineInfo is null, so messages get no prefix.
                        if (!rcaFldNames[i].Equals("exportDate") && !checkQAACRule(idr[i], rcaFldNames[i], repPeriod, false, null))
                        {
                            isFailed = true;
                        }
                    }
                    // simple values
                    UWWTD_DataUWWTD_ReportReceivingArea x = new UWWTD_DataUWWTD_ReportReceivingArea();
                    // rcaState is looked up with no DBNull test. If getLovRowByID gives no row,
                    // the indexer throws and the record goes to the catch without being exported.
                    x.rcaState = dataFactory.getLovRowByID(idr["rcaState"])["lovKey"] as string;
                    x.rcaCode = idr["rcaCode"] as string;
                    x.rcaName = idr["rcaName"] as string;
                    // A missing type stays null in the XML; a present one becomes its RATYP key.
                    if (idr["rcaType"] is DBNull)
                        x.rcaType = null;
                    else
                        x.rcaType = dataFactory.getLovRowByID(idr["rcaType"])["lovKey"] as string;
                    if(idr["rcaSensitiveArea"] is DBNull)
                        x.rcaSensitiveArea = null;
                    else
                    {
                        ((IDbDataParameter)cmdSelectRca.Parameters[0]).Value = idr["rcaSensitiveArea"];
                        // The "as string" cast yields null both when no row matches, because
                        // ExecuteScalar returns null, and when the code column is DBNull.
                        x.rcaSensitiveArea = cmdSelectRca.ExecuteScalar() as string;
                    }
                    // Each nullable column follows this pattern: the flag starts true and is
                    // cleared for DBNull, and in that case the value field is left unassigned.
                    // importXML reads the same flag pairs back.
                    x.rcaDateArt58Specified = true;
                    if (idr["rcaDateArt58"] is DBNull)
                        x.rcaDateArt58Specified = false;
                    else
                        x.rcaDateArt58 = (DateTime)idr["rcaDateArt58"];
                    x.rcaParameterPSpecified = true;
                    if(idr["rcaParameterP"] is DBNull)
                        x.rcaParameterPSpecified = false;
                    else
                        x.rcaParameterP = (bool)idr["rcaParameterP"];
                    x.rcaParameterNSpecified = true;
                    if(idr["rcaParameterN"] is DBNull)
                        x.rcaParameterNSpecified = false;
                    else
                        x.rcaParameterN = (bool)idr["rcaParameterN"];
                    x.rcaParameterOtherSpecified = true;
                    if(idr["rcaParameterOther"] is DBNull)
                        x.rcaParameterOtherSpecified = false;
                    else
                        x.rcaParameterOther = (bool)idr["rcaParameterOther"];
                    x.rcaDateDesignationSpecified = true;
                    if(idr["rcaDateDesignation"] is DBNull)
                        x.rcaDateDesignationSpecified = false;
                    else
                        x.rcaDateDesignation = (DateTime)idr["rcaDateDesignation"];
                    x.rcaANitroSpecified = true;
                    if(idr["rcaANitro"] is DBNull)
                        x.rcaANitroSpecified = false;
                    else
                        x.rcaANitro = (bool)idr["rcaANitro"];
                    x.rcaAPhosSpecified = true;
                    if(idr["rcaAPhos"] is DBNull)
                        x.rcaAPhosSpecified = false;
                    else
                        x.rcaAPhos = (bool)idr["rcaAPhos"];
                    x.rcaBSpecified = true;
                    if(idr["rcaB"] is DBNull)
                        x.rcaBSpecified = false;
                    else
                        x.rcaB = (bool)idr["rcaB"];
                    x.rcaCSpecified = true;
                    if (idr["rcaC"] is DBNull)
                        x.rcaCSpecified = false;
                    else
                        x.rcaC = (bool)idr["rcaC"];
                    x.rcaCRelevantDirective = idr["rcaCRelevantDirective"] as string;
                    x.rcaMorphologySpecified = true;
                    if (idr["rcaMorphology"] is DBNull)
                        x.rcaMorphologySpecified = false;
                    else
                        x.rcaMorphology = (bool)idr["rcaMorphology"];
                    x.rcaHydrologieSpecified = true;
                    if (idr["rcaHydrologie"] is DBNull)
                        x.rcaHydrologieSpecified = false;
                    else
                        x.rcaHydrologie = (bool)idr["rcaHydrologie"];
                    x.rcaHydraulicSpecified = true;
                    if (idr["rcaHydraulic"] is DBNull)
                        x.rcaHydraulicSpecified = false;
                    else
                        x.rcaHydraulic = (bool)idr["rcaHydraulic"];
                    x.rcaAbsenceRiskSpecified = true;
                    if (idr["rcaAbsenceRisk"] is DBNull)
                        x.rcaAbsenceRiskSpecified = false;
                    else
                        x.rcaAbsenceRisk = (bool)idr["rcaAbsenceRisk"];
                    x.rcaDateArt54Specified = true;
                    if (idr["rcaDateArt54"] is DBNull)
                        x.rcaDateArt54Specified = false;
                    else
                        x.rcaDateArt54 = (DateTime)idr["rcaDateArt54"];
                    x.rcaPlantsSpecified = true;
                    if (idr["rcaPlants"] is DBNull)
                        x.rcaPlantsSpecified = false;
                    else
                        x.rcaPlants = long.Parse(idr["rcaPlants"].ToString());
                    x.rcaPlantsCapacitySpecified = true;
                    if (idr["rcaPlantsCapacity"] is DBNull)
                        x.rcaPlantsCapacitySpecified = false;
                    else
                        x.rcaPlantsCapacity = long.Parse(idr["rcaPlantsCapacity"].ToString());
                    x.rcaNIncomingMeasuredSpecified = true;
                    if (idr["rcaNIncomingMeasured"] is DBNull)
                        x.rcaNIncomingMeasuredSpecified = false;
                    else
                        x.rcaNIncomingMeasured = convertDecimal(idr["rcaNIncomingMeasured"]);
                    x.rcaNIncomingEstimatedSpecified = true;
                    if (idr["rcaNIncomingEstimated"] is DBNull)
                        x.rcaNIncomingEstimatedSpecified = false;
                    else
                        x.rcaNIncomingEstimated = convertDecimal(idr["rcaNIncomingEstimated"]);
                    x.rcaNIncomingCalculatedSpecified = true;
                    if (idr["rcaNIncomingCalculated"] is DBNull)
                        x.rcaNIncomingCalculatedSpecified = false;
                    else
                        x.rcaNIncomingCalculated = convertDecimal(idr["rcaNIncomingCalculated"]);
                    x.rcaPIncomingMeasuredSpecified = true;
                    if (idr["rcaPIncomingMeasured"] is DBNull)
                        x.rcaPIncomingMeasuredSpecified = false;
                    else
                        x.rcaPIncomingMeasured = convertDecimal(idr["rcaPIncomingMeasured"]);
                    x.rcaPIncomingEstimatedSpecified = true;
                    if (idr["rcaPIncomingEstimated"] is DBNull)
                        x.rcaPIncomingEstimatedSpecified = false;
                    else
                        x.rcaPIncomingEstimated = convertDecimal(idr["rcaPIncomingEstimated"]);
                    x.rcaPIncomingCalculatedSpecified = true;
                    if (idr["rcaPIncomingCalculated"] is DBNull)
                        x.rcaPIncomingCalculatedSpecified = false;
                    else
                        x.rcaPIncomingCalculated = convertDecimal(idr["rcaPIncomingCalculated"]);
                    x.rcaNDischargedMeasuredSpecified = true;
                    if (idr["rcaNDischargedMeasured"] is DBNull)
                        x.rcaNDischargedMeasuredSpecified = false;
                    else
                        x.rcaNDischargedMeasured = convertDecimal(idr["rcaNDischargedMeasured"]);
                    x.rcaNDischargedEstimatedSpecified = true;
                    if (idr["rcaNDischargedEstimated"] is DBNull)
                        x.rcaNDischargedEstimatedSpecified = false;
                    else
                        x.rcaNDischargedEstimated = convertDecimal(idr["rcaNDischargedEstimated"]);
                    x.rcaNDischargedCalculatedSpecified = true;
                    if (idr["rcaNDischargedCalculated"] is DBNull)
                        x.rcaNDischargedCalculatedSpecified = false;
                    else
                        x.rcaNDischargedCalculated = convertDecimal(idr["rcaNDischargedCalculated"]);
                    x.rcaPDischargedMeasuredSpecified = true;
                    if (idr["rcaPDischargedMeasured"] is DBNull)
                        x.rcaPDischargedMeasuredSpecified = false;
                    else
                        x.rcaPDischargedMeasured = convertDecimal(idr["rcaPDischargedMeasured"]);
                    x.rcaPDischargedEstimatedSpecified = true;
                    if (idr["rcaPDischargedEstimated"] is DBNull)
                        x.rcaPDischargedEstimatedSpecified = false;
                    else
                        x.rcaPDischargedEstimated = convertDecimal(idr["rcaPDischargedEstimated"]);
                    x.rcaPDischargedCalculatedSpecified = true;
                    if (idr["rcaPDischargedCalculated"] is DBNull)
                        x.rcaPDischargedCalculatedSpecified = false;
                    else
                        x.rcaPDischargedCalculated = convertDecimal(idr["rcaPDischargedCalculated"]);
                    x.rcaGIS = idr["rcaGIS"] as string;
                    x.rcaCIDOtherDirective = idr["rcaCIDOtherDirective"] as string;
                    x.rcaCDateOtherDirectiveSpecified = true;
                    if (idr["rcaCDateOtherDirective"] is DBNull)
                        x.rcaCDateOtherDirectiveSpecified = false;
                    else
                        x.rcaCDateOtherDirective = (DateTime)idr["rcaCDateOtherDirective"];
                    x.rcaRemarks = idr["rcaRemarks"] as string;
                    x.rcaArt54AppliedSpecified = true;
                    if (idr["rcaArt54Applied"] is DBNull)
                        x.rcaArt54AppliedSpecified = false;
                    else
                        x.rcaArt54Applied = (bool)idr["rcaArt54Applied"];

                    // check designation criteria according to Directive
                    if (!(x.rcaANitro || x.rcaAPhos || x.rcaB || x.rcaC || "A58".Equals(x.rcaType)))
                    {
                        // This test reads the value fields, not their Specified flags, and on this
                        // path type key A58 counts as a criterion.
                        logError("RcaID " + x.rcaCode + ": No designation criteria specified");
                        isFailed = true;
                    }

                    //check related directive specification
                    if (x.rcaC)
                    {
                        // Runs on the XML values, so a date counts as missing whenever its
                        // Specified flag is false.
                        string message = "";
                        // With C set, the other directive's date is required, as in the text paths.
                        if (!x.rcaCDateOtherDirectiveSpecified)
                        {
                            logError("RcaID " + x.rcaCode + ": rcaCDateOtherSpecified is not present - rcaC is Set");
                            isFailed = true;
                        }

                        if (!checkFieldMandatoryPresence(x.rcaCIDOtherDirective, "rcaCIDOtherDirective", ref message, "rcaC is Set"))
                        {
                            logError("RcaID " + x.rcaCode + ": " + message);
                            isFailed = true;
                        }

                        if (!checkFieldMandatoryPresence(x.rcaCRelevantDirective, "rcaCRelevantDirective", ref message, "rcaC is Set"))
                        {
                            logError("RcaID " + x.rcaCode + ": " + message);
                            isFailed = true;
                        }
                    }
                    // Added before counting, so a record that failed a check is still exported.
                    // Only an exception before this line leaves it out of the report.
                    xdata.Add(x);
                    if (isFailed)
                        reportFail();
                    else
                        reportSuccess();
                }
                catch (Exception e)
                {
                    // Logs e.ToString(), so the stack trace reaches the log, whereas the text
                    // paths log only the message.
                    logError("Exception: " + e.ToString());
                    reportFail();
                }
            }
            // The reader and both commands are released after the loop. The array is assigned
            // last, so report.ReceivingAreas is replaced, not appended to.
            idr.Close();
            cmdSelect.Dispose();
            cmdSelectRca.Dispose();
            report.ReceivingAreas = xdata.ToArray();
        }

        /// <summary>
        /// Inserts one row per element of an XML ReceivingArea array into the current report
        /// period. repID comes from repPeriod, not from the record. QA rules are run through
        /// reflection, the designation checks follow, and only the first record of each rcaCode is
        /// used. Sensitive-area names are stored and resolved into rcaIDs after all inserts, as in
        /// importData, but no catchment count is kept here.
        /// </summary>
        public override void importXML(object collection, DataRow repPeriod)
        {
            // Any other collection type gives null here, and the foreach below then throws a
            // NullReferenceException that is not caught.
            UWWTD_DataUWWTD_ReportReceivingArea[] rcas = collection as UWWTD_DataUWWTD_ReportReceivingArea[];

            ArrayList ids = new ArrayList();

            IDbCommand cmdGetCityId = dataFactory.CreateCommand("SELECT bigID FROM T_BigCity WHERE bigCityID = ?;", conn, trans);
            IDataParameter pCityId = dataFactory.CreateParameter("@bigCityID", System.Data.DbType.String, 32, "bigCityID", null);
            cmdGetCityId.Parameters.Add(pCityId);

            // save mapping from RCA code to Sensitive Area code, so we can set those relations in a 2nd step
            Hashtable rcaMapping = new Hashtable();
            
            // One insert command serves all records. All 40 of its parameters are set on every
            // pass, so nothing from the previous record survives.
            IDbCommand cmdParent = CreateCommand();

            logInfo("========================================================================");
            logInfo("  Importing Receiving Areas");
            logInfo("========================================================================");

            foreach (UWWTD_DataUWWTD_ReportReceivingArea rca in rcas)
            {
                bool isFailed = false;
                try
                {
                    isFailed = false;
                    // QA/AC Rules
                    foreach (String fldName in rcaFldNames)
                    {
                        // Each name is read as a public field of the XML class through reflection.
                        // GetField returns null for a name the class lacks, and the GetValue call
                        // then throws, which sends the record to the catch. When a matching
                        // Specified field exists and is false, the value counts as null; for
                        // example, rcaDateArt58Specified false makes rcaDateArt58 null for the
                        // checks.
                        if (!fldName.Equals("repCode") && !fldName.Equals("exportDate"))
                        {
                            object value = rca.GetType().GetField(fldName).GetValue(rca);
                            if (rca.GetType().GetField(fldName + "Specified") != null && !(Boolean)rca.GetType().GetField(fldName + "Specified").GetValue(rca))
                            {
                                value = null;
                            }
                            if (!checkQAACRule(value, fldName, repPeriod, true, null))
                            {
                                isFailed = true;
                            }
                        }
                    }

                    // valid after QA/AC rules (only 1st obj used)
                    if (ids.Contains(rca.rcaCode))
                    {
                        // A repeated code is skipped with no insert and no reportSuccess or
                        // reportFail call, although its QA errors have already been logged.
                        continue;
                    }

                    ids.Add(rca.rcaCode);
                    int i = 0;
                    // The counter i walks the 40 insert parameters in order. Every
                    // setParameterValue call below, including those after the designation checks,
                    // must stay in this order.
                    setParameterValue(cmdParent, i++, repPeriod["repID"]);
                    setParameterValue(cmdParent, i++, dataFactory.getLovRowByKey("STAT", rca.rcaState)["lovID"]);
                    setParameterValue(cmdParent, i++, rca.rcaCode);
                    setParameterValue(cmdParent, i++, rca.rcaName);
                    setParameterValue(cmdParent, i++, dataFactory.getLovRowByKey("RATYP", rca.rcaType)["lovID"]);
                    //Bug#4827 aggregation of SensitiveAreas to ReceivingAreas: Set Value to NULL -> SA data needs to be imported
                    setParameterValue(cmdParent, i++, null);
                    setParameterValue(cmdParent, i++, rca.rcaDateArt58Specified ? (object)rca.rcaDateArt58 : null);
                    // These booleans have no Specified test here, so they are always written as a
                    // value and never as null.
                    setParameterValue(cmdParent, i++, rca.rcaParameterN);
                    setParameterValue(cmdParent, i++, rca.rcaParameterP);
                    setParameterValue(cmdParent, i++, rca.rcaParameterOther);
                    setParameterValue(cmdParent, i++, rca.rcaDateDesignationSpecified ? (object)rca.rcaDateDesignation : null);
                    setParameterValue(cmdParent, i++, rca.rcaANitro);
                    setParameterValue(cmdParent, i++, rca.rcaAPhos);
                    setParameterValue(cmdParent, i++, rca.rcaB);
                    setParameterValue(cmdParent, i++, rca.rcaC);

                    // check designation criteria according to Directive
                    if (!(rca.rcaANitro || rca.rcaAPhos || rca.rcaB || rca.rcaC))
                    {
                        // isFailed is set whenever none of the four flags is true. The message is
                        // skipped when the type is null or A58, so such a record is counted as
                        // failed without a log line from this check.
                        if (rca.rcaType != null && !rca.rcaType.Equals("A58"))
                        {
                            logError("RcaID " + rca.rcaCode + ": No designation criteria specified");
                        }
                        isFailed = true;
                    }

                    //check related directive specification
                    if (rca.rcaC)
                    {
                        // With rcaC true, an unspecified date, an absent rcaCIDOtherDirective or
                        // an absent rcaCRelevantDirective each log an error and fail the record.
                        string message = "";
                        if (!rca.rcaCDateOtherDirectiveSpecified)
                        {
                            logError("RcaID " + rca.rcaCode + ": rcaCDateOtherSpecified is not present - rcaC is Set");
                            isFailed = true;
                        }

                        if (!checkFieldMandatoryPresence(rca.rcaCIDOtherDirective, "rcaCIDOtherDirective", ref message, "rcaC is Set"))
                        {
                            logError("RcaID " + rca.rcaCode + ": " + message);
                            isFailed = true;
                        }

                        if (!checkFieldMandatoryPresence(rca.rcaCRelevantDirective, "rcaCRelevantDirective", ref message, "rcaC is Set"))
                        {
                            logError("RcaID " + rca.rcaCode + ": " + message);
                            isFailed = true;
                        }
                    }
                    setParameterValue(cmdParent, i++, rca.rcaCRelevantDirective);
                    setParameterValue(cmdParent, i++, rca.rcaMorphology);
                    setParameterValue(cmdParent, i++, rca.rcaHydrologie);
                    setParameterValue(cmdParent, i++, rca.rcaHydraulic);
                    setParameterValue(cmdParent, i++, rca.rcaAbsenceRisk);
                    setParameterValue(cmdParent, i++, rca.rcaDateArt54Specified ? (object)rca.rcaDateArt54 : null);
                    // Counts and loads follow one rule: an unspecified value is stored as null,
                    // and a specified one as its value, with the loads cast to double.
                    setParameterValue(cmdParent, i++, rca.rcaPlantsSpecified ? (object)rca.rcaPlants : null);
                    if (!rca.rcaPlantsCapacitySpecified)
                    {
                        setParameterValue(cmdParent, i++, null);
                    }
                    else
                    {
                        setParameterValue(cmdParent, i++, rca.rcaPlantsCapacity);
                    }

                    if (!rca.rcaNIncomingMeasuredSpecified)
                    {
                        setParameterValue(cmdParent, i++, null);
                    }
                    else
                    {
                        setParameterValue(cmdParent, i++, (double)rca.rcaNIncomingMeasured);
                    }
                    if (!rca.rcaNIncomingCalculatedSpecified)
                    {
                        setParameterValue(cmdParent, i++, null);
                    }
                    else
                    {
                        setParameterValue(cmdParent, i++, (double)rca.rcaNIncomingCalculated);
                    }
                    if (!rca.rcaNIncomingEstimatedSpecified)
                    {
                        setParameterValue(cmdParent, i++, null);
                    }
                    else
                    {
                        setParameterValue(cmdParent, i++, (double)rca.rcaNIncomingEstimated);
                    }

                    //BugFix 5349
                    if (!rca.rcaPlantsCapacitySpecified)
                    {
                        // The measured and calculated incoming P values are stored only when
                        // rcaPlantsCapacity is specified. Example: capacity absent and
                        // rcaPIncomingMeasured 4.2 stores null. rcaPIncomingEstimated has no such
                        // condition.
                        setParameterValue(cmdParent, i++, null);
                    }
                    else
                    {
                        if (!rca.rcaPIncomingMeasuredSpecified)
                        {
                            setParameterValue(cmdParent, i++, null);
                        }
                        else
                        {
                            setParameterValue(cmdParent, i++, (double)rca.rcaPIncomingMeasured);
                        }
                    }
                    //BugFix 5349
                    if (!rca.rcaPlantsCapacitySpecified || !rca.rcaPIncomingCalculatedSpecified)
                    {
                        setParameterValue(cmdParent, i++, null);
                    }
                    else
                    {
                        setParameterValue(cmdParent, i++, (double)rca.rcaPIncomingCalculated);
                    }
                    if (!rca.rcaPIncomingEstimatedSpecified)
                    {
                        setParameterValue(cmdParent, i++, null);
                    }
                    else
                    {
                        setParameterValue(cmdParent, i++, (double)rca.rcaPIncomingEstimated);
                    }
                    if (!rca.rcaNDischargedMeasuredSpecified)
                    {
                        setParameterValue(cmdParent, i++, null);
                    }
                    else
                    {
                        setParameterValue(cmdParent, i++, (double)rca.rcaNDischargedMeasured);
                    }
                    if (!rca.rcaNDischargedCalculatedSpecified)
                    {
                        setParameterValue(cmdParent, i++, null);
                    }
                    else
                    {
                        setParameterValue(cmdParent, i++, (double)rca.rcaNDischargedCalculated);
                    }
                    if (!rca.rcaNDischargedEstimatedSpecified)
                    {
                        setParameterValue(cmdParent, i++, null);
                    }
                    else
                    {
                        setParameterValue(cmdParent, i++, (double)rca.rcaNDischargedEstimated);
                    }
                    if (!rca.rcaPDischargedMeasuredSpecified)
                    {
                        setParameterValue(cmdParent, i++, null);
                    }
                    else
                    {
                        setParameterValue(cmdParent, i++, (double)rca.rcaPDischargedMeasured);
                    }
                    if (!rca.rcaPDischargedCalculatedSpecified)
                    {
                        setParameterValue(cmdParent, i++, null);
                    }
                    else
                    {
                        setParameterValue(cmdParent, i++, (double)rca.rcaPDischargedCalculated);
                    }
                    if (!rca.rcaPDischargedEstimatedSpecified)
                    {
                        setParameterValue(cmdParent, i++, null);
                    }
                    else
                    {
                        setParameterValue(cmdParent, i++, (double)rca.rcaPDischargedEstimated);
                    }
                    setParameterValue(cmdParent, i++, rca.rcaGIS);
                    setParameterValue(cmdParent, i++, rca.rcaCIDOtherDirective);
                    setParameterValue(cmdParent, i++, rca.rcaCDateOtherDirectiveSpecified ? (object)rca.rcaCDateOtherDirective : null);
                    setParameterValue(cmdParent, i++, rca.rcaRemarks);
                    setParameterValue(cmdParent, i++, rca.rcaArt54AppliedSpecified ? (object)rca.rcaArt54Applied : null);

                    // Only a non-empty name is remembered. The key is the named code with this
                    // period's repID, and the value is this record's code, so the second pass can
                    // set this row's rcaSensitiveArea to the named area's rcaID.
                    if (rca.rcaSensitiveArea != null && rca.rcaSensitiveArea.Length > 0)
                    {
                        RcaRef rcaRef = new RcaRef();
                        rcaRef.repID = repPeriod["repID"];
                        rcaRef.rcaCode = rca.rcaSensitiveArea;
                        rcaMapping[rcaRef] = rca.rcaCode;
                    }

                    // Executed even when isFailed is set; the flag only chooses which count the
                    // record goes to.
                    cmdParent.ExecuteNonQuery();
                    if (isFailed)
                        reportFail();
                    else
                        reportSuccess();
                }
                catch(Exception e)
                {
                    logError("Exception: " + e.Message + ";");
                    reportFail();
                }
            }

            // update all mappings
            foreach (object pair in rcaMapping.Keys)
            {
                // Resolves the references after all inserts, as in importData. This loop has no
                // try/catch, so a database error here leaves importXML with an exception and the
                // remaining links are not set.
                RcaRef rcaRef = (RcaRef)pair;
                IDbCommand cmdGetId = CreateGetRcaIDCmd();
                setParameterValue(cmdGetId, 0, rcaRef.rcaCode);
                setParameterValue(cmdGetId, 1, rcaRef.repID);
                object Id = cmdGetId.ExecuteScalar();
                if (Id == null || Id is DBNull)
                    continue;

                IDbCommand cmd = CreateUpdateSesitiveAreaCmd();
                setParameterValue(cmd, 0, Id);
                setParameterValue(cmd, 1, rcaMapping[pair]);
                setParameterValue(cmd, 2, rcaRef.repID);
                cmd.ExecuteNonQuery();
            }
        }

        //QA/AC Rule Check
        public override bool checkQAACRule(Object value, String fieldName, DataRow repPeriod, bool isImport, string lineInfo)
        {
            // Only four fields have rules. rcaState must be present and a STAT key; rcaCode must
            // be present and start with the reporter's list key; rcaName must be present; and
            // rcaType, if present, must be a RATYP key. Every other name returns true. A failure
            // is logged once, with lineInfo as a prefix when it is given.
            bool success = true;
            string message = "";
            switch (fieldName)
            {
                case "rcaState":
                    if (!checkFieldMandatoryPresence(value, fieldName, ref message))
                    {
                        success = false;
                        break;
                    }
                    if (!checkLOVValue(value, fieldName, "STAT", ref message, isImport, null))
                    {
                        success = false;
                    }
                    break;
                case "rcaCode":
                    if (checkFieldMandatoryPresence(value, fieldName, ref message))
                    {
                        // The reporter key is reached from repPeriod through the
                        // T_ReporterT_ReportPeriod relation, then through T_Lov_T_Reporter to that
                        // list row's lovKey.
                        string reporterCode = repPeriod.GetParentRow("T_ReporterT_ReportPeriod").GetParentRow("T_Lov_T_Reporter")["lovKey"] as string;
                        // Example: with reporter key AB, the code AB0001 passes and CD0001 fails
                        // with a message naming both values.
                        if (!(value as string).StartsWith(reporterCode))
                        {
                            success = false;
                            message = fieldName + " (" + value + ") does not start with " + reporterCode;
                        }
                    }
                    else
                    {
                        success = false;
                    }
                    break;
                case "rcaName":
                    if (!checkFieldMandatoryPresence(value, fieldName, ref message))
                    {
                        success = false;
                    }
                    break;
                case "rcaType":
                    // Presence is tested first, so an empty type is accepted and only a given type
                    // is checked against RATYP.
                    if (checkOptionalPresence(value, fieldName, ref message) && !checkLOVValue(value, fieldName, "RATYP", ref message, isImport, null))
                    {
                        success = false;
                    }
                    break;
                default:
                    break;
            }

            if (!success)
            {
                // Example: importData passes "line: 7", so the logged text becomes "line: 7 - "
                // followed by the message.
                if (lineInfo != null)
                {
                    message = lineInfo + " - " + message;
                }
                logError(message);
            }

            return success;

        }
    }
}
