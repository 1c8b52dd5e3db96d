/*
 * Moves the single member-state-level record of a report period between the T_MSLevel table and
 * two outside forms: tab-separated text lines and the generated XML report classes. Each direction
 * runs the field list through checkQAACRule and reports each record through reportSuccess or
 * reportFail. Import builds one positional INSERT per record, and export reads with a SELECT keyed
 * on repID. mslFldNames fixes the column order that the file, the INSERT parameters and the SELECT
 * columns all share.
 */
using System;
using System.Collections.Generic;
using System.Data;
using at.zenterix.uwwtd2008.xml;


namespace at.zenterix.uwwtd2008.DataAccess
{
	class InterfaceMemberState : InterfaceBase
	{

		/// <summary>
		/// Reporter row given at construction; only importData reads it, and it uses its rptMState
		/// value for every inserted line.
		/// </summary>
		private DataRow reporter = null;

		public InterfaceMemberState( IDbConnection conn, IDbTransaction trans, DataFormatConverter conv, DataRow reporter ) : base( conn, trans, conv )
		{
			this.reporter = reporter;
		}

		/// <summary>
		/// Index i here is parameter i of CreateCommand and column i of CreateSelectCommand.
		/// exportDate, the 18th entry, exists only in text files and is skipped everywhere else, so
		/// it must stay last.
		/// </summary>
		private string[] mslFldNames = { "rptMStateKey", "repCode", "mslSludgeProduction", "mslDischargePipelines", "mslDischargeShips",
										"mslDischargeOthers", "mslReuseSoilAgriculture", "mslReuseOthers", "mslDisposalLandfill",
										"mslDisposalIncineration", "mslDisposalOthers", "mslRemarks", "mslWWReusePerc", "mslWWReuseAgri", 
										"mslWWReuseInd", "mslWWReuseOther", "mslWWReuseExplain", "exportDate"
		};

		private IDbCommand CreateSelectCommand()
		{
			string sql = "SELECT mslMS, repID, mslSludgeProduction, mslDischargePipelines, mslDischargeShips, " +
									"mslDischargeOthers, mslReuseSoilAgriculture, mslReuseOthers, mslDisposalLandfill, " +
									"mslDisposalIncineration, mslDisposalOthers, mslRemarks, mslWWReusePerc, mslWWReuseAgri, " +
									"mslWWReuseInd, mslWWReuseOther, mslWWReuseExplain FROM T_MSLevel WHERE repID = ?; ";
			IDbCommand cmd = dataFactory.CreateCommand( sql, conn, trans );
			cmd.Parameters.Add( dataFactory.CreateParameter( "@repID", DbType.Int32, 0, "repID", null ) );
			return cmd;
		}

		/// <summary>
		/// The 17 placeholders are positional, so parameters are matched by the order they are
		/// added, not by name; that order must follow mslFldNames.
		/// </summary>
		private IDbCommand CreateCommand()
		{
			string sql = "INSERT INTO T_MSLevel (mslMS, repID, mslSludgeProduction, mslDischargePipelines, mslDischargeShips, " +
									"mslDischargeOthers, mslReuseSoilAgriculture, mslReuseOthers, mslDisposalLandfill, " +
									"mslDisposalIncineration, mslDisposalOthers, mslRemarks, mslWWReusePerc, mslWWReuseAgri, " +
									"mslWWReuseInd, mslWWReuseOther, mslWWReuseExplain) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " +
									"?, ?, ?, ?, ?, ?, ?); ";
			IDbCommand cmd = dataFactory.CreateCommand( sql, conn, trans );
			cmd.Parameters.Add( dataFactory.CreateParameter( "@rptMStateKey", DbType.Int64, 0, "mslMS", null ) );
			cmd.Parameters.Add( dataFactory.CreateParameter( "@repID", DbType.Int64, 0, "repID", null ) );
			cmd.Parameters.Add( dataFactory.CreateParameter( "@mslSludgeProduction", DbType.Double, 0, "mslSludgeProduction", null ) );
			cmd.Parameters.Add( dataFactory.CreateParameter( "@mslDischargePipelines", DbType.Double, 0, "mslDischargePipelines", null ) );
			cmd.Parameters.Add( dataFactory.CreateParameter( "@mslDischargeShips", DbType.Double, 0, "mslDischargeShips", null ) );
			cmd.Parameters.Add( dataFactory.CreateParameter( "@mslDischargeOthers", DbType.Double, 0, "mslDischargeOthers", null ) );
			cmd.Parameters.Add( dataFactory.CreateParameter( "@mslReuseSoilAgriculture", DbType.Double, 0, "mslReuseSoilAgriculture", null ) );
			cmd.Parameters.Add( dataFactory.CreateParameter( "@mslReuseOthers", DbType.Double, 0, "mslReuseOthers", null ) );
			cmd.Parameters.Add( dataFactory.CreateParameter( "@mslDisposalLandfill", DbType.Double, 0, "mslDisposalLandfill", null ) );
			cmd.Parameters.Add( dataFactory.CreateParameter( "@mslDisposalIncineration", DbType.Double, 0, "mslDisposalIncineration", null ) );
			cmd.Parameters.Add( dataFactory.CreateParameter( "@mslDisposalOthers", DbType.Double, 0, "mslDisposalOthers", null ) );
			cmd.Parameters.Add( dataFactory.CreateParameter( "@mslRemarks", DbType.String, 255, "mslRemarks", null ) );
			cmd.Parameters.Add( dataFactory.CreateParameter( "@mslWWReusePerc", DbType.Int64, 0, "mslWWReusePerc", null ) );
			cmd.Parameters.Add( dataFactory.CreateParameter( "@mslWWReuseAgri", DbType.Boolean, 0, "mslWWReuseAgri", null ) );
			cmd.Parameters.Add( dataFactory.CreateParameter( "@mslWWReuseInd", DbType.Boolean, 0, "mslWWReuseInd", null ) );
			cmd.Parameters.Add( dataFactory.CreateParameter( "@mslWWReuseOther", DbType.Boolean, 0, "mslWWReuseOther", null ) );
			cmd.Parameters.Add( dataFactory.CreateParameter( "@mslWWReuseExplain", DbType.String, 50, "mslWWReuseExplain", null ) );

			return cmd;
		}

		/// <summary>
		/// Reads lines until end of stream; each non-blank line becomes one INSERT and one success
		/// or failure report.
		/// </summary>
		public override void importData( System.IO.StreamReader rdr, DataRow repPeriod )
		{
			logInfo( "========================================================================" );
			logInfo( "  Importing Memberstate Level Data" );
			logInfo( "========================================================================" );
			string line;
			long lineNumber = 0;
			while ( ( line = rdr.ReadLine() ) != null )
			{
				lineNumber++;
				bool checkFailed = false;
				try
				{
					line = line.TrimEnd();
					if ( line.Length < 1 )
					{
						continue;
					}
					string[] parts = line.Split( '\t' );
					// A new command for each line keeps parameter values from the previous line
					// out of this one.
					IDbCommand cmdInsert = this.CreateCommand();
					for ( int i = 0; i < parts.Length; i++ )
					{
						// Columns beyond the 18 known names are ignored; a line with fewer columns
						// leaves the remaining parameters as CreateCommand created them.
						if ( i < mslFldNames.Length )
						{
							String fldName = mslFldNames[ i ];
							if ( fldName.Equals( "exportDate" ) )
								continue;
							object value = parts[ i ];

							// A failed quality rule does not stop the line; the row is still inserted
							// and then counted as a failure.
							if ( !checkQAACRule( value, fldName, repPeriod, true, "line: " + lineNumber ) )
							{
								checkFailed = true;
							}
							// rptMStateKey is always filled from the reporter row, even when its
							// column is empty; other empty columns become null parameters.
							if ( parts[ i ].Length > 0 || fldName.Equals( "rptMStateKey" ) )
							{
								switch ( fldName )
								{
									case "repCode":
										// The file carries the report code, and the parameter gets
										// the id that getRepIDforReportCode returns for it.
										setParameterValue( cmdInsert, i, dataFactory.getRepIDforReportCode( parts[ i ] ) );
										break;
									case "rptMStateKey":
										setParameterValue( cmdInsert, i, reporter["rptMState"] );
										break;
									default:
										{
											// All other fields are passed as the raw column text.
											setParameterValue( cmdInsert, i, parts[ i ] );
											break;
										}
								}
							}
							else
							{
								setParameterValue( cmdInsert, i, null );
							}
						}
					}
					cmdInsert.ExecuteNonQuery();

					if ( checkFailed )
					{
						reportFail();
					}
					else
					{
						reportSuccess();
					}
				}
				catch ( Exception ex )
				{
					// Any exception, from the lookups through ExecuteNonQuery, fails only this
					// line; the loop goes on with the next one.
					reportFail();
					logError( "Exception: " + ex.Message + ";" );
				}
			}
		}



		/// <summary>
		/// Writes one tab-separated line for each stored row of the period, in mslFldNames order.
		/// </summary>
		public override void exportData( System.IO.StreamWriter wr, DataRow repPeriod )
		{
			logInfo( "========================================================================" );
			logInfo( "  Exporting Memberstate Level Data" );
			logInfo( "========================================================================" );

			// The array is reused for every row; each slot is rewritten per row, and the last one
			// receives the export time.
			string[] line = new string[ mslFldNames.Length ];
			IDbCommand cmd = CreateSelectCommand();
			setParameterValue( cmd, 0, repPeriod["repID"] );
			IDataReader reader = cmd.ExecuteReader();
			try
			{
				while ( reader.Read() )
				{
					try
					{
						var checkFailed = false;
						for ( int j = 0; j < mslFldNames.Length; ++j )
						{
							string fldName = mslFldNames[ j ];
							if ( fldName.Equals( "exportDate" ) )
								continue;

							// The two key fields are left out of the check because their names are
							// not columns of the SELECT result.
							if ( fldName != "repCode" && fldName != "rptMStateKey" && !checkQAACRule( reader[ fldName ], fldName, repPeriod, false ) )
								checkFailed = true;
							switch ( fldName )
							{
								case "repCode":
									line[ j ] = getReaderValueString(repPeriod["repCode"]);
									break;
								case "rptMStateKey":
									// The member-state column is written as the lovKey of the row
									// that getLovRowByID returns for the rptMState of the period's
									// parent reporter row.
									line[ j ] = dataFactory.getLovRowByID(repPeriod.GetParentRow("T_ReporterT_ReportPeriod")["rptMState"])["lovKey"] as string;
									break;
								default:
									// Read by position, which relies on the SELECT column order
									// matching mslFldNames.
									line[ j ] = getReaderValueString(reader[ j ]);
									break;
							}
						}
						// exportDate is the last slot and is filled with the current time,
						// formatted in the converter's culture.
						line[ line.Length - 1 ] = conv.formatDateLong( DateTime.Now );
						wr.WriteLine( String.Join( "\t", line ) );

						if ( !checkFailed )
							reportSuccess();
						else
							reportFail();
					}
					catch ( Exception e )
					{
						logError( "Exception: " + e.ToString() );
						reportFail();
					}
				}
			}
			finally
			{
				// Closing in finally releases the reader even when a write throws outside the
				// per-row catch.
				reader.Close();
			}
		}

		/// <summary>
		/// Builds one XML element per stored row of the period and checks each one.
		/// </summary>
		public override void exportXML( UWWTD_DataUWWTD_Report report, System.Data.DataRow repPeriod )
		{
			List<UWWTD_DataUWWTD_ReportMSLevel> list = new List<UWWTD_DataUWWTD_ReportMSLevel>();

			int exported = 0;
			IDbCommand cmd = CreateSelectCommand();

			logInfo( "========================================================================" );
			logInfo( "  Exporting Memberstate Level for ReportPeriod " + repPeriod["repCode"] );
			logInfo( "========================================================================" );

			setParameterValue( cmd, "@repID", repPeriod["repID"] );
			IDataReader reader = cmd.ExecuteReader();
			while ( reader.Read() )
			{
				// exported counts every row read, including rows whose conversion later fails, so
				// the "no data" error appears only when the query returned nothing.
				exported++;
				var checkFailed = false;
				try
				{
					for ( int j = 0; j < mslFldNames.Length; ++j )
					{
						if ( mslFldNames[ j ].Equals( "exportDate" ) )
							continue;

						// Here every name is checked by position, including the two key columns.
						if ( !checkQAACRule( reader[ j ], mslFldNames[ j ], repPeriod, false ) )
							checkFailed = true;
					}

					/* fetch values from row */
					UWWTD_DataUWWTD_ReportMSLevel el = new UWWTD_DataUWWTD_ReportMSLevel();

					// Each nullable column sets its Specified flag, which XmlSerializer uses to
					// decide whether the element is written; on DBNull the value keeps its default
					// and the flag stays false.
					if ( reader["mslSludgeProduction"] is DBNull )
					{
						el.mslSludgeProductionSpecified = false;
					}
					else
					{
						el.mslSludgeProductionSpecified = true;
						// long.Parse on the column text throws when that text is not a whole
						// number, for example "12.5"; the catch below then skips the row and
						// reports a failure.
						el.mslSludgeProduction = long.Parse( reader["mslSludgeProduction"].ToString() );
					}

					if ( reader["mslDischargePipelines"] is DBNull )
					{
						el.mslDischargePipelinesSpecified = false;
					}
					else
					{
						el.mslDischargePipelinesSpecified = true;
						el.mslDischargePipelines = convertDecimal( reader["mslDischargePipelines"] );
					}

					if ( reader["mslDischargeShips"] is DBNull )
					{
						el.mslDischargeShipsSpecified = false;
					}
					else
					{
						el.mslDischargeShipsSpecified = true;
						el.mslDischargeShips = convertDecimal( reader["mslDischargeShips"] );
					}

					if ( reader["mslDischargeOthers"] is DBNull )
					{
						el.mslDischargeOthersSpecified = false;
					}
					else
					{
						el.mslDischargeOthersSpecified = true;
						el.mslDischargeOthers = convertDecimal( reader["mslDischargeOthers"] );
					}

					if ( reader["mslReuseSoilAgriculture"] is DBNull )
					{
						el.mslReuseSoilAgricultureSpecified = false;
					}
					else
					{
						el.mslReuseSoilAgricultureSpecified = true;
						el.mslReuseSoilAgriculture = convertDecimal( reader["mslReuseSoilAgriculture"] );
					}

					if ( reader["mslReuseOthers"] is DBNull )
					{
						el.mslReuseOthersSpecified = false;
					}
					else
					{
						el.mslReuseOthersSpecified = true;
						el.mslReuseOthers = convertDecimal( reader["mslReuseOthers"] );
					}

					if ( reader["mslDisposalLandfill"] is DBNull )
					{
						el.mslDisposalLandfillSpecified = false;
					}
					else
					{
						el.mslDisposalLandfillSpecified = true;
						el.mslDisposalLandfill = convertDecimal( reader["mslDisposalLandfill"] );
					}

					if ( reader["mslDisposalIncineration"] is DBNull )
					{
						el.mslDisposalIncinerationSpecified = false;
					}
					else
					{
						el.mslDisposalIncinerationSpecified = true;
						el.mslDisposalIncineration = convertDecimal( reader["mslDisposalIncineration"] );
					}

					if ( reader["mslDisposalOthers"] is DBNull )
					{
						el.mslDisposalOthersSpecified = false;
					}
					else
					{
						el.mslDisposalOthersSpecified = true;
						el.mslDisposalOthers = convertDecimal( reader["mslDisposalOthers"] );
					}

					// Strings need no flag, because a DBNull read with as gives null.
					el.mslRemarks = reader["mslRemarks"] as string;
					if ( reader["mslWWReusePerc"] is DBNull )
					{
						el.mslWWReusePercSpecified = false;
					}
					else
					{
						el.mslWWReusePercSpecified = true;
						el.mslWWReusePerc = long.Parse( reader["mslWWReusePerc"].ToString() );
					}
					if ( reader["mslWWReuseAgri"] is DBNull )
					{
						el.mslWWReuseAgriSpecified = false;
					}
					else
					{
						el.mslWWReuseAgriSpecified = true;
						el.mslWWReuseAgri = (bool)reader["mslWWReuseAgri"];
					}
					if ( reader["mslWWReuseInd"] is DBNull )
					{
						el.mslWWReuseIndSpecified = false;
					}
					else
					{
						el.mslWWReuseIndSpecified = true;
						el.mslWWReuseInd = (bool)reader["mslWWReuseInd"];
					}
					if ( reader["mslWWReuseOther"] is DBNull )
					{
						el.mslWWReuseOtherSpecified = false;
					}
					else
					{
						el.mslWWReuseOtherSpecified = true;
						el.mslWWReuseOther = (bool)reader["mslWWReuseOther"];
					}
					el.mslWWReuseExplain = reader["mslWWReuseExplain"] as string;

					list.Add( el );

					if ( checkFailed )
					{
						reportFail();
					}
					else
					{
						reportSuccess();
					}
				}
				catch ( Exception e )
				{
					logError( "Exception: " + e.ToString() );
					reportFail();
				}
			}
			reader.Close();
			// Only the first element is assigned; any further rows are still checked and reported
			// but are not exported.
			if ( list.Count > 0 )
				report.MSLevel = list.ToArray()[ 0 ];
			if ( exported < 1 )
			{
				logError( "No Memberstate Level Data Present" );
				reportFail();
			}
		}

		/// <summary>
		/// Inserts one row from a deserialized member-state-level element; a null or wrongly typed
		/// collection is logged and reported as one failure.
		/// </summary>
		public override void importXML( Object collection, DataRow repPeriod )
		{
			UWWTD_DataUWWTD_ReportMSLevel MSLevel = collection as UWWTD_DataUWWTD_ReportMSLevel;

			bool checkFailed = false;
			logInfo( "========================================================================" );
			logInfo( "  Importing Memberstate Level Data" );
			logInfo( "========================================================================" );

			if ( MSLevel == null )
			{
				logError( "No Memberstate Level Data available!!" );
				reportFail();
				return;
			}
			IDbCommand cmdInsert = this.CreateCommand();
			try
			{
				checkFailed = false;
				object value;
				foreach ( String fldName in mslFldNames )
				{
					if ( fldName.Equals( "repCode" ) || fldName.Equals( "exportDate" ) || fldName.Equals( "rptMStateKey" ) )
						continue;
					// Reads the public field with the listed name. When a matching Specified field
					// exists and is false, the value is treated as null, so the check sees unset
					// elements as absent. A name with no such field makes GetField return null and
					// the GetValue call throw, which the catch reports as a failure.
					value = MSLevel.GetType().GetField( fldName ).GetValue( MSLevel );
					if ( MSLevel.GetType().GetField( fldName + "Specified" ) != null )
					{
						var isSpecified = (Boolean)MSLevel.GetType().GetField( fldName + "Specified" ).GetValue( MSLevel );
						if ( !isSpecified )
							value = null;
					}
					if ( !checkQAACRule( value, fldName, repPeriod, true ) )
					{
						checkFailed = true;
					}
				}

				{
					// Parameters are set by position in CreateCommand order, with i moving on once
					// per column, so a missing or extra call shifts every later value. The first
					// two take the rptMState of the period's parent reporter row and the period's
					// repID.
					int i = 0;
					// "rptMStateKey"
					setParameterValue( cmdInsert, i++, repPeriod.GetParentRow("T_ReporterT_ReportPeriod")["rptMState"] );
					// "repCode",
					setParameterValue( cmdInsert, i++, repPeriod["repID"] );
					// "mslSludgeProduction"
					if ( MSLevel.mslSludgeProductionSpecified )
						setParameterValue( cmdInsert, i++, MSLevel.mslSludgeProduction );
					else
						setParameterValue( cmdInsert, i++, null );
					// "mslDischargePipelines",
					if ( MSLevel.mslDischargePipelinesSpecified )
						setParameterValue( cmdInsert, i++, MSLevel.mslDischargePipelines );
					else
						setParameterValue( cmdInsert, i++, null );
					// "mslDischargeShips"

					if ( MSLevel.mslDischargeShipsSpecified )
						setParameterValue( cmdInsert, i++, MSLevel.mslDischargeShips );
					else
						setParameterValue( cmdInsert, i++, null );
					//	 "mslDischargeOthers",
					if ( MSLevel.mslDischargeOthersSpecified )
						setParameterValue( cmdInsert, i++, MSLevel.mslDischargeOthers );
					else
						setParameterValue( cmdInsert, i++, null );
					// "mslReuseSoilAgriculture", 
					if ( MSLevel.mslReuseSoilAgricultureSpecified )
						setParameterValue( cmdInsert, i++, MSLevel.mslReuseSoilAgriculture );
					else
						setParameterValue( cmdInsert, i++, null );
					// "mslReuseOthers",
					if ( MSLevel.mslReuseOthersSpecified )
						setParameterValue( cmdInsert, i++, MSLevel.mslReuseOthers );
					else
						setParameterValue( cmdInsert, i++, null );
					// "mslDisposalLandfill",
					if ( MSLevel.mslDisposalLandfillSpecified )
						setParameterValue( cmdInsert, i++, MSLevel.mslDisposalLandfill );
					else
						setParameterValue( cmdInsert, i++, null );
					// "mslDisposalIncineration",
					if ( MSLevel.mslDisposalIncinerationSpecified )
						setParameterValue( cmdInsert, i++, MSLevel.mslDisposalIncineration );
					else
						setParameterValue( cmdInsert, i++, null );
					// "mslDisposalOthers",
					if ( MSLevel.mslDisposalOthersSpecified )
						setParameterValue( cmdInsert, i++, MSLevel.mslDisposalOthers );
					else
						setParameterValue( cmdInsert, i++, null );
					// "mslRemarks", 
					setParameterValue( cmdInsert, i++, MSLevel.mslRemarks );
					// "mslWWReusePerc",
					if ( MSLevel.mslWWReusePercSpecified )
						setParameterValue( cmdInsert, i++, MSLevel.mslWWReusePerc );
					else
						setParameterValue( cmdInsert, i++, null );
					// "mslWWReuseAgri"

					if ( MSLevel.mslWWReuseAgriSpecified )
						setParameterValue( cmdInsert, i++, MSLevel.mslWWReuseAgri );
					else
						setParameterValue( cmdInsert, i++, null );
					// "mslWWReuseInd"
					if ( MSLevel.mslWWReuseIndSpecified )
						setParameterValue( cmdInsert, i++, MSLevel.mslWWReuseInd );
					else
						setParameterValue( cmdInsert, i++, null );
					// "mslWWReuseOther",
					if ( MSLevel.mslWWReuseOtherSpecified )
						setParameterValue( cmdInsert, i++, MSLevel.mslWWReuseOther );
					else
						setParameterValue( cmdInsert, i++, null );
					// "mslWWReuseExplain"
					setParameterValue( cmdInsert, i++, MSLevel.mslWWReuseExplain );

					// One element gives exactly one INSERT; rows that fail the check are still
					// inserted and then reported as failures.
					cmdInsert.ExecuteNonQuery();

					if ( !checkFailed )
					{
						reportSuccess();
					}
					else
					{
						reportFail();
					}
				}
			}
			catch ( Exception ex )
			{
				logError( "Exception: " + ex.Message + ";" );
				reportFail();
			}
		}

		/// <summary>
		/// Only mslSludgeProduction is examined, and only to log an info message when
		/// checkOptionalPresence returns false. success stays true in this override, so it never
		/// sets a caller's checkFailed flag.
		/// </summary>
		public override bool checkQAACRule( object value, string fieldName, DataRow repPeriod, bool isImport, string lineInfo = null )
		{
			var success = true;
			var errMess = "";
			var infoMess = "";

			switch ( fieldName )
			{
				case "mslSludgeProduction":
					if ( !checkOptionalPresence( value, fieldName, ref infoMess ) )
						infoMess = fieldName + " is not present";
					break;
			}
			if ( !success )
			{
				if ( lineInfo != null )
					errMess = lineInfo + " - " + errMess;
				this.logError( errMess );
			}
			// When lineInfo is given it prefixes the message, for example "line: 7 -
			// mslSludgeProduction is not present".
			if ( infoMess.Length > 0 )
			{
				if ( lineInfo != null )
					infoMess = lineInfo + " - " + infoMess;
				this.logInfo( infoMess );
			}
			return success;
		}
	}
}
