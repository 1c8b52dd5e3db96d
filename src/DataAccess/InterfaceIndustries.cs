/*
 * Moves industry records of a report period between the T_Industries table and two outside forms,
 * a tab-separated text file and arrays of the XML class UWWTD_DataUWWTD_ReportIndustry. Text
 * import and export follow the column order in indFldNames, which also matches the order of the
 * INSERT parameters and of the SELECT columns. Each of the four transfer methods runs every record
 * through checkQAACRule and then calls reportSuccess or reportFail. A failed rule is only logged,
 * so the record is still written or exported. An exception skips that record and the loop goes on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.IO;

using at.zenterix.uwwtd2008.xml;

namespace at.zenterix.uwwtd2008.DataAccess
{
    class InterfaceIndustries : InterfaceBase
    {
		/// <summary>
		/// Reporter row given at construction; only the text import reads it, taking rptMState from
		/// it for every line's mslID.
		/// </summary>
		private DataRow reporter;

        /// <summary>
        /// Position here is the text column number and also the parameter index in CreateCommand,
        /// so reordering breaks both. The last slot, exportDate, holds no table value: import
        /// ignores it and export fills it with the current time.
        /// </summary>
        private string[] indFldNames = {"repCode","mslID","indCodePlant","indNamePlant","indBranch","indOrganicLoad",
									"indConditions","indDateCompiliance","exportDate"};

		public InterfaceIndustries(IDbConnection conn, IDbTransaction trans, DataFormatConverter conv, DataRow reporter) : base(conn, trans, conv) {
			this.reporter = reporter;
		}

		/// <summary>
		/// The single parameter is set by index 0 in exportData and by name in exportXML, so both
		/// names and order matter.
		/// </summary>
		private IDbCommand CreateSelectCommand() {
			string sql = "SELECT repID, mslID, indCodePlant, indNamePlant, indBranch, indOrganicLoad, indConditions, indDateCompiliance, indState " +
				"FROM T_Industries WHERE repID = ?; ";
			IDbCommand dcmd = dataFactory.CreateCommand(sql, conn, trans);
			dcmd.Parameters.Add(dataFactory.CreateParameter("@repID", DbType.Int32, 0, "repID", null));
			return dcmd;
		}

        /// <summary>
        /// Parameter order must match the column list and indFldNames. indState gets a value at
        /// creation from the STAT list row with key "1", which text import never overwrites.
        /// </summary>
        private IDbCommand CreateCommand()
        {
            string sql = "INSERT INTO T_Industries (repID, mslID, indCodePlant, indNamePlant, indBranch, indOrganicLoad, "
				+ "indConditions, indDateCompiliance, indState) "					
                + "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?); ";
            IDbCommand dcmd = dataFactory.CreateCommand(sql, conn, trans);
			dcmd.Parameters.Add(dataFactory.CreateParameter("@repID", DbType.Int64, 0, "repID", null));
			dcmd.Parameters.Add(dataFactory.CreateParameter("@mslID", DbType.Int64, 0, "mslID", null));
            dcmd.Parameters.Add(dataFactory.CreateParameter("@indCodePlant", DbType.String, 32, "indCodePlant", null));
            dcmd.Parameters.Add(dataFactory.CreateParameter("@indNamePlant", DbType.String, 255, "indNamePlant", null));
            dcmd.Parameters.Add(dataFactory.CreateParameter("@indBranch", DbType.Int64, 0, "indBranch", null));
			dcmd.Parameters.Add(dataFactory.CreateParameter("@indOrganicload", DbType.Int64, 0, "indOrganicload", null));
			dcmd.Parameters.Add(dataFactory.CreateParameter("@indConditions", DbType.Boolean, 0, "indConditions", null));
			dcmd.Parameters.Add(dataFactory.CreateParameter("@indDateCompiliance", DbType.Date, 0, "indDateCompiliance", null));
			dcmd.Parameters.Add(dataFactory.CreateParameter("@indState", DbType.Int64, 0, "indState", dataFactory.getLovRowByKey("STAT", "1")["lovID"]));
            return dcmd;
        }

        /// <summary>
        /// Reads one industry per line and inserts it right away, with no batching.
        /// </summary>
        public override void importData(StreamReader rdr, DataRow repPeriod)
        {
            logInfo("========================================================================");
            logInfo("  Importing Industries");
            logInfo("========================================================================");

            string s;
            long lineCount = 0;
            while ((s = rdr.ReadLine()) != null)
            {
                bool rowHasErrors = false;
                // Counted before blank lines are skipped, so the "line: n" in error messages
                // matches the physical line in the file.
                lineCount++;
                try
                {
                    // TrimEnd also strips trailing tabs, so empty trailing fields vanish. For
                    // example, "X\tY\t\t" splits into 2 columns, and parameters 2 to 8 are then
                    // never touched by the loop.
                    s = s.TrimEnd();
                    if (s.Length < 1) continue;
                    string[] d = s.Split('\t');

                    // A fresh command per line keeps values from one line out of the next.
                    IDbCommand dcmd = CreateCommand();

                    for (int i = 0; i < d.Length; i++)
                    {
                        // Columns beyond the nine known names are ignored.
                        if (i >= indFldNames.Length) continue;
                        string fieldName = indFldNames[i];
                        // Skipping index 8 leaves the indState parameter at its creation value.
                        if (fieldName.Equals("exportDate")) continue;

                        object val = d[i];
                        // The rule check sees the raw text before any lookup. An error only marks
                        // the row; the insert still happens.
                        if (!checkQAACRule(val, fieldName, repPeriod, true, "line: " + lineCount)) rowHasErrors = true;

                        // report code has to be looked up in the database
                        if (d[i].Length > 0)
                        {
                            switch (fieldName)
                            {
                                case "repCode":
                                    // The file carries a report code, but the table stores the
                                    // report's ID, so the code is resolved through the data
                                    // factory.
                                    val = dataFactory.getRepIDforReportCode(d[i]);
                                    setParameterValue(dcmd, i, val);
                                    break;
                                case "mslID":
                                    // The column's own text is discarded and the reporter's member
                                    // state is stored instead, but only when the column is
                                    // non-empty; an empty column stores null.
                                    setParameterValue(dcmd, i, reporter["rptMState"]);
                                    break;
                                case "indBranch":                                    
                                    val = dataFactory.getLovRowByKey("BRANCH", d[i])["lovID"];
                                    setParameterValue(dcmd, i, val);
                                    break;
                                default:
                                    setParameterValue(dcmd, i, d[i]);
                                    break;
                            }
                        }
                        else
                        {
                            setParameterValue(dcmd, i, null);
                        }
                    }
                    dcmd.ExecuteNonQuery();
				
					if (rowHasErrors) {
						this.reportFail();
					} else {
						this.reportSuccess();
					}
                }
                catch (Exception exc)
                {
                    logError("Exception " + exc.Message + ";");
					this.reportFail();
                }
            }                        
        }


        /// <summary>
        /// Writes one tab-separated line per stored industry of the period, with the columns in
        /// indFldNames order.
        /// </summary>
        public override void exportData(StreamWriter wr, DataRow repPeriod)
        {
            logInfo("========================================================================");
            logInfo("  Exporting Industries");
            logInfo("========================================================================");
            // The array is reused for every row. Each slot is rewritten per row, so no value
            // carries over.
            string[] exportDataRow = new string[indFldNames.Length];

            IDbCommand cmd = CreateSelectCommand();
            setParameterValue(cmd, 0, repPeriod["repID"]);

            IDataReader rdr = cmd.ExecuteReader();
            try
            {
                while (rdr.Read())
                {                    
					try {
						bool rowHasErrors = false;

						for (int i = 0; i < indFldNames.Length; i++) {
							string fieldName = indFldNames[i];
							if (fieldName.Equals("exportDate")) continue;
	                                                
							// repCode is not a column of the SELECT, so it is excluded from
							// rdr[fieldName] lookups.
							if (!fieldName.Equals("repCode") && !checkQAACRule(rdr[fieldName], fieldName, repPeriod, false, null)) rowHasErrors = true;

							switch (fieldName) {
								case "repCode":
									// The report code comes from the period row, not from the
									// database row.
									exportDataRow[i] = getReaderValueString(repPeriod["repCode"]);
									break;
								case "mslID":
									// Exports the member state key of the reporter that owns the
									// period, rather than the stored mslID value.
									exportDataRow[i] = dataFactory.getLovRowByID(repPeriod.GetParentRow("T_ReporterT_ReportPeriod")["rptMState"])["lovKey"] as string;
									break;
								case "indBranch":
									if (rdr[i] == null || rdr[i] is DBNull) {
										exportDataRow[i] = "";
									} else {
										exportDataRow[i] = dataFactory.getLovRowByID(rdr[i])["lovKey"] as string;
									}
									break;
								case "indState":
									if (rdr[i] == null || rdr[i] is DBNull) {
										exportDataRow[i] = "";
									} else {
										exportDataRow[i] = dataFactory.getLovRowByID(rdr[i])["lovKey"] as string;
									}
									break;
								default:
									// Reader positions 0 to 7 line up with indFldNames, so rdr[i]
									// gives the field's value by position.
									exportDataRow[i] = getReaderValueString(rdr[i]);
									break;
							}
						}

						// The final slot (exportDate) gets the export time, overwriting what the
						// loop left there.
						exportDataRow[exportDataRow.Length-1] = conv.formatDateLong(DateTime.Now);

						wr.WriteLine(string.Join("\t", exportDataRow));
						if (rowHasErrors) {
							this.reportFail();
						} else {
							this.reportSuccess();
						}
					} catch (Exception exc) {
						logError("Exception " + exc.Message + "\n" + exc.StackTrace);
						this.reportFail();
					}
                }
            }
            finally
            {
                rdr.Close();
            }
        }


        /// <summary>
        /// Inserts each deserialized industry with one reused command. Every parameter is set again
        /// for each item, so stale values cannot leak between items.
        /// </summary>
        public override void importXML(object collection, DataRow repPeriod)
        {
            UWWTD_DataUWWTD_ReportIndustry[] indColl = collection as UWWTD_DataUWWTD_ReportIndustry[];
            bool rowHasErrors = false;

            logInfo("========================================================================");
            logInfo("  Importing Industries");
            logInfo("========================================================================");

            IDbCommand dcmd = CreateCommand();


            foreach (UWWTD_DataUWWTD_ReportIndustry ind in indColl)
            {
                try
                {
					rowHasErrors = false;

					// The check reads each XML field by reflection. When a matching
					// "<name>Specified" flag exists and is false, the value counts as absent
					// (null).
					foreach (string fieldName in indFldNames) {
						try {
							// repCode, mslID and exportDate are not taken from the XML object;
							// those values come from the period and reporter rows below.
							if (fieldName.Equals("repCode") || fieldName.Equals("exportDate") || fieldName.Equals("mslID")) continue;
							object val = ind.GetType().GetField(fieldName).GetValue(ind);
							if (ind.GetType().GetField(fieldName + "Specified") != null && !((bool)ind.GetType().GetField(fieldName+"Specified").GetValue(ind))) val = null;

							if (!checkQAACRule(val, fieldName, repPeriod, true, null)) rowHasErrors = true;
						} catch (Exception exc) {
							// A reflection failure is logged but does not mark the row as failed.
							logError("Exception at Field: " + fieldName + " - " + exc.ToString());
						}
					}

					// Indices must follow the parameter order of CreateCommand; i is incremented
					// once per parameter.
					int i=0;
					setParameterValue(dcmd, i++, repPeriod["repID"]);
					setParameterValue(dcmd, i++, repPeriod.GetParentRow("T_ReporterT_ReportPeriod")["rptMState"]);
					setParameterValue(dcmd, i++, ind.indCodePlant);
					setParameterValue(dcmd, i++, ind.indNamePlant);
					setParameterValue(dcmd, i++, dataFactory.getLovRowByKey("BRANCH", ind.indBranch)["lovID"]);

					if (ind.indOrganicLoadSpecified) {
						setParameterValue(dcmd, i++, ind.indOrganicLoad);
					} else {
						setParameterValue(dcmd, i++, null);
					}

					if (ind.indConditionsSpecified) {
						setParameterValue(dcmd, i++, ind.indConditions);
					} else {
						setParameterValue(dcmd, i++, null);
					}

					if (ind.indDateCompilianceSpecified) {
						setParameterValue(dcmd, i++, ind.indDateCompiliance);
					} else {
						setParameterValue(dcmd, i++, null);
					}

					// Unlike text import, the state is taken from the XML and mapped through the
					// STAT list, replacing the default.
					setParameterValue(dcmd, i++, dataFactory.getLovRowByKey("STAT", ind.indState)["lovID"]);

					dcmd.ExecuteNonQuery();
                    if (!rowHasErrors)
                    {
                        this.reportSuccess();
                    }
                    else
                    {
                        this.reportFail();
                    }
                }
                catch (Exception exc)
                {
                    logError("Exception " + exc.Message + "\n" + exc.StackTrace);
                    this.reportFail();
                }
            }                        
        }

        /// <summary>
        /// Builds one XML industry per stored row and replaces report.Industries with the collected
        /// array. Rows that threw are left out.
        /// </summary>
        public override void exportXML(UWWTD_DataUWWTD_Report report, DataRow repPeriod)
        {            
            List<UWWTD_DataUWWTD_ReportIndustry> indColl = new List<UWWTD_DataUWWTD_ReportIndustry>();
            IDbCommand cmd = CreateSelectCommand();

            logInfo("========================================================================");
            logInfo("  Exporting Industries for ReportPeriod");
            logInfo("========================================================================");


			setParameterValue(cmd, "@repID", repPeriod["repID"]);
            IDataReader rdr = cmd.ExecuteReader();
            while (rdr.Read())
            {
				bool rowHasErrors = false;
				try {
					int i;
					for (i = 0; i < indFldNames.Length; i++) {
						if (indFldNames[i].Equals("exportDate")) continue;
						// Checks by reader position. Position 0 is repID against the name
						// "repCode", which has no rule, so it always passes.
						if (!checkQAACRule(rdr[i], indFldNames[i], repPeriod, false, null)) rowHasErrors = true;
					}

					UWWTD_DataUWWTD_ReportIndustry ind = new UWWTD_DataUWWTD_ReportIndustry();
					ind.indState = dataFactory.getLovRowByID(rdr["indState"])["lovKey"] as string;
					ind.indCodePlant = rdr["indCodePlant"] as string;
					ind.indNamePlant = rdr["indNamePlant"] as string;

					if (rdr["indBranch"] is DBNull) {
						ind.indBranch = null;
					} else {
						ind.indBranch = dataFactory.getLovRowByID(rdr["indBranch"])["lovKey"] as string;
					}


					if (rdr["indOrganicLoad"] is DBNull) {
						ind.indOrganicLoadSpecified = false;
					} else {
						ind.indOrganicLoadSpecified = true;
						// Going through ToString lets any numeric type the provider returns be
						// parsed into a long.
						ind.indOrganicLoad = long.Parse(rdr["indOrganicLoad"].ToString());
					}

					if (rdr["indConditions"] is DBNull) {
						ind.indConditionsSpecified = false;
					} else {
						ind.indConditionsSpecified = true;
						ind.indConditions = (bool)rdr["indConditions"];
					}

					if (rdr["indDateCompiliance"] is DBNull) {
						ind.indDateCompilianceSpecified = false;
					} else {
						ind.indDateCompilianceSpecified = true;
						ind.indDateCompiliance = (DateTime)rdr["indDateCompiliance"];
					}

					if (rdr["indState"] is DBNull) {
						ind.indState = null;
					} else {
						ind.indState = dataFactory.getLovRowByID(rdr["indState"])["lovKey"] as string;
					}

					indColl.Add(ind);

					if (rowHasErrors) {
						reportFail();
					} else {
						reportSuccess();
					}					
				} catch (Exception exc) {
					logError("Exception: " + exc.ToString());
					reportFail();
				}
            }
            rdr.Close();
            report.Industries = indColl.ToArray();
        }

        /// <summary>
        /// Returns true for any field without a case here. The return value is false only when a
        /// rule fails, and the message is logged then.
        /// </summary>
        public override bool checkQAACRule(object value, string fieldName, DataRow repPeriod, bool isImport, string lineInfo)
        {
            bool ok=true;
            string errStr="";
			
			switch (fieldName) {
				case "indState":
					if (!checkFieldMandatoryPresence(value, fieldName, ref errStr)) ok = false;
					else if (!checkLOVValue(value, fieldName, "STAT", ref errStr, isImport, null)) ok = false;
					break;
				case "indCodePlant":
					if (!checkFieldMandatoryPresence(value, fieldName, ref errStr)) ok = false;
					else {
						// check if the indCodePlant starts with the code of the MS
						string countryCode = repPeriod.GetParentRow("T_ReporterT_ReportPeriod").GetParentRow("T_Lov_T_Reporter")["lovKey"] as string;
						// The plant code must begin with the member state key found on the
						// reporter's parent list row. With key "AT", "AT123" passes and "DE123"
						// fails.
						if (!(value as string).StartsWith(countryCode)) {
							ok = false;
							errStr = fieldName + " (" + value + ") does not start with " + countryCode;
						}
					}
					break;
                case "indBranch":
                    // The branch is checked against the BRANCH list only when present; an absent
                    // value is accepted.
                    if (checkOptionalPresence(value, fieldName, ref errStr) && !checkLOVValue(value, fieldName, "BRANCH", ref errStr, isImport, null)) ok = false;
                    break;
			}

			if (!ok) {
				// For example, it gives "line: 7 - <message>" for text import. The other callers
				// pass null and get the bare message.
				if (lineInfo != null) errStr = lineInfo + " - " + errStr;
				logError(errStr);
			}

            return ok;
        }
    }
}
