/*
 * Moves UWWTP records of one reporting period between the T_UWWTPS table and two other forms:
 * tab-separated text lines and arrays of UWWTD_DataUWWTD_ReportUWWTP objects. uwwFldNames is the
 * shared column map. Its order matches the text columns, the INSERT and SELECT column lists and
 * the insert parameter indexes, with repCode in the repID slot and exportDate as an extra last
 * text column. Imports turn lookup keys and codes into database IDs, and exports turn them back.
 * Each line, row or record runs in its own try block, so a failure is logged and counted with
 * reportFail while the rest go on.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using at.zenterix.uwwtd2008.xml;

namespace at.zenterix.uwwtd2008.DataAccess
{
	/// <summary>
	/// Keeps no per-call state in fields apart from the fixed uwwFldNames array. Every command
	/// below is created with the conn and trans handed to the constructor, so all reads and inserts
	/// run inside the caller's transaction. dataFactory, which builds commands and parameters and
	/// does the value-list, NUTS and report-code lookups, comes from InterfaceBase.
	/// </summary>
	class InterfaceUWWTP : InterfaceBase
	{
		#region CONSTRUCTOR
		/// <summary>
		/// All three arguments go straight to InterfaceBase. conv is used here only to stamp the
		/// exportDate column in the text export.
		/// </summary>
		public InterfaceUWWTP(IDbConnection conn, IDbTransaction trans, DataFormatConverter conv) : base(conn, trans, conv){ }
		
		/// <summary>
		/// Column map used by all four transfer methods. For the first 62 names, index i is text
		/// column i, SELECT column i and INSERT parameter i. Index 1 is named repCode although the
		/// SQL column in that slot is repID, which is why the loops treat it apart. exportDate,
		/// index 62, exists only in the text form: the import skips it and the text export fills it
		/// last. Inserting or moving a name shifts every later column, so the SQL lists, the Add
		/// calls in CreateCommand and the fieldNr sequence in importXML must change with it.
		/// </summary>
		private string[] uwwFldNames = new string[]{
			"uwwState",
			"repCode",
			"aggID",
			"uwwCode",
			"uwwName",
			"uwwCollectingSystem",
			"uwwDateClosing",
			"uwwHistorie",
			"uwwLatitude",
			"uwwLongitude",
			"uwwNUTS",
			"uwwLoadEnteringUWWTP",
			"uwwCapacity",
			"uwwPrimaryTreatment",
			"uwwSecondaryTreatment",
			"uwwOtherTreatment",
			"uwwNRemoval",
			"uwwPRemoval",
			"uwwUV",
			"uwwChlorination",
			"uwwOzonation",
			"uwwSandFiltration",
			"uwwMicroFiltration",
			"uwwOther",
			"uwwSpecification",
			"uwwBOD5Perf",
			"uwwCODPerf",
			"uwwTSSPerf",
			"uwwNTotPerf",
			"uwwPTotPerf",
			"uwwOtherPerf",
			"uwwBadPerformance",
			"uwwAccidents",
			"uwwBadDesign",
			"uwwInformation",
			"uwwBODIncomingMeasured",
			"uwwBODIncomingCalculated",
			"uwwBODIncomingEstimated",
			"uwwCODIncomingMeasured",
			"uwwCODIncomingCalculated",
			"uwwCODIncomingEstimated",
			"uwwNIncomingMeasured",
			"uwwNIncomingCalculated",
			"uwwNIncomingEstimated",
			"uwwPIncomingMeasured",
			"uwwPIncomingCalculated",
			"uwwPIncomingEstimated",
			"uwwBODDischargedMeasured",
			"uwwBODDischargedCalculated",
			"uwwBODDischargedEstimated",
			"uwwCODDischargedMeasured",
			"uwwCODDischargedCalculated",
			"uwwCODDischargedEstimated",
			"uwwNDischargedMeasured",
			"uwwNDischargedCalculated",
			"uwwNDischargedEstimated",
			"uwwPDischargedMeasured",
			"uwwPDischargedCalculated",
			"uwwPDischargedEstimated",
			"uwwWasteWaterTreated",
			"uwwMethodWasteWaterTreated",
			"uwwRemarks",
			"exportDate"
		};
	
		/// <summary>
		/// Builds a new INSERT with one parameter per column, 62 in all, each created with a null
		/// value argument. The SQL uses positional ? markers, so the Add order below decides which
		/// column gets which value, not the parameter names. setParameterValue is later called by
		/// index against this same order. Codes and text get the sizes shown, flags are Boolean,
		/// loads and measurements are Double, and lookup IDs are Int64.
		/// </summary>
		private IDbCommand CreateCommand() {
			string insertSQL = "INSERT INTO T_UWWTPS ( uwwState, repID, aggID, uwwCode, uwwName, uwwCollectingSystem, uwwDateClosing, uwwHistorie, uwwLatitude, uwwLongitude, uwwNUTS, uwwLoadEnteringUWWTP, uwwCapacity, uwwPrimaryTreatment, uwwSecondaryTreatment, uwwOtherTreatment, uwwNRemoval, uwwPRemoval, uwwUV, uwwChlorination, uwwOzonation, uwwSandFiltration, uwwMicroFiltration, uwwOther, uwwSpecification, uwwBOD5Perf, uwwCODPerf, uwwTSSPerf, uwwNTotPerf, uwwPTotPerf, uwwOtherPerf, uwwBadPerformance, uwwAccidents, uwwBadDesign, uwwInformation, uwwBODIncomingMeasured, uwwBODIncomingCalculated, uwwBODIncomingEstimated, uwwCODIncomingMeasured, uwwCODIncomingCalculated, uwwCODIncomingEstimated, uwwNIncomingMeasured, uwwNIncomingCalculated, uwwNIncomingEstimated, uwwPIncomingMeasured, uwwPIncomingCalculated, uwwPIncomingEstimated, uwwBODDischargedMeasured, uwwBODDischargedCalculated, uwwBODDischargedEstimated, uwwCODDischargedMeasured, uwwCODDischargedCalculated, uwwCODDischargedEstimated, uwwNDischargedMeasured, uwwNDischargedCalculated, uwwNDischargedEstimated, uwwPDischargedMeasured, uwwPDischargedCalculated, uwwPDischargedEstimated, uwwWasteWaterTreated, uwwMethodWasteWaterTreated, uwwRemarks) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?);";
			IDbCommand cmd = dataFactory.CreateCommand(insertSQL, conn, trans);

			// Index 0. Index 1 is repID, which takes its value from the line's repCode in
			// importData and from the reporting period in importXML.
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwState", DbType.Int64, 0, "uwwState", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@repID", DbType.Int64, 0, "repID", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@aggID", DbType.Int64, 0, "aggID", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwCode", DbType.String, 32, "uwwCode", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwName", DbType.String, 255, "uwwName", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwCollectingSystem", DbType.Int64, 0, "uwwCollectingSystem", null));
			// The closing date is bound as a string of up to 16 characters rather than a date
			// type, and exportXML reads it back with an as string cast.
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwDateClosing", DbType.String, 16, "uwwDateClosing", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwHistorie", DbType.String, 4096, "uwwHistorie", null));
			// Latitude and longitude are bound as strings of up to 20 characters. Both exports
			// read them back through parseDBDecimal.
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwLatitude", DbType.String, 20, "uwwLatitude", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwLongitude", DbType.String, 20, "uwwLongitude", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwNUTS", DbType.Int64, 0, "uwwNUTS", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwLoadEnteringUWWTP", DbType.Int64, 0, "uwwLoadEnteringUWWTP", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwCapacity", DbType.Int64, 0, "uwwCapacity", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwPrimaryTreatment", DbType.Boolean, 0, "uwwPrimaryTreatment", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwSecondaryTreatment", DbType.Boolean, 0, "uwwSecondaryTreatment", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwOtherTreatment", DbType.Boolean, 0, "uwwOtherTreatment", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwNRemoval", DbType.Boolean, 0, "uwwNRemoval", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwPRemoval", DbType.Boolean, 0, "uwwPRemoval", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwUV", DbType.Boolean, 0, "uwwUV", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwChlorination", DbType.Boolean, 0, "uwwChlorination", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwOzonation", DbType.Boolean, 0, "uwwOzonation", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwSandFiltration", DbType.Boolean, 0, "uwwSandFiltration", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwMicroFiltration", DbType.Boolean, 0, "uwwMicroFiltration", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwOther", DbType.Boolean, 0, "uwwOther", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwSpecification", DbType.String, 128, "uwwSpecification", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwBOD5Perf", DbType.Int64, 0, "uwwBOD5Perf", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwCODPerf", DbType.Int64, 0, "uwwCODPerf", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwTSSPerf", DbType.Int64, 0, "uwwTSSPerf", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwNTotPerf", DbType.Int64, 0, "uwwNTotPerf", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwPTotPerf", DbType.Int64, 0, "uwwPTotPerf", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwOtherPerf", DbType.Int64, 0, "uwwOtherPerf", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwBadPerformance", DbType.Boolean, 0, "uwwBadPerformance", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwAccidents", DbType.Boolean, 0, "uwwAccidents", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwBadDesign", DbType.Boolean, 0, "uwwBadDesign", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwInformation", DbType.String, 4096, "uwwInformation", null));
			// Indexes 35 to 58 hold twelve incoming and then twelve discharged loads, each in the
			// order Measured, Calculated, Estimated. This is the same order as uwwFldNames and the
			// fieldNr sequence in importXML.
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwBODIncomingMeasured", DbType.Double, 0, "uwwBODIncomingMeasured", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwBODIncomingCalculated", DbType.Double, 0, "uwwBODIncomingCalculated", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwBODIncomingEstimated", DbType.Double, 0, "uwwBODIncomingEstimated", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwCODIncomingMeasured", DbType.Double, 0, "uwwCODIncomingMeasured", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwCODIncomingCalculated", DbType.Double, 0, "uwwCODIncomingCalculated", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwCODIncomingEstimated", DbType.Double, 0, "uwwCODIncomingEstimated", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwNIncomingMeasured", DbType.Double, 0, "uwwNIncomingMeasured", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwNIncomingCalculated", DbType.Double, 0, "uwwNIncomingCalculated", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwNIncomingEstimated", DbType.Double, 0, "uwwNIncomingEstimated", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwPIncomingMeasured", DbType.Double, 0, "uwwPIncomingMeasured", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwPIncomingCalculated", DbType.Double, 0, "uwwPIncomingCalculated", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwPIncomingEstimated", DbType.Double, 0, "uwwPIncomingEstimated", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwBODDischargedMeasured", DbType.Double, 0, "uwwBODDischargedMeasured", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwBODDischargedCalculated", DbType.Double, 0, "uwwBODDischargedCalculated", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwBODDischargedEstimated", DbType.Double, 0, "uwwBODDischargedEstimated", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwCODDischargedMeasured", DbType.Double, 0, "uwwCODDischargedMeasured", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwCODDischargedCalculated", DbType.Double, 0, "uwwCODDischargedCalculated", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwCODDischargedEstimated", DbType.Double, 0, "uwwCODDischargedEstimated", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwNDischargedMeasured", DbType.Double, 0, "uwwNDischargedMeasured", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwNDischargedCalculated", DbType.Double, 0, "uwwNDischargedCalculated", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwNDischargedEstimated", DbType.Double, 0, "uwwNDischargedEstimated", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwPDischargedMeasured", DbType.Double, 0, "uwwPDischargedMeasured", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwPDischargedCalculated", DbType.Double, 0, "uwwPDischargedCalculated", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwPDischargedEstimated", DbType.Double, 0, "uwwPDischargedEstimated", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwWasteWaterTreated", DbType.Double, 0, "uwwWasteWaterTreated", null));
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwMethodWasteWaterTreated", DbType.Int64, 0, "uwwMethodWasteWaterTreated", null));
			// This is the last parameter, index 61. exportDate has no column, so uwwFldNames is
			// one entry longer than this parameter list.
			cmd.Parameters.Add(dataFactory.CreateParameter("@uwwRemarks", DbType.String, 4096, "uwwRemarks", null));

			return cmd;
		}

		/// <summary>
		/// SELECT with the same column order as the INSERT, so reader ordinal i matches
		/// uwwFldNames[i] for every i below 62. Its only parameter is the repID, which the caller
		/// must set before ExecuteReader.
		/// </summary>
		private IDbCommand CreateSelectCommand() {
			string selectSQL = "SELECT uwwState, repID, aggID, uwwCode, uwwName, uwwCollectingSystem, uwwDateClosing, uwwHistorie, uwwLatitude, uwwLongitude, uwwNUTS, uwwLoadEnteringUWWTP, uwwCapacity, uwwPrimaryTreatment, uwwSecondaryTreatment, uwwOtherTreatment, uwwNRemoval, uwwPRemoval, uwwUV, uwwChlorination, uwwOzonation, uwwSandFiltration, uwwMicroFiltration, uwwOther, uwwSpecification, uwwBOD5Perf, uwwCODPerf, uwwTSSPerf, uwwNTotPerf, uwwPTotPerf, uwwOtherPerf, uwwBadPerformance, uwwAccidents, uwwBadDesign, uwwInformation, uwwBODIncomingMeasured, uwwBODIncomingCalculated, uwwBODIncomingEstimated, uwwCODIncomingMeasured, uwwCODIncomingCalculated, uwwCODIncomingEstimated, uwwNIncomingMeasured, uwwNIncomingCalculated, uwwNIncomingEstimated, uwwPIncomingMeasured, uwwPIncomingCalculated, uwwPIncomingEstimated, uwwBODDischargedMeasured, uwwBODDischargedCalculated, uwwBODDischargedEstimated, uwwCODDischargedMeasured, uwwCODDischargedCalculated, uwwCODDischargedEstimated, uwwNDischargedMeasured, uwwNDischargedCalculated, uwwNDischargedEstimated, uwwPDischargedMeasured, uwwPDischargedCalculated, uwwPDischargedEstimated, uwwWasteWaterTreated, uwwMethodWasteWaterTreated, uwwRemarks FROM T_UWWTPS WHERE repID = ?;";
			IDbCommand cmd = dataFactory.CreateCommand(selectSQL, conn, trans);
			cmd.Parameters.Add(dataFactory.CreateParameter("@repID", DbType.Int64, 0, "repID", null));
			return cmd;
		}
		#endregion

		//-------------------------------------------------------------
		//												IMPORT

		public override void importData(StreamReader rdr, DataRow repPeriod) {
			// The plant codes of the lines before, for the uwwCode duplicate check below.
			ArrayList importedIDs = new ArrayList();

			// Reads lines until rdr ends and inserts one row per non-empty line, counting each
			// line with reportSuccess or reportFail. checkQAACRule is not called here, so only
			// lookups that throw, duplicate codes and database errors fail a line. The
			// agglomeration lookup is built once and bound to the repID of repPeriod; only its
			// code parameter changes per line. If no agglomeration matches, ExecuteScalar returns
			// null and that value goes into aggID.
			IDbCommand selAggIDCommand = dataFactory.CreateCommand("SELECT aggID FROM T_Agglomerations WHERE repID = ? and aggCode = ?;", conn, trans);
			selAggIDCommand.Parameters.Add(dataFactory.CreateParameter("@repID", DbType.Int64, 0, "repID", repPeriod["repID"]));
			IDataParameter selAggCodeParam = dataFactory.CreateParameter("@aggCode", DbType.String, 32, "aggCode", null);
			selAggIDCommand.Parameters.Add(selAggCodeParam);

			logInfo("========================================================================");
			logInfo("  Importing UWWTPs");
			logInfo("========================================================================");

			string line;
			int lineNr = 0;
			while((line = rdr.ReadLine()) != null)
			{
				try{
					lineNr++;
					// TrimEnd also strips trailing tabs, so trailing empty columns vanish from the
					// split. Their parameters are never set and keep the initial value that
					// CreateCommand gave them. Example: a line ending in three empty columns
					// yields three fewer fields.
					line = line.TrimEnd();
					if(line.Length<1) continue;
                    
					// StringSplitOptions.None keeps the empty strings between adjacent tabs, so
					// field positions stay aligned with uwwFldNames. Example: "A\t\tB" gives three
					// fields, and the middle one is empty.
					string[] fields = line.Split(new string[] { "\t" }, StringSplitOptions.None);
					
					// A new command per line ensures that no value from the previous line remains
					// in a parameter this line leaves unset.
					IDbCommand cmd =  CreateCommand();
					for(int i =0;i<fields.Length; i++)
					{
						// Columns beyond the last known name are ignored rather than failing the
						// line.
						if(i < uwwFldNames.Length)
						{
							string fName = uwwFldNames[i];
							// exportDate has no INSERT parameter, so whatever the text export
							// wrote in that column is dropped.
							if(fName.Equals("exportDate")) continue;
							object value = fields[i];
							
							// Non-empty fields go through the lookup for their column, and empty
							// fields are passed to setParameterValue as null.
							if(fields[i].Length >0) {
								switch(fName)
								{
									case "repCode" :
										// The repID comes from the report code in the text itself,
										// not from repPeriod. The agglomeration lookup still uses
										// the repID of repPeriod, so the two can refer to
										// different periods.
										value = dataFactory.getRepIDforReportCode(fields[i]);
										setParameterValue(cmd, i, value);break;
									case "uwwState" :
										// The state key is resolved in the STAT value list, and
										// the lovID of the matching row is stored.
										value = dataFactory.getLovRowByKey("STAT",fields[i])["lovID"];
										setParameterValue(cmd, i, value);break;
									case "uwwCode" :
										// A repeated code fails the line, and it is not inserted.
										if(importedIDs.Contains(fields[i])) throw new ArgumentException("UWWTP "+fields[i]+" is not Unique");
										// The code is recorded before the insert runs, so a later
										// line with the same code is rejected even if this line's
										// insert fails.
										importedIDs.Add(fields[i]);
										setParameterValue(cmd, i, fields[i]);break;
									case "aggID" :
										if(!fields[i].Equals("")){
											selAggCodeParam.Value = fields[i];
											// The shared lookup's code parameter is overwritten on
											// every line that has an aggID, so a value from an
											// earlier line is never reused.
											value = selAggIDCommand.ExecuteScalar();
										}else {
											value = DBNull.Value;
										}
										setParameterValue(cmd, i, value); break;
									case "uwwCollectingSystem" :
										// Collecting-system keys resolve in the UWWTP value list.
										value = dataFactory.getLovRowByKey("UWWTP",fields[i])["lovID"];
										setParameterValue(cmd, i, value); break;
									case "uwwNUTS" :
										// The NUTS code is turned into its database ID.
										value = dataFactory.getNUTSIdForNUTSCode(fields[i]);
										setParameterValue(cmd, i, value); break;
									case "uwwBOD5Perf" :
										// BOD5 performance uses its own BOD5 list. The other five
										// performance fields below all resolve in the PASS list.
										value = dataFactory.getLovRowByKey("BOD5",fields[i])["lovID"];
										setParameterValue(cmd, i, value); break;
									case "uwwCODPerf" :
										value = dataFactory.getLovRowByKey("PASS",fields[i])["lovID"];
										setParameterValue(cmd, i, value); break;
									case "uwwTSSPerf" :
										value = dataFactory.getLovRowByKey("PASS",fields[i])["lovID"];
										setParameterValue(cmd, i, value); break;
									case "uwwNTotPerf" :
										value = dataFactory.getLovRowByKey("PASS",fields[i])["lovID"];
										setParameterValue(cmd, i, value); break;
									case "uwwPTotPerf" :
										value = dataFactory.getLovRowByKey("PASS",fields[i])["lovID"];
										setParameterValue(cmd, i, value); break;
									case "uwwOtherPerf" :
										value = dataFactory.getLovRowByKey("PASS",fields[i])["lovID"];
										setParameterValue(cmd, i, value); break;
									case "uwwMethodWasteWaterTreated" :
										// The method key resolves in the LOADDET list.
										value = dataFactory.getLovRowByKey("LOADDET",fields[i])["lovID"];
										setParameterValue(cmd, i, value); break;
									default :
										// Every other column, including flags and numbers, is
										// handed over as raw text. Conversion to the parameter's
										// DbType happens in setParameterValue and the provider.
										setParameterValue(cmd, i, fields[i]); break;
								}
							}else {
								// empty string
								setParameterValue(cmd, i, null); 
							}
						}
					}
					
					// Reached only after every field was set. An exception in any field lookup
					// skips the insert for the whole line.
					cmd.ExecuteNonQuery();
					
					reportSuccess();
				}catch(Exception ex){
					// The exception ends only this line, and the while loop goes on with the next
					// one.
					logError("Exception: "+ex.Message+";");
					reportFail();
				}
			}
		}

		//-------------------------------------------------------------
		//												EXPORT

		public override void exportData(StreamWriter wr, DataRow repPeriod)
		{
			// Writes one tab-separated line per T_UWWTPS row of the period. It turns IDs back into
			// keys and codes and appends the current time as exportDate. checkQAACRule only
			// decides whether a row counts as a success or a failure, so rows that fail it are
			// still written. A row whose conversion throws is logged, counted as failed and not
			// written, because WriteLine comes after the field loop.
			IDbCommand selCommand = CreateSelectCommand();
			
			// prepare AggCode select
			IDbCommand selAggCodeCommand = dataFactory.CreateCommand("SELECT aggCode FROM T_Agglomerations WHERE aggID = ?;", conn, trans);
			// Reverse agglomeration lookup from ID to code, built once and reused for every row.
			IDataParameter selAggIDParam = dataFactory.CreateParameter("@aggID", DbType.String, 32, "aggID", null);
			selAggCodeCommand.Parameters.Add(selAggIDParam);
			
			// One buffer is reused for every row. Each index below 62 is assigned in the switch on
			// every pass, and index 62 is set after the loop, so no value survives from the
			// previous row.
			string[] lineStringArray = new string[uwwFldNames.Length];
			
			logInfo("========================================================================");
			logInfo("  Exporting UWWTP");
			logInfo("========================================================================");
			
			setParameterValue(selCommand, "@repID", repPeriod["repID"]);
			// The reader is closed in the finally below, however the loop ends.
			IDataReader rdr = selCommand.ExecuteReader();
			try {
				while(rdr.Read())
				{
					try{
						bool valuesOK = true;
						for(int i = 0;i< uwwFldNames.Length;i++)
						{
							string fName = uwwFldNames[i];
							if(fName.Equals("exportDate")) continue;
							// repCode is skipped because the reader column at that position is
							// repID, so rdr["repCode"] would not exist. The values checked here
							// are database IDs rather than keys, which is why isImport is false.
							if(!fName.Equals("repCode") && !fName.Equals("rptMStateKey") && !checkQAACRule(rdr[fName], fName, repPeriod, false, null))
							{
								valuesOK = false;
							}
							switch (fName) {
								case "repCode":
									// repCode is written from the reporting period, not from the
									// row's repID.
									lineStringArray[i] = getReaderValueString(repPeriod["repCode"]);
									break;
								case "uwwState":
									// The state ID is mapped back to the lovKey of its value-list
									// row.
									lineStringArray[i] = dataFactory.getLovRowByID(rdr[i])["lovKey"] as string;
									break;
								
								case "aggID":
									// A null aggID is written without running a query. Otherwise
									// the ID is mapped back to its agglomeration code.
									if (!(rdr[i] is DBNull)) {
										selAggIDParam.Value = rdr[i];
										lineStringArray[i] = getReaderValueString(selAggCodeCommand.ExecuteScalar());
									}else {
										lineStringArray[i] = getReaderValueString(DBNull.Value);
									}
									break;

								case "uwwLongitude":
								case "uwwLatitude":
									// parseDBDecimal turns the stored value into a number before
									// formatting, so the output follows the number format of
									// getReaderValueString rather than the stored text.
									lineStringArray[i] = getReaderValueString(DataAccessFactory.parseDBDecimal(rdr[i])); 
									break;

								case "uwwCollectingSystem":
									lineStringArray[i] = dataFactory.getLovRowByID(rdr[i])["lovKey"] as string;
									break;
								
								case "uwwNUTS":
									// The NUTS ID is mapped back to its code.
									lineStringArray[i] = dataFactory.getNutsCode(rdr[i]);
									break;
									
								case "uwwBOD5Perf":
									// The seven lookup columns from here on all map an ID back to
									// the lovKey of its value-list row.
									lineStringArray[i] = dataFactory.getLovRowByID(rdr[i])["lovKey"] as string;
									break;
									
								case "uwwCODPerf":
									lineStringArray[i] = dataFactory.getLovRowByID(rdr[i])["lovKey"] as string;
									break;

								case "uwwTSSPerf":
									lineStringArray[i] = dataFactory.getLovRowByID(rdr[i])["lovKey"] as string;
									break;
									
								case "uwwNTotPerf":
									lineStringArray[i] = dataFactory.getLovRowByID(rdr[i])["lovKey"] as string;
									break;
									
								case "uwwPTotPerf":
									lineStringArray[i] = dataFactory.getLovRowByID(rdr[i])["lovKey"] as string;
									break;
									
								case "uwwOtherPerf":
									lineStringArray[i] = dataFactory.getLovRowByID(rdr[i])["lovKey"] as string;
									break;

								case "uwwMethodWasteWaterTreated":
									lineStringArray[i] = dataFactory.getLovRowByID(rdr[i])["lovKey"] as string;
									break;

								default:
									// Names, free text, flags and load values are formatted
									// directly by getReaderValueString.
									lineStringArray[i] = getReaderValueString(rdr[i]);
									break;
							}
						}
						// The last slot is exportDate, stamped when this row is written, so lines
						// of one export can differ in this column.
						lineStringArray[lineStringArray.Length - 1] = conv.formatDateLong(DateTime.Now);
						// Joins all 63 columns with tabs in the column order importData reads.
						// importData discards the trailing exportDate.
						wr.WriteLine(string.Join("\t", lineStringArray));
						if(valuesOK) reportSuccess(); else reportFail();
					}catch(Exception ex){
						// The code is read again from the reader to identify the row in the log,
						// and the row is not written.
						logError("Export UWWTP "+rdr["uwwCode"]+" caused Exception: "+ex.Message);
						reportFail();
					}
				}
			}finally{
				rdr.Close();
			}
		}
		
		/// <summary>
		/// Builds a UWWTD_DataUWWTD_ReportUWWTP for each row of the period and replaces
		/// report.UWWTPs with them, in reader order. Rows that fail checkQAACRule are still
		/// included and only counted as failed. A row that throws is logged with its full
		/// exception, counted as failed and left out. Value-type members carry a matching Specified
		/// flag, set false for DBNull, which importXML reads back to decide between the value and
		/// null.
		/// </summary>
		public override void exportXML(UWWTD_DataUWWTD_Report report, DataRow repPeriod)	{
			ArrayList uwwtps = new ArrayList();
            IDbCommand selCommand = CreateSelectCommand();
            
            // prepare AggCode select
			IDbCommand selAggCodeCommand = dataFactory.CreateCommand("SELECT aggCode FROM T_Agglomerations WHERE aggID = ?;", conn, trans);
			// Same reverse agglomeration lookup as in the text export, built once per call.
			IDataParameter selAggIDParam = dataFactory.CreateParameter("@aggID", DbType.String, 32, "aggID", null);
			selAggCodeCommand.Parameters.Add(selAggIDParam);

			logInfo("========================================================================");
			logInfo("  Importing UWWTDs for ReportPeriod " + repPeriod["repCode"]);
			logInfo("========================================================================");
			
			setParameterValue(selCommand, "@repID", repPeriod["repID"]);
			IDataReader rdr = selCommand.ExecuteReader();
			while(rdr.Read()) {
			  bool valuesOK = true;
				try{
					for(int i =0; i< uwwFldNames.Length; i++) {
						if(uwwFldNames[i].Equals("exportDate")) continue;
						// The checks go by ordinal, pairing rdr[i] with uwwFldNames[i]. Index 1
						// holds repID under the name repCode, which has no case in checkQAACRule
						// and so always passes.
						if(!checkQAACRule(rdr[i], uwwFldNames[i], repPeriod, false, null)) {
							valuesOK = false;
						}
					}

                    UWWTD_DataUWWTD_ReportUWWTP uwwtp = new UWWTD_DataUWWTD_ReportUWWTP();
                    // The state ID is mapped back to its STAT key.
                    uwwtp.uwwState = dataFactory.getLovRowByID(rdr["uwwState"])["lovKey"] as string;
                    uwwtp.uwwCode = rdr["uwwCode"] as string;
                    uwwtp.uwwName = rdr["uwwName"] as string;
                    if(!(rdr["aggID"] is DBNull)) {
						selAggIDParam.Value = rdr["aggID"];
						// When aggID is DBNull, the member keeps whatever the new object holds. An
						// ID with no agglomeration row makes ExecuteScalar return null.
						uwwtp.aggID = selAggCodeCommand.ExecuteScalar() as string;
					}
    				if(rdr["uwwCollectingSystem"] is DBNull) uwwtp.uwwCollectingSystem = null;
    				else uwwtp.uwwCollectingSystem = dataFactory.getLovRowByID(rdr["uwwCollectingSystem"])["lovKey"] as string;
                    uwwtp.uwwDateClosing = rdr["uwwDateClosing"] as string;
                    uwwtp.uwwHistorie = rdr["uwwHistorie"] as string;
					uwwtp.uwwLatitudeSpecified = !(rdr["uwwLatitude"] is DBNull);
					// The Specified flag is set from DBNull first, and the decimal is parsed only
					// when the flag is true.
					if(uwwtp.uwwLatitudeSpecified) uwwtp.uwwLatitude = (decimal)DataAccessFactory.parseDBDecimal(rdr["uwwLatitude"]);
					uwwtp.uwwLongitudeSpecified = !(rdr["uwwLongitude"] is DBNull);
					if(uwwtp.uwwLongitudeSpecified) uwwtp.uwwLongitude = (decimal)DataAccessFactory.parseDBDecimal(rdr["uwwLongitude"]);
					if(rdr["uwwNUTS"] is DBNull) uwwtp.uwwNUTS = null;
					else uwwtp.uwwNUTS = dataFactory.getNutsCode(rdr["uwwNUTS"]);
                    
                    // Each flag is set true first and cleared on DBNull. Int64.Parse reads the
                    // value's text, so a stored value with a fraction, such as 12.5, would throw a
                    // FormatException and drop the row.
                    uwwtp.uwwLoadEnteringUWWTPSpecified = true;
					if(rdr["uwwLoadEnteringUWWTP"] is DBNull) uwwtp.uwwLoadEnteringUWWTPSpecified = false;
					else uwwtp.uwwLoadEnteringUWWTP = Int64.Parse(rdr["uwwLoadEnteringUWWTP"].ToString());
					
                    uwwtp.uwwCapacitySpecified = true;
					if(rdr["uwwCapacity"] is DBNull) uwwtp.uwwCapacitySpecified = false;
					else uwwtp.uwwCapacity = Int64.Parse(rdr["uwwCapacity"].ToString());
					
					uwwtp.uwwPrimaryTreatmentSpecified = true;
						// The (bool) cast needs the provider to return a System.Boolean. Any other
						// type throws InvalidCastException and the row is left out.
						if(rdr["uwwPrimaryTreatment"] is DBNull) uwwtp.uwwPrimaryTreatmentSpecified = false;
						else uwwtp.uwwPrimaryTreatment = (bool)rdr["uwwPrimaryTreatment"];
						
						uwwtp.uwwSecondaryTreatmentSpecified = true;
						if(rdr["uwwSecondaryTreatment"] is DBNull) uwwtp.uwwSecondaryTreatmentSpecified = false;
						else uwwtp.uwwSecondaryTreatment = (bool)rdr["uwwSecondaryTreatment"];
						
						uwwtp.uwwOtherTreatmentSpecified = true;
						if(rdr["uwwOtherTreatment"] is DBNull) uwwtp.uwwOtherTreatmentSpecified = false;
						else uwwtp.uwwOtherTreatment = (bool)rdr["uwwOtherTreatment"];
						
						uwwtp.uwwNRemovalSpecified = true;
						if(rdr["uwwNRemoval"] is DBNull) uwwtp.uwwNRemovalSpecified = false;
						else uwwtp.uwwNRemoval = (bool)rdr["uwwNRemoval"];
						
						uwwtp.uwwPRemovalSpecified = true;
						if(rdr["uwwPRemoval"] is DBNull) uwwtp.uwwPRemovalSpecified = false;
						else uwwtp.uwwPRemoval = (bool)rdr["uwwPRemoval"];
						
						uwwtp.uwwUVSpecified = true;
						if(rdr["uwwUV"] is DBNull) uwwtp.uwwUVSpecified = false;
						else uwwtp.uwwUV = (bool)rdr["uwwUV"];
						
						uwwtp.uwwChlorinationSpecified = true;
						if(rdr["uwwChlorination"] is DBNull) uwwtp.uwwChlorinationSpecified = false;
						else uwwtp.uwwChlorination = (bool)rdr["uwwChlorination"];
						
						uwwtp.uwwOzonationSpecified = true;
						if(rdr["uwwOzonation"] is DBNull) uwwtp.uwwOzonationSpecified = false;
						else uwwtp.uwwOzonation = (bool)rdr["uwwOzonation"];
						
						uwwtp.uwwSandFiltrationSpecified = true;
						if(rdr["uwwSandFiltration"] is DBNull) uwwtp.uwwSandFiltrationSpecified = false;
						else uwwtp.uwwSandFiltration = (bool)rdr["uwwSandFiltration"];
						
						uwwtp.uwwMicroFiltrationSpecified = true;
						if(rdr["uwwMicroFiltration"] is DBNull) uwwtp.uwwMicroFiltrationSpecified = false;
						else uwwtp.uwwMicroFiltration = (bool)rdr["uwwMicroFiltration"];
						
						uwwtp.uwwOtherSpecified = true;
						if(rdr["uwwOther"] is DBNull) uwwtp.uwwOtherSpecified = false;
						else uwwtp.uwwOther = (bool)rdr["uwwOther"];
						
						uwwtp.uwwSpecification = rdr["uwwSpecification"] as string;
						
						
						// The member is null when the column is unset and otherwise holds the
						// lovKey. The five PASS fields below follow the same pattern.
						if(rdr["uwwBOD5Perf"] is DBNull) uwwtp.uwwBOD5Perf = null;
						else uwwtp.uwwBOD5Perf = dataFactory.getLovRowByID(rdr["uwwBOD5Perf"])["lovKey"] as string;
						
						if(rdr["uwwCODPerf"] is DBNull) uwwtp.uwwCODPerf = null;
						else uwwtp.uwwCODPerf = dataFactory.getLovRowByID(rdr["uwwCODPerf"])["lovKey"] as string;

						if(rdr["uwwTSSPerf"] is DBNull) uwwtp.uwwTSSPerf = null;
						else uwwtp.uwwTSSPerf = dataFactory.getLovRowByID(rdr["uwwTSSPerf"])["lovKey"] as string;

						if(rdr["uwwNTotPerf"] is DBNull) uwwtp.uwwNTotPerf = null;
						else uwwtp.uwwNTotPerf = dataFactory.getLovRowByID(rdr["uwwNTotPerf"])["lovKey"] as string;

						if(rdr["uwwPTotPerf"] is DBNull) uwwtp.uwwPTotPerf = null;
						else uwwtp.uwwPTotPerf = dataFactory.getLovRowByID(rdr["uwwPTotPerf"])["lovKey"] as string;

						if(rdr["uwwOtherPerf"] is DBNull) uwwtp.uwwOtherPerf = null;
						else uwwtp.uwwOtherPerf = dataFactory.getLovRowByID(rdr["uwwOtherPerf"])["lovKey"] as string;
						
						
						uwwtp.uwwBadPerformanceSpecified = true;
						if(rdr["uwwBadPerformance"] is DBNull) uwwtp.uwwBadPerformanceSpecified = false;
						else uwwtp.uwwBadPerformance = (bool)rdr["uwwBadPerformance"];

						uwwtp.uwwAccidentsSpecified = true;
						if(rdr["uwwAccidents"] is DBNull) uwwtp.uwwAccidentsSpecified = false;
						else uwwtp.uwwAccidents = (bool)rdr["uwwAccidents"];

						uwwtp.uwwBadDesignSpecified = true;
						if(rdr["uwwBadDesign"] is DBNull) uwwtp.uwwBadDesignSpecified = false;
						else uwwtp.uwwBadDesign = (bool)rdr["uwwBadDesign"];
						
						uwwtp.uwwInformation = rdr["uwwInformation"] as string;
						
						// Each double is converted through its text and then cast to decimal. Any
						// value beyond decimal's range of about 7.9E+28, such as 1E+30, or a NaN
						// makes the cast throw, and the row is left out. The member order here
						// differs from the INSERT order, which does not matter because members are
						// assigned by name.
						uwwtp.uwwBODIncomingMeasuredSpecified = true;
						if(rdr["uwwBODIncomingMeasured"] is DBNull) uwwtp.uwwBODIncomingMeasuredSpecified = false;
						else uwwtp.uwwBODIncomingMeasured = (decimal)double.Parse(rdr["uwwBODIncomingMeasured"].ToString());
						
						uwwtp.uwwBODIncomingEstimatedSpecified = true;
						if(rdr["uwwBODIncomingEstimated"] is DBNull) uwwtp.uwwBODIncomingEstimatedSpecified = false;
						else uwwtp.uwwBODIncomingEstimated = (decimal)double.Parse(rdr["uwwBODIncomingEstimated"].ToString());
						
						uwwtp.uwwBODIncomingCalculatedSpecified = true;
						if(rdr["uwwBODIncomingCalculated"] is DBNull) uwwtp.uwwBODIncomingCalculatedSpecified = false;
						else uwwtp.uwwBODIncomingCalculated = (decimal)double.Parse(rdr["uwwBODIncomingCalculated"].ToString());
						
						uwwtp.uwwCODIncomingMeasuredSpecified = true;
						if(rdr["uwwCODIncomingMeasured"] is DBNull) uwwtp.uwwCODIncomingMeasuredSpecified = false;
						else uwwtp.uwwCODIncomingMeasured = (decimal)double.Parse(rdr["uwwCODIncomingMeasured"].ToString());
						
						uwwtp.uwwCODIncomingEstimatedSpecified = true;
						if(rdr["uwwCODIncomingEstimated"] is DBNull) uwwtp.uwwCODIncomingEstimatedSpecified = false;
						else uwwtp.uwwCODIncomingEstimated = (decimal)double.Parse(rdr["uwwCODIncomingEstimated"].ToString());
						
						uwwtp.uwwCODIncomingCalculatedSpecified = true;
						if(rdr["uwwCODIncomingCalculated"] is DBNull) uwwtp.uwwCODIncomingCalculatedSpecified = false;
						else uwwtp.uwwCODIncomingCalculated = (decimal)double.Parse(rdr["uwwCODIncomingCalculated"].ToString());
						
						uwwtp.uwwNIncomingMeasuredSpecified = true;
						if(rdr["uwwNIncomingMeasured"] is DBNull) uwwtp.uwwNIncomingMeasuredSpecified = false;
						else uwwtp.uwwNIncomingMeasured = (decimal)double.Parse(rdr["uwwNIncomingMeasured"].ToString());
						
						uwwtp.uwwNIncomingEstimatedSpecified = true;
						if(rdr["uwwNIncomingEstimated"] is DBNull) uwwtp.uwwNIncomingEstimatedSpecified = false;
						else uwwtp.uwwNIncomingEstimated = (decimal)double.Parse(rdr["uwwNIncomingEstimated"].ToString());
						
						uwwtp.uwwNIncomingCalculatedSpecified = true;
						if(rdr["uwwNIncomingCalculated"] is DBNull) uwwtp.uwwNIncomingCalculatedSpecified = false;
						else uwwtp.uwwNIncomingCalculated = (decimal)double.Parse(rdr["uwwNIncomingCalculated"].ToString());
						
						uwwtp.uwwPIncomingMeasuredSpecified = true;
						if(rdr["uwwPIncomingMeasured"] is DBNull) uwwtp.uwwPIncomingMeasuredSpecified = false;
						else uwwtp.uwwPIncomingMeasured = (decimal)double.Parse(rdr["uwwPIncomingMeasured"].ToString());
						
						uwwtp.uwwPIncomingEstimatedSpecified = true;
						if(rdr["uwwPIncomingEstimated"] is DBNull) uwwtp.uwwPIncomingEstimatedSpecified = false;
						else uwwtp.uwwPIncomingEstimated = (decimal)double.Parse(rdr["uwwPIncomingEstimated"].ToString());
						
						uwwtp.uwwPIncomingCalculatedSpecified = true;
						if(rdr["uwwPIncomingCalculated"] is DBNull) uwwtp.uwwPIncomingCalculatedSpecified = false;
						else uwwtp.uwwPIncomingCalculated = (decimal)double.Parse(rdr["uwwPIncomingCalculated"].ToString());
						
						// The XML members use Discharge while the columns use Discharged.
						// importXML bridges the two names before its reflection lookup.
						uwwtp.uwwBODDischargeMeasuredSpecified = true;
						if(rdr["uwwBODDischargedMeasured"] is DBNull) uwwtp.uwwBODDischargeMeasuredSpecified = false;
						else uwwtp.uwwBODDischargeMeasured = (decimal)double.Parse(rdr["uwwBODDischargedMeasured"].ToString());
						
						uwwtp.uwwBODDischargeEstimatedSpecified = true;
						if(rdr["uwwBODDischargedEstimated"] is DBNull) uwwtp.uwwBODDischargeEstimatedSpecified = false;
						else uwwtp.uwwBODDischargeEstimated = (decimal)double.Parse(rdr["uwwBODDischargedEstimated"].ToString());
						
						uwwtp.uwwBODDischargeCalculatedSpecified = true;
						if(rdr["uwwBODDischargedCalculated"] is DBNull) uwwtp.uwwBODDischargeCalculatedSpecified = false;
						else uwwtp.uwwBODDischargeCalculated = (decimal)double.Parse(rdr["uwwBODDischargedCalculated"].ToString());
						
						uwwtp.uwwCODDischargeMeasuredSpecified = true;
						if(rdr["uwwCODDischargedMeasured"] is DBNull) uwwtp.uwwCODDischargeMeasuredSpecified = false;
						else uwwtp.uwwCODDischargeMeasured = (decimal)double.Parse(rdr["uwwCODDischargedMeasured"].ToString());
						
						uwwtp.uwwCODDischargeEstimatedSpecified = true;
						if(rdr["uwwCODDischargedEstimated"] is DBNull) uwwtp.uwwCODDischargeEstimatedSpecified = false;
						else uwwtp.uwwCODDischargeEstimated = (decimal)double.Parse(rdr["uwwCODDischargedEstimated"].ToString());
						
						uwwtp.uwwCODDischargeCalculatedSpecified = true;
						if(rdr["uwwCODDischargedCalculated"] is DBNull) uwwtp.uwwCODDischargeCalculatedSpecified = false;
						else uwwtp.uwwCODDischargeCalculated = (decimal)double.Parse(rdr["uwwCODDischargedCalculated"].ToString());
						
						uwwtp.uwwNDischargeMeasuredSpecified = true;
						if(rdr["uwwNDischargedMeasured"] is DBNull) uwwtp.uwwNDischargeMeasuredSpecified = false;
						else uwwtp.uwwNDischargeMeasured = (decimal)double.Parse(rdr["uwwNDischargedMeasured"].ToString());
						
						uwwtp.uwwNDischargeEstimatedSpecified = true;
						if(rdr["uwwNDischargedEstimated"] is DBNull) uwwtp.uwwNDischargeEstimatedSpecified = false;
						else uwwtp.uwwNDischargeEstimated = (decimal)double.Parse(rdr["uwwNDischargedEstimated"].ToString());
						
						uwwtp.uwwNDischargeCalculatedSpecified = true;
						if(rdr["uwwNDischargedCalculated"] is DBNull) uwwtp.uwwNDischargeCalculatedSpecified = false;
						else uwwtp.uwwNDischargeCalculated = (decimal)double.Parse(rdr["uwwNDischargedCalculated"].ToString());
						
						uwwtp.uwwPDischargeMeasuredSpecified = true;
						if(rdr["uwwPDischargedMeasured"] is DBNull) uwwtp.uwwPDischargeMeasuredSpecified = false;
						else uwwtp.uwwPDischargeMeasured = (decimal)double.Parse(rdr["uwwPDischargedMeasured"].ToString());
						
						uwwtp.uwwPDischargeEstimatedSpecified = true;
						if(rdr["uwwPDischargedEstimated"] is DBNull) uwwtp.uwwPDischargeEstimatedSpecified = false;
						else uwwtp.uwwPDischargeEstimated = (decimal)double.Parse(rdr["uwwPDischargedEstimated"].ToString());
						
						uwwtp.uwwPDischargeCalculatedSpecified = true;
						if(rdr["uwwPDischargedCalculated"] is DBNull) uwwtp.uwwPDischargeCalculatedSpecified = false;
						else uwwtp.uwwPDischargeCalculated = (decimal)double.Parse(rdr["uwwPDischargedCalculated"].ToString());
						
						uwwtp.uwwWasteWaterTreatedSpecified = true;
						if(rdr["uwwWasteWaterTreated"] is DBNull) uwwtp.uwwWasteWaterTreatedSpecified = false;
						else uwwtp.uwwWasteWaterTreated = (decimal)double.Parse(rdr["uwwWasteWaterTreated"].ToString());

					    // The method ID is mapped back to its LOADDET key, or the member is null
					    // when unset.
					    if(rdr["uwwMethodWasteWaterTreated"] is DBNull) uwwtp.uwwMethodWasteWaterTreated = null;
    				    else uwwtp.uwwMethodWasteWaterTreated = dataFactory.getLovRowByID(rdr["uwwMethodWasteWaterTreated"])["lovKey"] as string;

						uwwtp.uwwRemarks = rdr["uwwRemarks"] as string;
						// Only rows that got this far are added. valuesOK only chooses between the
						// two counters.
						uwwtps.Add(uwwtp);
						if(valuesOK) reportSuccess();
						else reportFail();
				} catch (Exception ex) {
					logError("Exception: "+ex.ToString());
					reportFail();
				}
			}
			rdr.Close();
			// report.UWWTPs is replaced, not appended to. With no rows it becomes an empty array.
			report.UWWTPs = (UWWTD_DataUWWTD_ReportUWWTP[]) uwwtps.ToArray(typeof(UWWTD_DataUWWTD_ReportUWWTP));
		}
		
		/// <summary>
		/// Inserts one T_UWWTPS row per object in collection, which must be a
		/// UWWTD_DataUWWTD_ReportUWWTP array; any other type makes the as-cast yield null and the
		/// foreach throw. Every row gets the repID of repPeriod. A duplicate uwwCode is logged and
		/// skipped without throwing. checkQAACRule runs in import mode over every field first, but
		/// a failed check only selects reportFail, and the row is still inserted.
		/// </summary>
		public override void importXML(object collection, DataRow repPeriod) {
			UWWTD_DataUWWTD_ReportUWWTP[] uwwtps = collection as UWWTD_DataUWWTD_ReportUWWTP[];
			// Holds the codes seen so far in this call. A null uwwCode is recorded too, so a
			// second record without a code is rejected as a duplicate.
			ArrayList importedIDs = new ArrayList();
			
			IDbCommand cmdAgg = dataFactory.CreateCommand("SELECT aggID FROM T_Agglomerations WHERE repID = ? and aggCode = ?;", conn, trans);
			// The agglomeration lookup is bound to the period's repID, so codes resolve only among
			// agglomerations of this period.
			cmdAgg.Parameters.Add(dataFactory.CreateParameter("@repID", DbType.Int64, 0, "repID", repPeriod["repID"]));
			IDataParameter aggCode = dataFactory.CreateParameter("@aggCode", DbType.String,32, "aggCode", null);
			cmdAgg.Parameters.Add(aggCode);
			IDbCommand cmdBigCity = dataFactory.CreateCommand("SELECT bigID FROM T_BigCity WHERE bigCityID = ?;", conn, trans);
			IDataParameter cityId = dataFactory.CreateParameter("@bigCityID", DbType.String,32, "bigCityID", null);
			cmdBigCity.Parameters.Add(cityId);
			
			logInfo("========================================================================");
			logInfo("  Importing UWWTPs");
			logInfo("========================================================================");
			
			// One INSERT command is reused for all records. The sequence below sets all 62
			// parameters before every ExecuteNonQuery, so nothing carries over from the previous
			// record, even one that failed part way.
			IDbCommand cmd = CreateCommand();
			foreach(UWWTD_DataUWWTD_ReportUWWTP uwwtp in uwwtps) {
			   try{
    				if(importedIDs.Contains(uwwtp.uwwCode)) {
    					logError("UWWTP "+uwwtp.uwwCode+" is not Unique");
    					reportFail();
    					continue;
    				}
    				// The code is recorded before the insert, so it stays taken even if this
    				// record's insert then fails.
    				importedIDs.Add(uwwtp.uwwCode);
    				
    				bool valuesOK = true;
					for(int i =0; i< uwwFldNames.Length; i++) {
						try{
							// repCode and exportDate have no member in the XML object to check.
							if(uwwFldNames[i].Equals("repCode") || uwwFldNames[i].Equals("exportDate")) continue;
							string fName = uwwFldNames[i];
							// Reflection needs the XML member name, so uwwBODDischargedMeasured
							// becomes uwwBODDischargeMeasured. IndexOf > 0 is enough because every
							// name starts with uww.
							if(fName.IndexOf("Discharged") > 0)
							{
								fName = fName.Replace("Discharged","Discharge");
							}
							// If no public field has that name, GetField returns null and GetValue
							// throws. The inner catch logs the column and moves on without marking
							// the record failed. checkQAACRule still receives the column name, not
							// the member name.
							if(!checkQAACRule(uwwtp.GetType().GetField(fName).GetValue(uwwtp), uwwFldNames[i], repPeriod, true, null)) {
								valuesOK = false;
							}
						}catch(Exception qex) {
							logError("Error in " + uwwFldNames[i] + ": " + qex.ToString());
						}
					}
					
					// fieldNr walks the INSERT parameters in column order. Each statement below
					// must advance it exactly once, ending at 62, and any change here must match
					// CreateCommand.
					int fieldNr = 0;
					if(uwwtp.uwwState != null)
						setParameterValue(cmd, fieldNr++, dataFactory.getLovRowByKey("STAT", uwwtp.uwwState)["lovID"]);
					else setParameterValue(cmd, fieldNr++, null);
					// repID always comes from the reporting period passed in.
					setParameterValue(cmd, fieldNr++, repPeriod["repID"]);
					// The code is set on the shared lookup before the null test. The query runs
					// only for a non-null code, and no matching row gives null.
					aggCode.Value = uwwtp.aggID;
    				if(uwwtp.aggID == null) setParameterValue(cmd, fieldNr++, null);
    				else setParameterValue(cmd, fieldNr++, cmdAgg.ExecuteScalar());
					setParameterValue(cmd, fieldNr++, uwwtp.uwwCode);
					setParameterValue(cmd, fieldNr++, uwwtp.uwwName);
					// Unlike the performance fields, the collecting system goes to the lookup
					// without a null test.
					setParameterValue(cmd, fieldNr++, dataFactory.getLovRowByKey("UWWTP",uwwtp.uwwCollectingSystem)["lovID"]);
					setParameterValue(cmd, fieldNr++, uwwtp.uwwDateClosing);
					setParameterValue(cmd, fieldNr++, uwwtp.uwwHistorie);
					// An unspecified value-type member goes in as null, so its default value, such
					// as 0, is never stored in its place.
					if(uwwtp.uwwLatitudeSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwLatitude);
					else setParameterValue(cmd, fieldNr++, null);
					if(uwwtp.uwwLongitudeSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwLongitude);
					else setParameterValue(cmd, fieldNr++, null);
					// The NUTS code is resolved to its ID, and uwwNUTS is passed on even when
					// null.
					setParameterValue(cmd,fieldNr++,dataFactory.getNUTSIdForNUTSCode(uwwtp.uwwNUTS));
					
					if(uwwtp.uwwLoadEnteringUWWTPSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwLoadEnteringUWWTP);
					else setParameterValue(cmd, fieldNr++, null);
									
					if(uwwtp.uwwCapacitySpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwCapacity);
					else setParameterValue(cmd, fieldNr++, null);
								
					if(uwwtp.uwwPrimaryTreatmentSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwPrimaryTreatment);
					else setParameterValue(cmd, fieldNr++, null);
					if(uwwtp.uwwSecondaryTreatmentSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwSecondaryTreatment);
					else setParameterValue(cmd, fieldNr++, null);
					if(uwwtp.uwwOtherTreatmentSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwOtherTreatment);
					else setParameterValue(cmd, fieldNr++, null);
					if(uwwtp.uwwNRemovalSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwNRemoval);
					else setParameterValue(cmd, fieldNr++, null);
					if(uwwtp.uwwPRemovalSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwPRemoval);
					else setParameterValue(cmd, fieldNr++, null);
					if(uwwtp.uwwUVSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwUV);
					else setParameterValue(cmd, fieldNr++, null);
					if(uwwtp.uwwChlorinationSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwChlorination);
					else setParameterValue(cmd, fieldNr++, null);
					if(uwwtp.uwwOzonationSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwOzonation);
					else setParameterValue(cmd, fieldNr++, null);
					if(uwwtp.uwwSandFiltrationSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwSandFiltration);
					else setParameterValue(cmd, fieldNr++, null);
					if(uwwtp.uwwMicroFiltrationSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwMicroFiltration);
					else setParameterValue(cmd, fieldNr++, null);
					if(uwwtp.uwwOtherSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwOther);
					else setParameterValue(cmd, fieldNr++, null);
				
					setParameterValue(cmd, fieldNr++, uwwtp.uwwSpecification);
				
					// A null performance key is stored as null, and any other key is resolved in
					// the BOD5 list here and in the PASS list for the next five.
					if(uwwtp.uwwBOD5Perf == null) setParameterValue(cmd, fieldNr++, null);
					else setParameterValue(cmd, fieldNr++,dataFactory.getLovRowByKey("BOD5",uwwtp.uwwBOD5Perf)["lovID"]);
					
					if(uwwtp.uwwCODPerf == null) setParameterValue(cmd, fieldNr++, null);
					else setParameterValue(cmd, fieldNr++,dataFactory.getLovRowByKey("PASS",uwwtp.uwwCODPerf)["lovID"]);

					if(uwwtp.uwwTSSPerf == null) setParameterValue(cmd, fieldNr++, null);
					else setParameterValue(cmd, fieldNr++,dataFactory.getLovRowByKey("PASS",uwwtp.uwwTSSPerf)["lovID"]);

					if(uwwtp.uwwNTotPerf == null) setParameterValue(cmd, fieldNr++, null);
					else setParameterValue(cmd, fieldNr++,dataFactory.getLovRowByKey("PASS",uwwtp.uwwNTotPerf)["lovID"]);

					if(uwwtp.uwwPTotPerf == null) setParameterValue(cmd, fieldNr++, null);
					else setParameterValue(cmd, fieldNr++,dataFactory.getLovRowByKey("PASS",uwwtp.uwwPTotPerf)["lovID"]);

					if(uwwtp.uwwOtherPerf == null) setParameterValue(cmd, fieldNr++, null);
					else setParameterValue(cmd, fieldNr++,dataFactory.getLovRowByKey("PASS",uwwtp.uwwOtherPerf)["lovID"]);

					if(uwwtp.uwwBadPerformanceSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwBadPerformance);
					else setParameterValue(cmd, fieldNr++, null);
		
					if(uwwtp.uwwAccidentsSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwAccidents);
					else setParameterValue(cmd, fieldNr++, null);
				
					if(uwwtp.uwwBadDesignSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwBadDesign);
					else setParameterValue(cmd, fieldNr++, null);
					
					setParameterValue(cmd, fieldNr++, uwwtp.uwwInformation);
				
					// Indexes 35 to 58 run Measured, Calculated, Estimated for each substance,
					// incoming before discharged, matching the INSERT column list.
					if(uwwtp.uwwBODIncomingMeasuredSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwBODIncomingMeasured);
					else setParameterValue(cmd, fieldNr++, null);
		
					if(uwwtp.uwwBODIncomingCalculatedSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwBODIncomingCalculated);
					else setParameterValue(cmd, fieldNr++, null);
		
					if(uwwtp.uwwBODIncomingEstimatedSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwBODIncomingEstimated);
					else setParameterValue(cmd, fieldNr++, null);
		
					if(uwwtp.uwwCODIncomingMeasuredSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwCODIncomingMeasured);
					else setParameterValue(cmd, fieldNr++, null);
		
					if(uwwtp.uwwCODIncomingCalculatedSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwCODIncomingCalculated);
					else setParameterValue(cmd, fieldNr++, null);
		
					if(uwwtp.uwwCODIncomingEstimatedSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwCODIncomingEstimated);
					else setParameterValue(cmd, fieldNr++, null);
		
					if(uwwtp.uwwNIncomingMeasuredSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwNIncomingMeasured);
					else setParameterValue(cmd, fieldNr++, null);
		
					if(uwwtp.uwwNIncomingCalculatedSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwNIncomingCalculated);
					else setParameterValue(cmd, fieldNr++, null);
		
					if(uwwtp.uwwNIncomingEstimatedSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwNIncomingEstimated);
					else setParameterValue(cmd, fieldNr++, null);
		
					if(uwwtp.uwwPIncomingMeasuredSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwPIncomingMeasured);
					else setParameterValue(cmd, fieldNr++, null);
		
					if(uwwtp.uwwPIncomingCalculatedSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwPIncomingCalculated);
					else setParameterValue(cmd, fieldNr++, null);
		
					if(uwwtp.uwwPIncomingEstimatedSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwPIncomingEstimated);
					else setParameterValue(cmd, fieldNr++, null);
				 
					if(uwwtp.uwwBODDischargeMeasuredSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwBODDischargeMeasured);
					else setParameterValue(cmd, fieldNr++, null);
		
					if(uwwtp.uwwBODDischargeCalculatedSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwBODDischargeCalculated);
					else setParameterValue(cmd, fieldNr++, null);
		
					if(uwwtp.uwwBODDischargeEstimatedSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwBODDischargeEstimated);
					else setParameterValue(cmd, fieldNr++, null);
		
					if(uwwtp.uwwCODDischargeMeasuredSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwCODDischargeMeasured);
					else setParameterValue(cmd, fieldNr++, null);
		
					if(uwwtp.uwwCODDischargeCalculatedSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwCODDischargeCalculated);
					else setParameterValue(cmd, fieldNr++, null);
		
					if(uwwtp.uwwCODDischargeEstimatedSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwCODDischargeEstimated);
					else setParameterValue(cmd, fieldNr++, null);
		
					if(uwwtp.uwwNDischargeMeasuredSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwNDischargeMeasured);
					else setParameterValue(cmd, fieldNr++, null);
		
					if(uwwtp.uwwNDischargeCalculatedSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwNDischargeCalculated);
					else setParameterValue(cmd, fieldNr++, null);
		
					if(uwwtp.uwwNDischargeEstimatedSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwNDischargeEstimated);
					else setParameterValue(cmd, fieldNr++, null);
		
					if(uwwtp.uwwPDischargeMeasuredSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwPDischargeMeasured);
					else setParameterValue(cmd, fieldNr++, null);
		
					if(uwwtp.uwwPDischargeCalculatedSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwPDischargeCalculated);
					else setParameterValue(cmd, fieldNr++, null);
		
					if(uwwtp.uwwPDischargeEstimatedSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwPDischargeEstimated);
					else setParameterValue(cmd, fieldNr++, null);
				
					if(uwwtp.uwwWasteWaterTreatedSpecified) setParameterValue(cmd, fieldNr++, uwwtp.uwwWasteWaterTreated);
					else setParameterValue(cmd, fieldNr++, null);

					if(uwwtp.uwwMethodWasteWaterTreated == null) setParameterValue(cmd, fieldNr++, null);
					else setParameterValue(cmd, fieldNr++,dataFactory.getLovRowByKey("LOADDET",uwwtp.uwwMethodWasteWaterTreated)["lovID"]);

					// This is the 62nd and last parameter, index 61.
					setParameterValue(cmd, fieldNr++, uwwtp.uwwRemarks);
					
					// The insert runs even when valuesOK is false; the check result only decides
					// which counter is used.
					cmd.ExecuteNonQuery();

					if(valuesOK) reportSuccess();
					else reportFail();
				} catch (Exception ex) {
					logError("Exception: "+ex.Message+";");
					reportFail();
				}
			}
		}
		
		/// <summary>
		/// Validates one field value and returns false on an error, logging the error with lineInfo
		/// as a prefix when one is given. Warnings are logged as info and do not change the result.
		/// Fields with no case here always pass. Imports pass keys with isImport true, while the
		/// exports pass database IDs with isImport false, so the same field may arrive as a key
		/// string or as an ID.
		/// </summary>
		public override bool checkQAACRule(object value, string fieldName, DataRow repPeriod, bool isImport, string lineInfo) {
		    bool isOK = true;
		    // lErr and lWarn are filled through ref by the helper checks. lErr is logged only when
		    // isOK ends false.
		    string lErr = "";
		    string lWarn = "";
		    switch(fieldName) {
		        case "uwwState":
		            if(!checkFieldMandatoryPresence(value, fieldName, ref lErr)) {
		                isOK = false;
		                break;
		            }
				    // A string is treated as a STAT key and must map to a lovID that is not
				    // DBNull. Anything else is treated as an ID whose value-list row must have
				    // lovName STAT, so an ID from another list fails.
				    if(value is String) {
				        if(dataFactory.getLovRowByKey("STAT",value as string)["lovID"] is DBNull) {
					        isOK = false;
					        lErr = fieldName + " not set to a correct value ("+value+")";
					    }
					}else {
				        if(!dataFactory.getLovRowByID(value)["lovName"].Equals("STAT")) {
					        isOK = false;
					        lErr = fieldName + " not set to a correct value ("+value+")";
					    }
				    }
		            break;
		        case "uwwCode":
		            if(!checkFieldMandatoryPresence(value, fieldName, ref lErr)) {
		                isOK = false;
		                break;
		            }
					// The country prefix is the lovKey reached from the reporting period through
					// its parent reporter row and that row's parent value-list row. Example: with
					// prefix XY, XY0012 passes and ZZ0012 fails. The comparison is case-sensitive.
					string strCtryPrefix = repPeriod.GetParentRow("T_ReporterT_ReportPeriod").GetParentRow("T_Lov_T_Reporter")["lovKey"] as string;
					if(!(value as string).StartsWith(strCtryPrefix)) {
						isOK = false;
						lErr = fieldName + " ("+ value + ") does not start with " + strCtryPrefix;
					}
		            break;
		        case "uwwCollectingSystem":
		            // The collecting system is mandatory and must be a valid value in the UWWTP
		            // list, in key or ID form depending on isImport.
		            if(!checkFieldMandatoryPresence(value, fieldName, ref lErr)) {
		                isOK = false;
		                break;
		            }
		            if(!checkLOVValue(value, fieldName, "UWWTP", ref lErr, isImport, null)) {
		                isOK = false;
		                break;
		            }
		            break;
		        case "uwwBOD5Perf":
		            // A missing optional value ends the check with isOK still true. A present
		            // value must belong to the BOD5 list.
		            if(!checkOptionalPresence(value, fieldName, ref lErr)) break;
		            if(!checkLOVValue(value, fieldName, "BOD5", ref lErr, isImport, null)) {
		                isOK = false;
		                break;
		            }
		            break;
		        case "uwwCODPerf":
		        case "uwwTSSPerf":
		        case "uwwNTotPerf":
		        case "uwwPTotPerf":
		        case "uwwOtherPerf":
		            if(!checkOptionalPresence(value, fieldName, ref lErr)) break;
		            // These five share the PASS list, with the same optional rule as BOD5.
		            if(!checkLOVValue(value, fieldName, "PASS", ref lErr, isImport, null)) {
		                isOK = false;
		                break;
		            }
		            break;
		        case "uwwLatitude":
		        case "uwwLongitude":
		            // Missing coordinates only add a warning. The presence check's result is
		            // ignored, and isOK stays true.
		            checkOptionalPresence(value, fieldName, ref lWarn);
		            break;
		    }
		    
		    if(!isOK) {
				// Messages take the form "lineInfo - message". Every call in this class passes
				// null, so no prefix is added here.
				if(lineInfo != null) lErr = lineInfo + " - " + lErr;
		        logError(lErr);
		    }
		    if(lWarn.Length > 0) {
				if(lineInfo != null) lWarn = lineInfo + " - " + lWarn;
		        logInfo(lWarn);
		    }
		    return isOK;
		}
	}
}
