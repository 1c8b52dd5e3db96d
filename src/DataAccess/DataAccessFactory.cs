using System;
using System.Data;
using System.Diagnostics;
using System.Configuration;
using System.Data.SqlTypes;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Text;
using at.zenterix.uwwtd2008.Items;
using Exception = System.Exception;
using System.Data.Common;
using System.Globalization;
using System.Configuration;

namespace at.zenterix.uwwtd2008.DataAccess
{
	/// <summary>
	/// Summary description for DataAccessFactory.
	/// </summary>
	public class DataAccessFactory
	{
		private static DataAccessFactory instance = null;


		public const string TNAME_NUTSREP = "nutsrep";
		public const string TNAME_NUTS = "nuts";
		public const string TNAME_LOV = "lov";
		public const string TNAME_DATAFIELDS = "datafields";
		public const string TNAME_BIGCITIES = "bigcities";


		private static System.Globalization.CultureInfo cultureInfo =
			System.Globalization.CultureInfo.GetCultureInfo("en-US");

		private System.Data.DataSet dsReporters;

		private System.Data.DataSet commonDataSet = new System.Data.DataSet();

		// Enhancement 4.1.2005 - configarable Database connection object
		private DataConnectionType mType;

		// connectionString
		private string mConnectionString;


		private ReportPeriod currentReportPeriod = null;

		/// <summary>
		/// creates a new Data Access Factory.
		/// </summary>
		private DataAccessFactory()
		{


			// Instantiate the Configuration You need to use
			// System.Configuration.dll 
			Configuration AppConfiguration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

			// Get settings from application configuration
			ConnectionStringSettings connectionStringSettings = AppConfiguration.ConnectionStrings.ConnectionStrings["at.zenterix.uwwtd2008.Properties.Settings.Uwwtd2009ConnectionString"];

			// If the named connection string is missing, a Jet file next to the executable is
			// used. A provider other than OleDb or Odbc leaves mType at its default value, and
			// every factory method then throws.
			if (connectionStringSettings != null)
			{
				if (connectionStringSettings.ProviderName.Equals("System.Data.OleDb"))
				{
					this.mType = DataConnectionType.oledb;
				}
				if (connectionStringSettings.ProviderName.Equals("System.Data.Odbc"))
				{
					this.mType = DataConnectionType.odbc;
				}
				this.mConnectionString = connectionStringSettings.ConnectionString;
			}
			else
			{
				this.mType = DataConnectionType.oledb;
				this.mConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=.\\Uwwtd2009.mdb";
				
			}

			// This runs once, when the singleton is created. An exception of initReporters, such as
			// a database that cannot be reached, reaches the caller.
			this.initReporters();

		}

		/// <summary>
		/// parses the object to a decimal value. The input value
		/// can be <code>null</code>, <code>DBNull</code>, a <code>String</code>
		/// or a numeric type.
		/// </summary>
		/// <param name="objValue"> the <code>Object</code> to be converted to a decimal.</param>
		/// <returns></returns>
		public static object parseDBDecimal(object objValue)
		{
			if (objValue == null)
			{
				return null;
			}
			if (objValue is DBNull)
			{
				return null;
			}
			if (objValue is decimal)
			{
				return (decimal)objValue;
			}
			if (objValue is string)
			{
				// Strings are parsed with the en-US format, so "1234.5" gives 1234.5 and "1,5"
				// gives 15. Other types use the current culture.
				return decimal.Parse(objValue.ToString(), cultureInfo.NumberFormat);
			}
			return decimal.Parse(objValue.ToString());
		}

		public static string toDBDecimal(object value)
		{
			if (value == null)
			{
				return null;
			}
			if (value is DBNull)
			{
				return null;
			}
			// The value is written with the en-US format, as 12.5m becomes "12.5". A value that is
			// not a decimal throws InvalidCastException.
			return ((decimal)value).ToString(cultureInfo.NumberFormat);
		}

		/// <summary>
		/// This methods initializes the reporter dataset. this data set
		/// is used for the selection of the reporter.
		/// </summary>
		public void initReporters()
		{
			try
			{
				IDbConnection cnt = GetConnection();
				try
				{
					this.dsReporters = new System.Data.DataSet();

					// Only T_Reporter is read-only. The other three adapters get generated insert,
					// update and delete commands, which needs the open connection here to read the
					// schema.
					IDbDataAdapter da = CreateDataAdapter(CreateCommand("Select * from T_Reporter", cnt));
					IDbDataAdapter daPeriods = CreateFullDataAdapter(CreateCommand("select * from T_ReportPeriod", cnt));

					IDbDataAdapter daContacts = CreateFullDataAdapter(CreateCommand("select * from T_Contact", cnt));
					IDbDataAdapter daLov = CreateFullDataAdapter(CreateCommand("select * from T_LOV where lovName='MS'", cnt));

					FillDataAdapter(da, this.dsReporters, "T_Reporter");
					FillDataAdapter(daPeriods, this.dsReporters, "T_ReportPeriod");
					FillDataAdapter(daContacts, this.dsReporters, "T_Contact");
					FillDataAdapter(daLov, this.dsReporters, "T_Lov");

					// The relations are checked before they are added because initReporters can
					// run again on the same DataSet object.
					if (!this.dsReporters.Relations.Contains("T_ReporterT_ReportPeriod"))
					{
						this.dsReporters.Relations.Add("T_ReporterT_ReportPeriod", this.dsReporters.Tables["T_Reporter"].Columns["rptID"], this.dsReporters.Tables["T_ReportPeriod"].Columns["rptID"]);
					}

					if (!this.dsReporters.Relations.Contains("T_ReportPeriodT_Contact"))
					{
						this.dsReporters.Relations.Add("T_ReportPeriodT_Contact", this.dsReporters.Tables["T_ReportPeriod"].Columns["repID"], this.dsReporters.Tables["T_Contact"].Columns["repID"]);
					}

					if (!this.dsReporters.Relations.Contains("T_Lov_T_Reporter"))
					{
						// rptMState refers to a lovID in the T_Lov rows whose lovName is 'MS'. A
						// reporter whose state is not among those rows makes the fill fail.
						this.dsReporters.Relations.Add("T_Lov_T_Reporter", this.dsReporters.Tables["T_Lov"].Columns["lovID"], this.dsReporters.Tables["T_Reporter"].Columns["rptMState"]);
					}
				}
				finally
				{
					cnt.Close();
				}



			}
			catch (Exception)
			{
				throw;
			}
		}

		#region get Singeltone instance
		public static DataAccessFactory Instance
		{
			get
			{
				// This is a lazy singleton with no locking. Two threads that reach it first could
				// each build an instance.
				if (DataAccessFactory.instance == null)
				{
					DataAccessFactory.instance = new DataAccessFactory();
				}
				return DataAccessFactory.instance;
			}
		}
		#endregion

		#region get OleDbConnection
		public IDbConnection GetConnection()
		{
			IDbConnection cnt = null;
			switch (this.mType)
			{
				case DataConnectionType.oledb:
					cnt = new OleDbConnection(this.mConnectionString);
					break;
				case DataConnectionType.odbc:
					cnt = new System.Data.Odbc.OdbcConnection(this.mConnectionString);
					break;
				default:
					throw new System.ArgumentException("Connection Type is not set!");
			}
			// The connection is returned already open. The caller owns it and must close it.
			cnt.Open();
			return cnt;
		}
		#endregion

		/// <summary>
		/// Create a <code>IDbCommand</code> with
		/// no transaction () for the specified connection. the command is
		/// not assiciated to this transaction. Beaware that if the connection is 
		/// terminated while this command is executed, then the command is
		/// compromised
		/// </summary>
		/// <param name="strCommand"></param>
		/// <param name="conn"> a live connection object</param>
		/// <returns>new dBCommand</returns>
		/// 
		public IDbCommand CreateCommand(string strCommand, IDbConnection conn)
		{
			IDbCommand cmd = this.CreateCommand(strCommand, conn, null);
			return cmd;
		}

		/// <summary>
		/// given a valid connection, a new command is returned for the
		/// given transaction
		/// </summary>
		/// <param name="strCommand">the sql command</param>
		/// <param name="conn">the connection</param>
		/// <returns>a valid and ready to use <code>OleDbCommand</code></returns>
		/// 
		public IDbCommand CreateCommand(string strCommand, IDbConnection conn, IDbTransaction trans)
		{
			IDbCommand cmd = null;
			switch (this.mType)
			{
				case DataConnectionType.oledb:
					cmd = new OleDbCommand(strCommand, (OleDbConnection)conn, (OleDbTransaction)trans);
					break;
				case DataConnectionType.odbc:
					cmd = new System.Data.Odbc.OdbcCommand(strCommand, (System.Data.Odbc.OdbcConnection)conn, (System.Data.Odbc.OdbcTransaction)trans);
					break;
				default:
					throw new System.ArgumentException("Connection Type is not set!");
			}
			return cmd;
		}

		public IDbDataParameter CreateParameter(string strName, DbType type, int size, string column, object value)
		{
			IDbDataParameter param = null;

			switch (this.mType)
			{
				case DataConnectionType.oledb:
					param = new OleDbParameter(strName, DBNull.Value);
					param.DbType = type;
					param.SourceColumn = column;
					param.Size = size;
					if (value == null)
					{
						value = DBNull.Value;
					}
					param.Value = value;
					break;
				case DataConnectionType.odbc:
					param = new System.Data.Odbc.OdbcParameter(strName, DBNull.Value);
					// A Date parameter is stored without its time part, but the data adapters of the
					// screens find a row by its dates written as date and time: dates are written so.
					param.DbType = type == DbType.Date ? DbType.DateTime : type;
					param.SourceColumn = column;
					param.Size = size;
					if (value == null)
					{
						value = DBNull.Value;
					}
					param.Value = value;
					break;
				default:
					throw new System.ArgumentException("Connection Type is not set!");
			}
			return param;
		}

		/// <summary>
		/// Return a new OledbCommandBuilder for the given <code>OleDbDataAdapter</code>
		/// </summary>
		/// <param name="dataAdapter"></param>
		/// <returns></returns>
		public System.Data.Common.DbCommandBuilder CreateCommandBuilder(IDbDataAdapter dataAdapter)
		{
			switch (this.mType)
			{
				case DataConnectionType.oledb:
					return new System.Data.OleDb.OleDbCommandBuilder((OleDbDataAdapter)dataAdapter);
				case DataConnectionType.odbc:
					return new System.Data.Odbc.OdbcCommandBuilder((System.Data.Odbc.OdbcDataAdapter)dataAdapter);
				default:
					throw new System.ArgumentException("Connection Type is not set!");
			}
		}

		/// <summary>
		/// creates a new dataadapter using the given OledbCommand.
		/// also missint Schema Handling and MissingMsapping are set
		/// </summary>
		/// <param name="cmd"></param>
		/// <returns></returns>
		public IDbDataAdapter CreateDataAdapter(IDbCommand cmd)
		{
			IDbDataAdapter da = null;

			switch (this.mType)
			{
				case DataConnectionType.oledb:
					da = new OleDbDataAdapter((OleDbCommand)cmd);
					break;
				case DataConnectionType.odbc:
					da = new System.Data.Odbc.OdbcDataAdapter((System.Data.Odbc.OdbcCommand)cmd);
					break;
				default:
					throw new System.ArgumentException("Connection Type is not set!");
			}

			// AddWithKey loads primary keys, so Rows.Find works on the filled tables, and the
			// command builder needs those keys.
			da.MissingSchemaAction = MissingSchemaAction.AddWithKey;
			da.MissingMappingAction = MissingMappingAction.Passthrough;
			return da;
		}

		/// <summary>
		/// Return a new dataadapter that is fully configured to update
		///  all fields of the datarow
		/// </summary>
		/// <param name="cmd"></param>
		/// <returns></returns>
		public IDbDataAdapter CreateFullDataAdapter(IDbCommand cmd)
		{
			IDbDataAdapter da = this.CreateDataAdapter(cmd);
			System.Data.Common.DbCommandBuilder cmdBuilder = this.CreateCommandBuilder(da);
			// SetAllValues makes the UPDATE write every column, not only the changed ones. The
			// Get...Command overloads that name parameters after the columns fail on Mono's ODBC
			// builder, and ODBC markers are positional anyway, so the plain overloads are used.
			cmdBuilder.SetAllValues = true;

			da.InsertCommand = cmdBuilder.GetInsertCommand();
			// The generated commands are given the SELECT command's connection and transaction
			// again, so updates run on the same connection as the select.
			da.InsertCommand.Connection = cmd.Connection;
			da.InsertCommand.Transaction = cmd.Transaction;

			da.UpdateCommand = cmdBuilder.GetUpdateCommand();
			da.UpdateCommand.Connection = cmd.Connection;
			da.UpdateCommand.Transaction = cmd.Transaction;

			da.DeleteCommand = cmdBuilder.GetDeleteCommand();
			da.DeleteCommand.Connection = cmd.Connection;
			da.DeleteCommand.Transaction = cmd.Transaction;
			return da;
		}

		/// <summary>
		/// fill the given dataset with the selected table. The
		/// table is assigned to the sysetm name tableName.
		/// </summary>
		/// <param name="adapter"></param>
		/// <param name="ds"></param>
		/// <param name="tableName"></param>
		public void FillDataAdapter(IDbDataAdapter adapter, System.Data.DataSet ds, string tableName)
		{
			// Constraints are switched off while a table is cleared and refilled, because rows can
			// briefly break the relations added in initReporters. The previous setting is always
			// restored in the finally block, even when Fill throws.
			bool tmp = ds.EnforceConstraints;
			ds.EnforceConstraints = false;

			try
			{
				// An existing table is cleared before the fill, so a repeated call replaces its
				// rows and does not append duplicates.
				if (ds.Tables.Contains(tableName))
				{
					ds.Tables[tableName].Clear();
				}
				if (adapter is OleDbDataAdapter)
				{
					((OleDbDataAdapter)adapter).Fill(ds, tableName);
				}
				else if (adapter is System.Data.Odbc.OdbcDataAdapter)
				{
					((System.Data.Odbc.OdbcDataAdapter)adapter).Fill(ds, tableName);
				}
			}
			finally
			{
				ds.EnforceConstraints = tmp;
			}
		}


		/// <summary>
		/// updates the given dataset within the database
		/// </summary>
		/// <param name="adapter"></param>
		/// <param name="ds"></param>
		/// <param name="tableName"></param>
		public void UpdateDataAdapter(IDbDataAdapter adapter, System.Data.DataSet ds, string tableName)
		{
			try
			{
				if (adapter is OleDbDataAdapter)
				{
					((OleDbDataAdapter)adapter).Update(ds, tableName);
					// AcceptChanges runs only after a successful Update. A concurrency conflict is
					// logged and thrown on, and the rows stay modified.
					ds.Tables[tableName].AcceptChanges();
				}
				else if (adapter is System.Data.Odbc.OdbcDataAdapter)
				{
					((System.Data.Odbc.OdbcDataAdapter)adapter).Update(ds, tableName);
					ds.Tables[tableName].AcceptChanges();
				}
			}
			catch (System.Data.DBConcurrencyException ex)
			{
				System.Diagnostics.EventLog.WriteEntry("UWWTD2008",
					"Exception while saving: " + ex.Message,
					System.Diagnostics.EventLogEntryType.Warning, 0, 0, Encoding.ASCII.GetBytes(ex.StackTrace));
				throw;
			}
		}

		/// <summary>
		/// udpates the given dataset but only the rows that have
		/// the given rowstate
		/// </summary>
		/// <param name="adapter"></param>
		/// <param name="ds"></param>
		/// <param name="tableName"></param>
		public void UpdateDataAdapter(IDbDataAdapter adapter, System.Data.DataSet ds, string tableName, DataViewRowState rowState)
		{
			// Only the rows in the given state are sent, for example deletes before inserts when
			// the order matters. AcceptChanges is not called here.
			if (adapter is OleDbDataAdapter)
			{
				((OleDbDataAdapter)adapter).Update(ds.Tables[tableName].Select("", "", rowState));
			}
			else if (adapter is System.Data.Odbc.OdbcDataAdapter)
			{
				((System.Data.Odbc.OdbcDataAdapter)adapter).Update(ds.Tables[tableName].Select("", "", rowState));
			}
		}



		public System.Data.DataSet getReporterDataSet()
		{
			return this.dsReporters;
		}

		/// <summary>
		/// Gets the Reporter Id for the report code
		/// </summary>
		/// <param name="repCode"></param>
		/// <returns></returns>
		public object getRepIDforReportCode(string repCode)
		{
			// When more than one period has the same repCode, the first match wins. No match gives
			// null, whereas getNUTSIdForNUTSCode gives DBNull.
			System.Data.DataRow[] r = this.dsReporters.Tables["T_ReportPeriod"].Select("repCode = '" + repCode + "'");
			if (r.Length < 1)
			{
				return null;
			}
			return r[0]["repID"];

		}

		/// <summary>
		/// Get the reportperiod for the given id
		/// </summary>
		/// <param name="repID"></param>
		/// <returns></returns>
		public System.Data.DataRow getRepPeridodforRepID(object repID)
		{
			return this.dsReporters.Tables["T_ReportPeriod"].Rows.Find(repID);
		}

		public void setCurrentReportPeriod(ReportPeriod period)
		{
			// The cached lookup tables are dropped only when the period changes, or when either
			// period is null. Setting the same repID again keeps the cache, so big cities, NUTS
			// and LOV data are not queried again.
			if (period == null || this.currentReportPeriod == null || this.currentReportPeriod.RepID != period.RepID)
			{
				this.currentReportPeriod = period;
				// This is a new DataSet, not a cleared one, so DataTables returned earlier keep
				// their old rows and are not part of the new cache.
				this.commonDataSet = new System.Data.DataSet();
			}
		}

		public System.Data.DataTable getBigCitiesForCurrentReporter()
		{
			if (this.commonDataSet == null || this.currentReportPeriod == null)
			{
				throw new System.ArgumentException("The current Reporter cannot be used. Please select a reporter first");
			}

			if (!this.commonDataSet.Tables.Contains(TNAME_BIGCITIES))
			{
				IDbConnection cnt = this.GetConnection();
				try
				{
					IDbCommand cmdBigCities = this.CreateCommand("Select bigID, bigCity from T_BigCity WHERE bigCountryCode = ?", cnt);
					// The OLE DB and ODBC commands built here use positional "?" markers, so
					// parameters bind in the order they are added. The parameter name is not used
					// to match them.
					cmdBigCities.Parameters.Add(this.CreateParameter("bigCountryCode", DbType.String, 255, null, currentReportPeriod.Reporter.State.Key));
					this.FillDataAdapter(this.CreateDataAdapter(cmdBigCities), this.commonDataSet, TNAME_BIGCITIES);

					this.commonDataSet.Tables[TNAME_BIGCITIES].Columns["bigID"].AllowDBNull = true;
					System.Data.DataRow r = this.commonDataSet.Tables[TNAME_BIGCITIES].NewRow();
					r["bigCity"] = "<none>";
					r["bigID"] = System.DBNull.Value;
					this.commonDataSet.Tables[TNAME_BIGCITIES].Rows.InsertAt(r, 0);

					this.commonDataSet.Tables[TNAME_BIGCITIES].AcceptChanges();
				}
				finally
				{
					cnt.Close();
				}
			}
			return commonDataSet.Tables[TNAME_BIGCITIES];
		}

		public System.Data.DataTable getNUTSTableForCurrentReporter()
		{

			if (this.commonDataSet == null || this.currentReportPeriod == null)
			{
				throw new System.ArgumentException("The current Reporter cannot be used. Please select a reporter first");
			}

			if (!this.commonDataSet.Tables.Contains(TNAME_NUTSREP))
			{
				IDbConnection cnt = this.GetConnection();
				try
				{
					IDbCommand cmdNuts = this.CreateCommand("select nutID, nutNUTS, nutRegion from T_NUTS where nutCountryCode = ?", cnt);
					cmdNuts.Parameters.Add(this.CreateParameter("nutCountryCode", DbType.String, 255, null, currentReportPeriod.Reporter.State.Key));
					this.FillDataAdapter(this.CreateDataAdapter(cmdNuts), this.commonDataSet, TNAME_NUTSREP);
				}
				finally
				{
					cnt.Close();
				}
			}
			return this.commonDataSet.Tables[TNAME_NUTSREP];
		}

		public System.Data.DataTable getNutsTable()
		{
			// This table holds the NUTS rows of every country, unlike the per-reporter NUTSREP
			// table. It also lives in commonDataSet, so a change of period reloads it.
			if (!this.commonDataSet.Tables.Contains(TNAME_NUTS))
			{
				IDbConnection cnt = this.GetConnection();
				try
				{
					this.FillDataAdapter(this.CreateDataAdapter(
						this.CreateCommand("select * from T_NUTS", cnt)), this.commonDataSet, TNAME_NUTS);

				}
				finally
				{
					cnt.Close();
				}
			}
			return this.commonDataSet.Tables[TNAME_NUTS];
		}



		public object getNUTSIdForNUTSCode(string nutsCode)
		{
			System.Data.DataRow[] r = this.getNutsTable().Select("nutNUTS = '" + nutsCode + "'");
			if (r.Length < 1)
			{
				// DBNull is returned and not null, so the result can be written straight into a
				// DataRow column.
				return System.DBNull.Value;
			}
			return r[0]["nutID"];
		}

		public string getNutsCode(object nutsID)
		{
			if (nutsID == null || nutsID is System.DBNull)
			{
				return "";
			}
			// Find depends on the primary key that AddWithKey loaded for T_NUTS. An id that is not
			// in the table makes the indexer throw NullReferenceException.
			return this.getNutsTable().Rows.Find(nutsID)["nutNUTS"] as string;
		}

		public System.Data.DataTable getLOVTable()
		{

			if (this.commonDataSet == null)
			{
				throw new System.ArgumentException("The current Reporter cannot be used. Please select a reporter first");
			}

			if (!this.commonDataSet.Tables.Contains(TNAME_LOV))
			{
				IDbConnection cnt = this.GetConnection();
				try
				{
					this.FillDataAdapter(this.CreateDataAdapter(
						this.CreateCommand("select * from T_LOV", cnt)), this.commonDataSet, TNAME_LOV);
					// The first LOV column is made nullable and not auto-incrementing, so rows
					// from NewRow can stay empty, for example the blank rows returned by
					// getLovRowByID and getLovRowByKey.
					this.commonDataSet.Tables[TNAME_LOV].Columns[0].AllowDBNull = true;
					this.commonDataSet.Tables[TNAME_LOV].Columns[0].AutoIncrement = false;
				}
				finally
				{
					cnt.Close();
				}
			}
			return commonDataSet.Tables[TNAME_LOV];
		}

		public System.Data.DataTable getDATAFieldsTable()
		{

			if (this.commonDataSet == null)
			{
				throw new System.ArgumentException("The current Reporter cannot be used. Please select a reporter first");
			}

			if (!this.commonDataSet.Tables.Contains(TNAME_DATAFIELDS))
			{
				IDbConnection cnt = this.GetConnection();
				try
				{
					this.FillDataAdapter(this.CreateDataAdapter(
						this.CreateCommand("select * from T_DATAFIELDS", cnt)), this.commonDataSet, TNAME_DATAFIELDS);
				}
				finally
				{
					cnt.Close();
				}
			}
			return commonDataSet.Tables[TNAME_DATAFIELDS];
		}

		public System.Data.DataTable getYNLovValues()
		{
			return this.getLovValuesByKey("YN");
		}

		public System.Data.DataTable getCOLLDETLovValues()
		{
			return this.getLovValuesByKey("COLLDET");
		}

		public System.Data.DataTable getPASSLovValues()
		{
			return this.getLovValuesByKey("PASS");
		}
		public System.Data.DataTable getRATYPLovValues()
		{
			return this.getLovValuesByKey("RATYP");
		}

		public System.Data.DataTable getLOADDETValues()
		{
			return this.getLovValuesByKey("LOADDET");
		}

		public System.Data.DataTable getUWWTPCONNValues()
		{
			return this.getLovValuesByKey("UWWTP");
		}

		public System.Data.DataTable getRATYPValues()
		{
			System.Data.DataTable tab = this.getLovValuesByKey("RATYP");
			return tab;
		}


		public System.Data.DataTable getCOLLDETLovValuesNullable()
		{
			System.Data.DataTable tab = this.getLovValuesByKey("COLLDET");
			tab.Columns["lovID"].AllowDBNull = true;
			System.Data.DataRow row = tab.NewRow();
			row["lovID"] = System.DBNull.Value;
			row["lovName"] = "COLLDET";
			row["lovWert"] = "<none>";
			tab.Rows.InsertAt(row, 0);
			return tab;

		}

		public System.Data.DataTable getLovValuesByKey(string key)
		{
			System.Data.DataTable allLOV = this.getLOVTable();
			// Rows are copied in descending lovID order. The key is placed in the filter text as
			// it stands, so a key that contains a quote breaks the expression.
			System.Data.DataRow[] rows = allLOV.Select("lovName = '" + key + "'", "lovID DESC");
			System.Data.DataTable result = new DataTable();
			foreach (DataColumn col in allLOV.Columns)
			{
				// Only column names, types and expressions are copied. The result has no primary
				// key, so Rows.Find cannot be used on it.
				result.Columns.Add(col.ColumnName, col.DataType, col.Expression);
			}
			foreach (DataRow r in rows)
			{
				result.Rows.Add(r.ItemArray);
			}
			return result;
		}

		public DataView getLovViewByKey(string name)
		{
			
			DataView view = new DataView(this.getLOVTable());
			view.RowFilter = "lovName = '" + name + "'";
			return view;
		}

		public System.Data.DataRow getLovRowByID(object lovID)
		{
			System.Data.DataRow r = this.getLOVTable().Rows.Find(lovID);
			// An unknown id gives a new detached row with empty values and never null, so callers
			// can read columns without a null check.
			if(r == null) r = this.getLOVTable().NewRow();
			return r;
		}

		public System.Data.DataRow getLovRowByKey(string name, string key)
		{

			if (key == null)
			{
				// A null key also gives a detached empty row and no lookup. More than one match
				// for a name and key pair is an error, because the pair is meant to be unique.
				return this.getLOVTable().NewRow();
			}

			DataView view = new DataView(this.getLOVTable());
			view.RowFilter = "lovName = '" + name + "' and lovKey = '" + key + "'";
			if (view.Count < 1)
			{
				return this.getLOVTable().NewRow();
			}
			if (view.Count > 1)
			{
				throw new InvalidOperationException("Query returned more than one row");
			}
			return view[0].Row;
		}

		public DataView getLovSTAT()
		{
			return getLovViewByKey("STAT");
		}

		#region Old/New RA-Dec Mapping


		/// <summary>
		/// The old codes 1 to 6 map to 0, 1, 2, 12, 20 and 28. Unknown codes give 0, which is the
		/// same as old code 1.
		/// </summary>
		public static int oldRATypToNew(int oldRAType)
		{
			int retVal;
			switch (oldRAType)
			{
				case 1: retVal = 0; break;
				case 2: retVal = 1; break;
				case 3: retVal = 2; break;
				case 4: retVal = 12; break;
				case 5: retVal = 20; break;
				case 6: retVal = 28; break;
				default: retVal = 0; break;
			}
			return retVal;
		}

		/// <summary>
		/// Maps the provided new RA-type to the old RA-type
		/// </summary>
		/// <param name="newRAType"></param>
		/// <returns></returns>
		public static int newRATypToOld(int newRAType)
		{
			int retVal;
			switch (newRAType)
			{
				case 0: retVal = 1; break;
				case 1: retVal = 2; break;
				case 2: retVal = 3; break;
				case 12: retVal = 4; break;
				case 20: retVal = 5; break;
				case 28: retVal = 6; break;
				default: retVal = 0; break;
			}
			return retVal;
		}

		#endregion

		#region Typed and promised parsing methods
		/// <summary>
		/// null, DBNull and an empty string give 0. A string that cannot be parsed gives
		/// float.MinValue as a marker. Overflow is not caught and still throws.
		/// </summary>
		public static float getFloatValue(object obj)
		{
			if (obj == null)
			{
				return 0f;
			}
			if (obj is DBNull)
			{
				return 0f;
			}
			if (obj is float)
			{
				return (float)obj;
			}
			try
			{
				String str = obj.ToString();
				if (str.Length < 1)
				{
					return 0f;
				}
				return float.Parse(str);
			}
			catch (FormatException)
			{
				return float.MinValue;
			}
		}

		/// <summary>
		/// This follows the same rules as getFloatValue. A bad string gives double.MinValue, and
		/// parsing uses the current culture.
		/// </summary>
		public static double getDoubleValue(object obj)
		{
			if (obj == null)
			{
				return 0d;
			}
			if (obj is DBNull)
			{
				return 0d;
			}
			if (obj is Double)
			{
				return (double)obj;
			}
			try
			{
				String str = obj.ToString();
				if (str.Length < 1)
				{
					return 0d;
				}
				return double.Parse(str);
			}
			catch (FormatException)
			{
				return double.MinValue;
			}
		}

		/// <summary>
		/// A value that is a boxed Int32 and not an Int64 is parsed through ToString. A bad string
		/// gives long.MinValue, and overflow throws.
		/// </summary>
		public static long getLongValue(object obj)
		{
			if (obj == null)
			{
				return 0L;
			}
			if (obj is DBNull)
			{
				return 0L;
			}
			if (obj is Int64)
			{
				return (long)obj;
			}
			try
			{
				String str = obj.ToString();
				if (str.Length < 1)
				{
					return 0L;
				}
				return Int64.Parse(str);
			}
			catch (FormatException)
			{
				return long.MinValue;
			}
		}

		/// <summary>
		/// A boxed Int16 or Int64 is parsed through ToString. A string such as "3.0" gives
		/// Int32.MinValue, and a value outside the int range throws OverflowException.
		/// </summary>
		public static int getIntValue(object obj)
		{
			if (obj == null)
			{
				return 0;
			}
			if (obj is DBNull)
			{
				return 0;
			}
			if (obj is Int32)
			{
				return (int)obj;
			}
			try
			{
				String str = obj.ToString();
				if (str.Length < 1)
				{
					return 0;
				}
				return Int32.Parse(str);
			}
			catch (FormatException)
			{
				return Int32.MinValue;
			}
		}
		#endregion
	}
}
