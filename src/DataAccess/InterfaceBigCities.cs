/*
 * Copies big-city discharger records between the T_BigCity table and the UWWTD XML report for one
 * report period. On export, it reads the rows whose country code matches the reporter's
 * member-state key. It checks each field with checkQAACRule, builds report objects and counts each
 * row as a success or a failure. On import, it inserts each XML entry unless a row with the same
 * city ID and country code already exists. All commands run on the connection and transaction
 * passed to the constructor.
 */
using System;
using System.Data;
using System.IO;
using at.zenterix.uwwtd2008.xml;
using System.Collections.Generic;

namespace at.zenterix.uwwtd2008.DataAccess
{
	internal class InterfaceBigCities: InterfaceBase
	{
		public InterfaceBigCities(IDbConnection conn,IDbTransaction trans,DataFormatConverter conv) : 
			base(conn,trans,conv)
		{
		}

		#region private

		/// <summary>
		/// The SQL uses positional ? placeholders, so the parameters must be added in column order;
		/// importXML fills them by index 0, 1 and 2.
		/// </summary>
		private IDbCommand CreateInsertBigCityCommand()
		{
			string sql = @"INSERT INTO T_BigCity (bigCityID, bigCountryCode, bigCity) " +
				"VALUES (?, ?, ?);";
			
			IDbCommand cmd = dataFactory.CreateCommand(sql,conn,trans);
			
			cmd.Parameters.Add(dataFactory.CreateParameter("@bigCityID",DbType.String,32,"bigCityID",null)); 
			cmd.Parameters.Add(dataFactory.CreateParameter("@bigCountryCode",DbType.String,4,"bigCountryCode",null)); 
			cmd.Parameters.Add(dataFactory.CreateParameter("@bigCity",DbType.String,255,"bigCity",null)); 
			
			return cmd;        
		}

		
		#endregion

		/// <summary>
		/// Text import and export do nothing for big cities; only the XML methods move data.
		/// </summary>
		public override void importData(StreamReader rdr, DataRow repPeriod)
		{
		}

		public override void exportData(System.IO.StreamWriter wr, System.Data.DataRow repPeriod)
		{
		}

		public override void exportXML(UWWTD_DataUWWTD_Report report, System.Data.DataRow repPeriod)
		{
			List<UWWTD_DataUWWTD_ReportBigCityDischarger> lst = new List<UWWTD_DataUWWTD_ReportBigCityDischarger>();
			IDbCommand cmd = dataFactory.CreateCommand(@"SELECT bigCityID, bigCountryCode, " +
				"bigCity FROM T_BigCity WHERE bigCountryCode = ?;", conn, trans);
			IDataParameter countryCode = dataFactory.CreateParameter("@bigCountryCode", DbType.String, 32, "bigCountryCode", null);
			cmd.Parameters.Add(countryCode);

			logInfo("========================================================================");
			logInfo("  Exporting BigCityDischargers for ReportPeriod " + repPeriod["repCode"]);
			logInfo("========================================================================");
			// The country filter comes from the parent reporter row's rptMStateKey, reached
			// through the T_ReporterT_ReportPeriod relation.
			setParameterValue(cmd, "@bigCountryCode", repPeriod.GetParentRow("T_ReporterT_ReportPeriod")["rptMStateKey"]);
			IDataReader rdr = cmd.ExecuteReader();
			while (rdr.Read())
			{
				bool dataError = false;

				try
				{
					// Every field is checked even after one fails, so each problem gets its own
					// logged message.
					foreach (string s in new string[] { 
						"bigCityID", 
						"bigCountryCode", 
						"bigCity" })
					{
						if (checkQAACRule(rdr[s], s,repPeriod, false, null) == false)
						{
							dataError = true;
						}
					}

					{ 
					// The record is added to the report even when a field failed the check;
					// dataError only decides which counter is updated.
					UWWTD_DataUWWTD_ReportBigCityDischarger bigCityDischarger = 
								new UWWTD_DataUWWTD_ReportBigCityDischarger();

						bigCityDischarger.bigCityID = rdr["bigCityID"] as string; 
						bigCityDischarger.bigCountryCode = rdr["bigCountryCode"] as string; 
						bigCityDischarger.bigCity = rdr["bigCity"] as string; 

						lst.Add(bigCityDischarger);

						if(dataError)
						{
							this.reportFail();
						}
						else
						{
							this.reportSuccess();
						}
					}
				}
				catch (Exception ex)
				{
						logError("Exception: " + ex.ToString());
						this.reportFail();
				}
			}
			rdr.Close();
			cmd.Dispose();
			// This replaces any array already assigned to BigCityDischargers with the rows read
			// here.
			report.BigCityDischargers = lst.ToArray();
		}

		public override void importXML(object collection, DataRow repPeriod)
		{
			IDbCommand insertCmd = CreateInsertBigCityCommand();
			IDbCommand existCmd = dataFactory.CreateCommand("SELECT COUNT(bigID) FROM T_BIGCITY WHERE bigCityID = ? and bigCountryCode = ?;",conn,trans);
			existCmd.Parameters.Add(dataFactory.CreateParameter("@bigCityID",DbType.String,32,"bigCityID",null)); 
			existCmd.Parameters.Add(dataFactory.CreateParameter("@bigCountryCode",DbType.String,4,"bigCountryCode",null)); 

			logInfo("========================================================================");
			logInfo("  Importing BigCityDischargers for ReportPeriod " + repPeriod["repCode"]);
			logInfo("========================================================================");
			UWWTD_DataUWWTD_ReportBigCityDischarger[] data = collection as UWWTD_DataUWWTD_ReportBigCityDischarger[];
			foreach (UWWTD_DataUWWTD_ReportBigCityDischarger bigCityDischarger in data)
			{
				setParameterValue(existCmd, 0, bigCityDischarger.bigCityID);
				setParameterValue(existCmd, 1, bigCityDischarger.bigCountryCode);
				// An entry is inserted only when no row has the same city ID and country code, so
				// entries already in the table are skipped.
				if (UWWXMLWriter.convertInt64(existCmd.ExecuteScalar()) < 1)
				{
					setParameterValue(insertCmd,0,bigCityDischarger.bigCityID);
					setParameterValue(insertCmd,1,bigCityDischarger.bigCountryCode);
					setParameterValue(insertCmd,2,bigCityDischarger.bigCity);
					insertCmd.ExecuteNonQuery();
				}
			}
			insertCmd.Dispose();
			existCmd.Dispose();
		}

		/// <summary>
		/// A field name not handled by the switch returns true without logging anything.
		/// </summary>
		public override bool checkQAACRule(object value, string fieldName, DataRow repPeriod, bool isImport, string lineInfo)
		{
			bool retVal = true;
			string m = "";
			string temp = "";

			switch (fieldName)
			{
				case "bigCityID":
					if (checkFieldMandatoryPresence(value, fieldName, ref m) == false)
					{
						retVal = false;
						break;
					}

					// The expected prefix is the lovKey of the reporter's parent list-of-values
					// row; for example, with lovKey "AT", "AT123" passes and "DE123" fails.
					temp = repPeriod.GetParentRow("T_ReporterT_ReportPeriod").
						GetParentRow("T_Lov_T_Reporter")["lovKey"] as string;

					if ((value as string).StartsWith(temp) == false)
					{
						retVal = false;
						m = fieldName + " (" + value + ") does not start with "+ temp;
					}
					break;

				case "bigCountryCode":
					if (checkFieldMandatoryPresence(value, fieldName, ref m) == false)
					{
						retVal = false;
						break;
					}

					temp = repPeriod.GetParentRow("T_ReporterT_ReportPeriod").
						GetParentRow("T_Lov_T_Reporter")["lovKey"] as string;

					// The country code must match lovKey exactly, not just begin with it.
					if ((value as string).Equals(temp) == false)
					{
						retVal = false;
						m = fieldName + " (" + value + ") does not start with "+ temp;
					}
					break;

				case "bigCity":
					if (checkFieldMandatoryPresence(value, fieldName, ref m) == false)
					{
						retVal = false;
					}
					break;

			}

			if ( retVal == false)
			{
				// When lineInfo is given, it is put in front of the message so the failing input
				// line can be located.
				if (lineInfo != null)
				{
					m = lineInfo + " - " + m;
				}
				logError(m);
			}

			return retVal;
		}


	}
}
