/*
 * Builds report objects for an XML report from database rows, one row per call. Each public static
 * read method takes a data reader already positioned on a row, a DataSet holding the T_LOV and
 * T_NUTS lookup tables, and an open connection, and it fills a new report object column by column.
 * For a nullable column, the matching Specified flag records whether a value was present. Coded
 * references become their key text through Rows.Find on the DataSet, and numeric ids of other
 * records become their codes through small scalar queries built with the shared static data
 * factory. The convertDecimal helper supplies most coordinate, percentage and load values.
 */
using System;
using System.Data;
using System.Windows.Forms;
using at.zenterix.uwwtd2008.DataAccess;

namespace at.zenterix.uwwtd2008.xml
{
    /// <summary>
    /// Support class for the creation of XML reports.
    /// </summary>
    class UWWXMLWriter
    {
        #region Datafactory

        /// <summary>
        /// Data factory which is used to access the database to
        /// read and modify data entries.
        /// </summary>
        static DataAccessFactory dataFactory = DataAccessFactory.Instance;

        #endregion

        #region Main methods

        /// <summary>
        /// Maps one agglomeration row to its report object. The reader must be on a current row
        /// when this is called. Each Rows.Find call needs the looked-up table in dataSet to have a
        /// single-column primary key. If a non-null id has no matching row, Find returns null and
        /// the indexer after it throws NullReferenceException. Every referenced id must therefore
        /// exist in T_LOV or T_NUTS.
        /// </summary>
        public static UWWTD_DataUWWTD_ReportAgglomeration readAgglomeration(IDataReader rdr, DataSet dataSet, IDbConnection conn)
        {
          // The object starts with default values. A field whose column is null keeps its default,
          // and its Specified flag stays false, so the flag rather than the value records that the
          // column was empty.
          UWWTD_DataUWWTD_ReportAgglomeration ret =new UWWTD_DataUWWTD_ReportAgglomeration();
          // This pattern repeats through the class: the flag is true exactly when the column is
          // not DBNull, and the value is only read in that case. Int64.Parse on the text form
          // accepts whole numbers only. For example, a stored 12 gives "12" and parses, while a
          // stored 12.5 gives "12.5" and throws FormatException.
          ret.aggAccOverflowNumberSpecified = !(rdr["aggAccOverflowNumber"] is System.DBNull);
          if (ret.aggAccOverflowNumberSpecified)
          {
          ret.aggAccOverflowNumber = Int64.Parse(rdr["aggAccOverflowNumber"].ToString());
          }

          ret.aggAccOverflowsSpecified = !(rdr["aggAccOverflows"] is System.DBNull);
          if (ret.aggAccOverflowsSpecified)
          {
          // The unboxing cast needs the column to hold a boxed bool. A column that delivers, say,
          // an Int32 0 or 1 throws InvalidCastException instead of being converted. The same holds
          // for every (bool) and (DateTime) cast in this class.
          ret.aggAccOverflows = (bool)rdr["aggAccOverflows"];
          }

          // Text columns use as string. This yields null both for DBNull and for any value that is
          // not already a string, so these assignments never throw, even when the column is empty.
          ret.aggBestTechnicalKnowledge = rdr["aggBestTechnicalKnowledge"] as string;
			 ret.aggC1Specified = !(rdr["aggC1"] is System.DBNull);
			 if (ret.aggC1Specified)
			 {
			  // double.Parse uses the current culture, so the decimal separator must match it.
			  ret.aggC1 = (decimal)double.Parse(rdr["aggC1"].ToString());
			 }
        
          
			 ret.aggC2Specified = !(rdr["aggC2"] is System.DBNull);
			 if (ret.aggC2Specified)
			 {
			  // The value passes through its current-culture text form into a double and then into
			  // decimal, so precision is limited to that of a double. A stored 0.1 arrives as 0.1,
			  // but digits beyond about fifteen significant places are lost. A double outside the
			  // decimal range throws OverflowException on the cast.
			  ret.aggC2 = (decimal)double.Parse(rdr["aggC2"].ToString());
			 }
        
          
          ret.aggCalculation = rdr["aggCalculation"] as string;
          // This capacity field is a yes/no value, unlike the numeric capacities of treatment
          // plants.
          ret.aggCapacitySpecified = !(rdr["aggCapacity"] is System.DBNull);
          if (ret.aggCapacitySpecified)
          {
          ret.aggCapacity = (bool)rdr["aggCapacity"];
          }

          ret.aggChanges = rdr["aggChanges"] as string;
          ret.aggChangesComment = rdr["aggChangesComment"] as string;
          ret.aggCode = rdr["aggCode"] as string;
          ret.aggDilutionRatesSpecified = !(rdr["aggDilutionRates"] is System.DBNull);
          if (ret.aggDilutionRatesSpecified)
          {
          ret.aggDilutionRates = (bool)rdr["aggDilutionRates"];
          }

          ret.aggExistMaintenancePlan = rdr["aggExistMaintenancePlan"] as string;
          ret.aggExplanationOther = rdr["aggExplanationOther"] as string;
          ret.aggForecastSpecified = !(rdr["aggForecast"] is System.DBNull);
          if (ret.aggForecastSpecified)
          {
          ret.aggForecast = (DateTime)rdr["aggForecast"];
          }

          // Unlike its neighbours, aggGenerated has no Specified flag. A null column becomes 0, so
          // an empty value and a real zero look the same in the object.
          if (rdr["aggGenerated"] is DBNull)
          ret.aggGenerated = 0;
          else
          ret.aggGenerated = Int64.Parse(rdr["aggGenerated"].ToString());

          ret.aggHaveRegistrationSystem = rdr["aggHaveRegistrationSystem"] as string;
          ret.aggLatitudeSpecified = !(rdr["aggLatitude"] is System.DBNull);
          if (ret.aggLatitudeSpecified)
          {
          // convertDecimal keeps a decimal column as it is and casts float or double columns
          // directly, without the string round trip used for aggC1 and aggC2.
          ret.aggLatitude = convertDecimal(rdr["aggLatitude"]);
          }

          ret.aggLongitudeSpecified = !(rdr["aggLongitude"] is System.DBNull);
          if (ret.aggLongitudeSpecified)
          {
          ret.aggLongitude = convertDecimal(rdr["aggLongitude"]);
          }

          // Method references are stored as ids. Rows.Find looks each id up by T_LOV's primary
          // key, and the row's lovKey text is what goes into the report. A null column leaves the
          // field at its null default.
          if (!(rdr["aggMethodC1"] is DBNull))
          {
              ret.aggMethodC1 = dataSet.Tables["T_LOV"].Rows.Find(rdr["aggMethodC1"])["lovKey"] as string;
          }

          if (!(rdr["aggMethodC2"] is DBNull))
          {
              ret.aggMethodC2 = dataSet.Tables["T_LOV"].Rows.Find(rdr["aggMethodC2"])["lovKey"] as string;
          }

          if (!(rdr["aggMethodWithoutTreatment"] is DBNull))
          {
              ret.aggMethodWithoutTreatment = dataSet.Tables["T_LOV"].Rows.Find(rdr["aggMethodWithoutTreatment"])["lovKey"] as string;
          }

          ret.aggName = rdr["aggName"] as string;
          // NUTS references work the same way, but they go to T_NUTS and take its nutNUTS column.
          // The explicit null has the same effect as keeping the default.
          if (rdr["aggNUTS"] is DBNull)
          {
              ret.aggNUTS = null;
          }
          else
          {
              ret.aggNUTS = dataSet.Tables["T_NUTS"].Rows.Find(rdr["aggNUTS"])["nutNUTS"] as string;
          }

          // Yes/no measures such as other measures, pressure tests and video inspections are only
          // cast after the DBNull test.
          ret.aggOtherMeasuresSpecified = !(rdr["aggOtherMeasures"] is System.DBNull);
          if (ret.aggOtherMeasuresSpecified)
          {
          ret.aggOtherMeasures = (bool)rdr["aggOtherMeasures"];
          }

          // Each of the treatment percentages keeps its own flag, so a row can report some shares
          // and leave out others.
          ret.aggPercPrimTreatmentSpecified = !(rdr["aggPercPrimTreatment"] is System.DBNull);
          if (ret.aggPercPrimTreatmentSpecified)
          {
          ret.aggPercPrimTreatment = convertDecimal(rdr["aggPercPrimTreatment"]);
          }

          ret.aggPercSecTreatmentSpecified = !(rdr["aggPercSecTreatment"] is System.DBNull);
          if (ret.aggPercSecTreatmentSpecified)
          {
          ret.aggPercSecTreatment = convertDecimal(rdr["aggPercSecTreatment"]);
          }

          ret.aggPercStringentTreatmentSpecified = !(rdr["aggPercStringentTreatment"] is System.DBNull);
          if (ret.aggPercStringentTreatmentSpecified)
          {
          ret.aggPercStringentTreatment = convertDecimal(rdr["aggPercStringentTreatment"]);
          }

          ret.aggPercWithoutTreatmentSpecified = !(rdr["aggPercWithoutTreatment"] is System.DBNull);
          if (ret.aggPercWithoutTreatmentSpecified)
          {
          ret.aggPercWithoutTreatment = convertDecimal(rdr["aggPercWithoutTreatment"]);
          }

          // A null period becomes DateTime.MinValue instead of clearing a flag. Code that needs to
          // tell an absent date apart must compare against that value.
          if (rdr["aggPeriodOver"] is DBNull)
              ret.aggPeriodOver = DateTime.MinValue;
          else
              ret.aggPeriodOver = (DateTime)rdr["aggPeriodOver"];

          ret.aggPercWithoutTreatmentSpecified = !(rdr["aggPercWithoutTreatment"] is System.DBNull);
          if (ret.aggPercWithoutTreatmentSpecified)
          {
          ret.aggPercWithoutTreatment = convertDecimal(rdr["aggPercWithoutTreatment"]);
          }

          ret.aggPressureTestSpecified = !(rdr["aggPressureTest"] is System.DBNull);
          if (ret.aggPressureTestSpecified)
          {
          ret.aggPressureTest = (bool)rdr["aggPressureTest"];
          }

          ret.aggRemarks = rdr["aggRemarks"] as string;
          ret.aggSewageNetwork = rdr["aggSewageNetwork"] as string;
          ret.aggSewerOverflows_m3Specified = !(rdr["aggSewerOverflows_m3"] is System.DBNull);
          if (ret.aggSewerOverflows_m3Specified)
          {
          // Overflow volumes and population equivalents are parsed as whole numbers; a fractional
          // stored value throws as described above.
          ret.aggSewerOverflows_m3 = Int64.Parse(rdr["aggSewerOverflows_m3"].ToString());
          }

          ret.aggSewerOverflows_peSpecified = !(rdr["aggSewerOverflows_pe"] is System.DBNull);
          if (ret.aggSewerOverflows_peSpecified)
          {
          ret.aggSewerOverflows_pe = Int64.Parse(rdr["aggSewerOverflows_pe"].ToString());
          }

          // The state reference is looked up without a DBNull test. The state column must
          // therefore be filled for every row, with an id present in T_LOV, or the indexer after
          // Find throws.
          ret.aggState = dataSet.Tables["T_LOV"].Rows.Find(rdr["aggState"])["lovKey"] as string;
          
          // The video inspection flag follows the same DBNull-then-cast shape as the other yes/no
          // fields.
          ret.aggVideoInspectionsSpecified = !(rdr["aggVideoInspections"] is System.DBNull);
          if (ret.aggVideoInspectionsSpecified)
          {
          ret.aggVideoInspections = (bool)rdr["aggVideoInspections"];
          }

          // bigID in the report holds the big city's code, not the numeric id. The id is resolved
          // through T_BIGCITY with a single positional "?" parameter.
          if (rdr["bigID"] is DBNull)
          {
              ret.bigID = null;
          }
          else
          {
              // The command runs on the caller's connection, so conn must be open when this branch
              // is reached. ExecuteScalar returns the first column of the first row. The as string
              // conversion turns both "no row" (null) and a null bigCityID (DBNull) into null.
              IDbCommand cmd = dataFactory.CreateCommand("SELECT bigCityID FROM T_BIGCITY WHERE bigID = ?", conn);
              cmd.Parameters.Add(dataFactory.CreateParameter("@bigID", DbType.Int32, 0, "bigID", rdr["bigID"]));
              ret.bigID = cmd.ExecuteScalar() as string;
              // The command is disposed as soon as its single value is read, so no command object
              // outlives this row.
              cmd.Dispose();
          }
          

          // Each call returns a fresh object and nothing is cached between rows. Calling this for
          // every row of a result set therefore yields independent objects.
          return ret;
        }

        /// <summary>
        /// Big city dischargers need no lookups. Id, country code and city name are copied as text,
        /// and any null or non-text column becomes null.
        /// </summary>
        public static UWWTD_DataUWWTD_ReportBigCityDischarger readBigCities(IDataReader rdr, DataSet dataSet, IDbConnection conn)
        {
          UWWTD_DataUWWTD_ReportBigCityDischarger ret =new UWWTD_DataUWWTD_ReportBigCityDischarger();
          ret.bigCityID = rdr["bigCityID"] as string;
          ret.bigCountryCode = rdr["bigCountryCode"] as string;
          ret.bigCity = rdr["bigCity"] as string;

          return ret;
        }
        /// <summary>
        /// Maps one discharge point row. dcpState must hold an id present in T_LOV, while the other
        /// references are tested for DBNull first. The linked treatment plant and receiving area
        /// are stored as numeric ids and resolved to their codes through scalar queries on conn, so
        /// conn must be open while this runs.
        /// </summary>
        public static UWWTD_DataUWWTD_ReportDischargePoint readDischargePoints(IDataReader rdr, DataSet dataSet, IDbConnection conn)
        {
          UWWTD_DataUWWTD_ReportDischargePoint ret =new UWWTD_DataUWWTD_ReportDischargePoint();
          ret.dcpState=dataSet.Tables["T_LOV"].Rows.Find(rdr["dcpState"])["lovKey"] as string;
          // When uwwID is null, no query runs and ret.uwwID keeps its null default. This matches
          // the explicit null branches used for the other references.
          if ( ! (rdr["uwwID"] is DBNull))
          {
              IDbCommand cmd = dataFactory.CreateCommand("SELECT uwwCode FROM T_UWWTPS WHERE uwwID = ?", conn);
              cmd.Parameters.Add(dataFactory.CreateParameter("@uwwID", DbType.Int32, 0, "uwwID", rdr["uwwID"]));
              ret.uwwID = cmd.ExecuteScalar() as string;
              cmd.Dispose();
          }
          ret.dcpCode=rdr["dcpCode"] as string;
          ret.dcpName=rdr["dcpName"] as string;
          // The name used to index the reader must match the column name produced by the query
          // that feeds the reader, even where it is spelled differently from the report field.
          if (rdr["dcpNuts"] is DBNull)
          {
              ret.dcpNUTS=null;
          }else
          {
              ret.dcpNUTS = dataSet.Tables["T_NUTS"].Rows.Find(rdr["dcpNuts"])["nutNUTS"] as string;
          }
        
		    // Coordinates go through convertDecimal only when present, just as for agglomeration
		    // and plant coordinates.
		    ret.dcpLatitudeSpecified = !(rdr["dcpLatitude"] is System.DBNull);
			 if (ret.dcpLatitudeSpecified)
			 {
				  ret.dcpLatitude = convertDecimal(rdr["dcpLatitude"]);
			 }
        
			 ret.dcpLongitudeSpecified = !(rdr["dcpLongitude"] is System.DBNull);
			 if (ret.dcpLongitudeSpecified)
			 {
				  ret.dcpLongitude = convertDecimal(rdr["dcpLongitude"]);
			 }
        
          // Water body type, irrigation, receiving area type, surface waters and the three
          // assessment fields below share one shape. Null stays null; otherwise the lovKey of the
          // T_LOV row is used.
          if (rdr["dcpWaterBodyType"] is DBNull)
          {
              ret.dcpWaterBodyType = null;
          }
          else
          {
              ret.dcpWaterBodyType = dataSet.Tables["T_LOV"].Rows.Find(rdr["dcpWaterBodyType"])["lovKey"] as string;
          }
          if (rdr["dcpIrrigation"] is DBNull)
          {
              ret.dcpIrrigation = null;
          }
          else
          {
              ret.dcpIrrigation = dataSet.Tables["T_LOV"].Rows.Find(rdr["dcpIrrigation"])["lovKey"] as string;
          }
          if (rdr["dcpTypeOfReceivingArea"] is DBNull)
          {
              ret.dcpTypeOfReceivingArea = null;
          }
          else
          {
              ret.dcpTypeOfReceivingArea = dataSet.Tables["T_LOV"].Rows.Find(rdr["dcpTypeOfReceivingArea"])["lovKey"] as string;
          }
          if (rdr["rcaID"] is DBNull)
          {
              ret.rcaID = null;
          }
          else
          {
              // rcaID becomes the receiving area's rcaCode. An id with no matching row, or a row
              // whose code is null, gives null rather than an error.
              IDbCommand cmd = dataFactory.CreateCommand("SELECT rcaCode FROM T_ReceivingAreas WHERE rcaID = ?", conn);
              cmd.Parameters.Add(dataFactory.CreateParameter("@rcaID", DbType.Int32, 0, "rcaID", rdr["rcaID"]));
              ret.rcaID = cmd.ExecuteScalar() as string;
              cmd.Dispose();
          }
          if (rdr["dcpWaterbodyID"] is DBNull)
          {
              ret.dcpWaterbodyID = null;
          }
          else
          {
              // The water body id is taken as stored text, not looked up, so this branch gives the
              // same result that the as string conversion alone would.
              ret.dcpWaterbodyID = rdr["dcpWaterbodyID"] as string;
          }
          if (rdr["dcpSurfaceWaters"] is DBNull)
          {
              ret.dcpSurfaceWaters = null;
          }
          else
          {
              ret.dcpSurfaceWaters = dataSet.Tables["T_LOV"].Rows.Find(rdr["dcpSurfaceWaters"])["lovKey"] as string;
          }

          if (rdr["dcpNotAffect"] is DBNull)
          {
              ret.dcpNotAffect = null;
          }
          else
          {
              ret.dcpNotAffect = dataSet.Tables["T_LOV"].Rows.Find(rdr["dcpNotAffect"])["lovKey"] as string;
          }
          if (rdr["dcpMSProvide"] is DBNull)
          {
              ret.dcpMSProvide = null;
          }
          else
          {
              ret.dcpMSProvide = dataSet.Tables["T_LOV"].Rows.Find(rdr["dcpMSProvide"])["lovKey"] as string;
          }
          if (rdr["dcpCOMAccept"] is DBNull)
          {
              ret.dcpCOMAccept = null;
          }
          else
          {
              ret.dcpCOMAccept = dataSet.Tables["T_LOV"].Rows.Find(rdr["dcpCOMAccept"])["lovKey"] as string;
          }
          
          // Ground water, receiving water and the river basin fields are copied as plain text with
          // no lookup.
          ret.dcpGroundWater = rdr["dcpGroundWater"] as string;
          ret.dcpReceivingWater = rdr["dcpReceivingWater"] as string;
          ret.dcpWFDSubUnit = rdr["dcpWFDSubUnit"] as string;
          ret.dcpWFDRBD = rdr["dcpWFDRBD"] as string;
          ret.dcpRemarks = rdr["dcpRemarks"] as string;
		    // The flag tests for a DateTime value rather than for DBNull. A null column and any
		    // non-date value both give false, so the cast below only runs when it cannot fail.
		    ret.dcpWFDRBDReferenceDateSpecified = (rdr["dcpWFDRBDReferenceDate"] is DateTime);
			 if (ret.dcpWFDRBDReferenceDateSpecified)
			 {
				  ret.dcpWFDRBDReferenceDate = (DateTime)rdr["dcpWFDRBDReferenceDate"];
			 }
        
          return ret;
        }
        /// <summary>
        /// Maps one industry row. indState must reference a T_LOV row, and the branch is looked up
        /// the same way when present. The remaining three fields set their Specified flag
        /// explicitly in both branches.
        /// </summary>
        public static UWWTD_DataUWWTD_ReportIndustry readIndustry(IDataReader rdr, DataSet dataSet, IDbConnection conn)
        {
          UWWTD_DataUWWTD_ReportIndustry ret =new UWWTD_DataUWWTD_ReportIndustry();
          ret.indState=dataSet.Tables["T_LOV"].Rows.Find(rdr["indState"])["lovKey"] as string;
          ret.indCodePlant=rdr["indCodePlant"] as string;
          ret.indNamePlant=rdr["indNamePlant"] as string;
          if (rdr["indBranch"] is DBNull)
          {
              ret.indBranch = null;
          }
          else
          {
              ret.indBranch = dataSet.Tables["T_LOV"].Rows.Find(rdr["indBranch"])["lovKey"] as string;
          }
          // The flag is set in each branch instead of being taken from the DBNull test; both forms
          // leave it true exactly when the column holds a value.
          if (rdr["indOrganicLoad"] is DBNull)
          {
              ret.indOrganicLoadSpecified = false;
          }
          else
          {
              ret.indOrganicLoadSpecified = true;
              // The organic load must be a whole number, following the parsing rule noted in
              // readAgglomeration.
              ret.indOrganicLoad = Int64.Parse(rdr["indOrganicLoad"].ToString());
          }
          if (rdr["indConditions"] is DBNull)
          {
              ret.indConditionsSpecified = false;
          }
          else
          {
              ret.indConditionsSpecified = true;
              ret.indConditions = (bool)rdr["indConditions"];
          }
          if (rdr["indDateCompiliance"] is DBNull)
          {
              ret.indDateCompilianceSpecified = false;
          }
          else
          {
              ret.indDateCompilianceSpecified = true;
              ret.indDateCompiliance = (DateTime)rdr["indDateCompiliance"];
          }

          return ret;
        }
        /// <summary>
        /// Maps one row of sludge and waste water reuse figures without any lookup or query. Sludge
        /// production and the reuse percentage are parsed as whole numbers. Discharge, reuse and
        /// disposal amounts go through convertDecimal, and the three reuse destinations are yes/no
        /// values.
        /// </summary>
        public static UWWTD_DataUWWTD_ReportMSLevel readMSLevel(IDataReader rdr, DataSet dataSet, IDbConnection conn)
        {
          UWWTD_DataUWWTD_ReportMSLevel ret =new UWWTD_DataUWWTD_ReportMSLevel();

          if (rdr["mslSludgeProduction"] is System.DBNull)
		  {
				ret.mslSludgeProductionSpecified = false;
	        }
	        else
	        {
				ret.mslSludgeProductionSpecified = true;
	        	// A whole number parse: a stored 1200 gives 1200, while 1200.5 would throw
	        	// FormatException.
	        	ret.mslSludgeProduction = Int64.Parse(rdr["mslSludgeProduction"].ToString());
	        }

          	if (rdr["mslDischargePipelines"] is System.DBNull)
			{
				ret.mslDischargePipelinesSpecified = false;
			}
			else
	        {
				ret.mslDischargePipelinesSpecified = true;
	        	// Only non-null amounts reach convertDecimal, so its sentinel Decimal.MinValue
	        	// never appears here; the Specified flag alone records absence.
	        	ret.mslDischargePipelines = convertDecimal(rdr["mslDischargePipelines"]);
			}
          
			if (rdr["mslDischargeShips"] is System.DBNull)
			{
				ret.mslDischargeShipsSpecified = false;
			}
			else
	        {
				ret.mslDischargeShipsSpecified = true;
	        	ret.mslDischargeShips = convertDecimal(rdr["mslDischargeShips"]);
			}
          
			if (rdr["mslDischargeOthers"] is System.DBNull)
			{
				ret.mslDischargeOthersSpecified = false;
			}
			else
	        {
				ret.mslDischargeOthersSpecified = true;
	        	ret.mslDischargeOthers = convertDecimal(rdr["mslDischargeOthers"]);
			}
          
			if (rdr["mslReuseSoilAgriculture"] is System.DBNull)
			{
				ret.mslReuseSoilAgricultureSpecified = false;
			}
			else
	        {
				ret.mslReuseSoilAgricultureSpecified = true;
	        	ret.mslReuseSoilAgriculture = convertDecimal(rdr["mslReuseSoilAgriculture"]);
			}
          	
          	// Reuse and disposal amounts follow the same flag-then-convert shape as the discharge
          	// amounts above.
          	if (rdr["mslReuseOthers"] is System.DBNull)
          	{
				ret.mslReuseOthersSpecified = false;
			}
			else
	        {
				ret.mslReuseOthersSpecified = true;
	        	ret.mslReuseOthers = convertDecimal(rdr["mslReuseOthers"]);
			}
          
			if (rdr["mslDisposalLandfill"] is System.DBNull)
			{
				ret.mslDisposalLandfillSpecified = false;
			}
			else
	        {
				ret.mslDisposalLandfillSpecified = true;
	        	ret.mslDisposalLandfill = convertDecimal(rdr["mslDisposalLandfill"]);
			}
          
			if (rdr["mslDisposalIncineration"] is System.DBNull)
			{
				ret.mslDisposalIncinerationSpecified = false;
			}
			else
	        {
				ret.mslDisposalIncinerationSpecified = true;
	        	ret.mslDisposalIncineration = convertDecimal(rdr["mslDisposalIncineration"]);
			}
          
			if (rdr["mslDisposalOthers"] is System.DBNull)
			{
				ret.mslDisposalOthersSpecified = false;
			}
			else
	        {
				ret.mslDisposalOthersSpecified = true;
	        	ret.mslDisposalOthers = convertDecimal(rdr["mslDisposalOthers"]);
			}

		
          ret.mslRemarks = rdr["mslRemarks"] as string;
          if (rdr["mslWWReusePerc"] is System.DBNull)
		  {
				ret.mslWWReusePercSpecified = false;
	       }
	       else
	       {
				ret.mslWWReusePercSpecified = true;
	        	// The reuse percentage is held as an integer, so the column's text form must have
	        	// no decimal part.
	        	ret.mslWWReusePerc = Int64.Parse(rdr["mslWWReusePerc"].ToString());
	       }
  
			// The three reuse destinations are independent yes/no flags, and each is absent when
			// its column is null.
			if (rdr["mslWWReuseAgri"] is System.DBNull)
			{
				ret.mslWWReuseAgriSpecified = false;
			}
			else
			{
				ret.mslWWReuseAgriSpecified = true;
				ret.mslWWReuseAgri = (bool)rdr["mslWWReuseAgri"];
			}
          
			if (rdr["mslWWReuseInd"] is System.DBNull)
			{
				ret.mslWWReuseIndSpecified = false;
			}
			else
	        {
				ret.mslWWReuseIndSpecified = true;
	        	ret.mslWWReuseInd = (bool)rdr["mslWWReuseInd"];
			}
          
			if (rdr["mslWWReuseOther"] is System.DBNull)
			{
				ret.mslWWReuseOtherSpecified = false;
			}
			else
	        {
				ret.mslWWReuseOtherSpecified = true;
	        	ret.mslWWReuseOther = (bool)rdr["mslWWReuseOther"];
			}
          
          ret.mslWWReuseExplain = rdr["mslWWReuseExplain"] as string;
          return ret;
        }
        /// <summary>
        /// Maps one receiving area row, and rcaState must reference a T_LOV row. Each flagged field
        /// is first marked present and then reset to false on DBNull. The outcome matches the
        /// direct assignment used elsewhere: true exactly when the column holds a value.
        /// </summary>
        public static UWWTD_DataUWWTD_ReportReceivingArea readReceivingAreas(IDataReader rdr, DataSet dataSet, IDbConnection conn)
        {
          UWWTD_DataUWWTD_ReportReceivingArea ret =new UWWTD_DataUWWTD_ReportReceivingArea();
          ret.rcaState=dataSet.Tables["T_LOV"].Rows.Find(rdr["rcaState"])["lovKey"] as string;
          ret.rcaCode=rdr["rcaCode"] as string;
          ret.rcaName=rdr["rcaName"] as string;
          if (rdr["rcaType"] is DBNull)
          {
              ret.rcaType = null;
          }
          else
          {
              ret.rcaType = dataSet.Tables["T_LOV"].Rows.Find(rdr["rcaType"])["lovKey"] as string;
          }
          
          if (rdr["rcaSensitiveArea"] is DBNull)
          {
              ret.rcaSensitiveArea = null;
          }
          else
          {
              // The sensitive area column holds the rcaID of another receiving area in the same
              // table. The query turns it into that area's rcaCode, and gives null when no such
              // row exists.
              IDbCommand cmd = dataFactory.CreateCommand("select rcaCode from T_ReceivingAreas where rcaID = ?", conn);
              cmd.Parameters.Add(dataFactory.CreateParameter("@rcaID", DbType.Int32, 0, "rcaID", rdr["rcaSensitiveArea"]));
              ret.rcaSensitiveArea = cmd.ExecuteScalar() as string;
              cmd.Dispose();
          }
          // Because the flag is preset before the test, a new field added in this style needs both
          // the preset and the reset. Otherwise a null column would count as present with a
          // default value.
          ret.rcaDateArt58Specified = true;
			 if (rdr["rcaDateArt58"] is System.DBNull)
			 {
				  ret.rcaDateArt58Specified = false;
			 }
			 else
			 {
				  ret.rcaDateArt58 = (DateTime)rdr["rcaDateArt58"];
			 }
			 ret.rcaParameterPSpecified = true;
			 if (rdr["rcaParameterP"] is System.DBNull)
			 {
				  ret.rcaParameterPSpecified = false;
			 }
			 else
			 {
				  ret.rcaParameterP = (bool)rdr["rcaParameterP"];
			 }
			 ret.rcaParameterNSpecified = true;
			 if (rdr["rcaParameterN"] is System.DBNull)
			 {
				  ret.rcaParameterNSpecified = false;
			 }
			 else
			 {
				  ret.rcaParameterN = (bool)rdr["rcaParameterN"];
			 }
			 ret.rcaParameterOtherSpecified = true;
			 if (rdr["rcaParameterOther"] is System.DBNull)
			 {
				  ret.rcaParameterOtherSpecified = false;
			 }
			 else
			 {
				  ret.rcaParameterOther = (bool)rdr["rcaParameterOther"];
			 }
			 ret.rcaDateDesignationSpecified = true;
			 if (rdr["rcaDateDesignation"] is System.DBNull)
			 {
				  ret.rcaDateDesignationSpecified = false;
			 }
			 else
			 {
				  ret.rcaDateDesignation = (DateTime)rdr["rcaDateDesignation"];
			 }
			 ret.rcaANitroSpecified = true;
			 if (rdr["rcaANitro"] is System.DBNull)
			 {
				  ret.rcaANitroSpecified = false;
			 }
			 else
			 {
				  ret.rcaANitro = (bool)rdr["rcaANitro"];
			 }
			 ret.rcaAPhosSpecified = true;
			 if (rdr["rcaAPhos"] is System.DBNull)
			 {
				  ret.rcaAPhosSpecified = false;
			 }
			 else
			 {
				  ret.rcaAPhos = (bool)rdr["rcaAPhos"];
			 }
			 ret.rcaBSpecified = true;
			 if (rdr["rcaB"] is System.DBNull)
			 {
				  ret.rcaBSpecified = false;
			 }
			 else
			 {
				  ret.rcaB = (bool)rdr["rcaB"];
			 }
			 ret.rcaCSpecified = true;
			 if (rdr["rcaC"] is System.DBNull)
			 {
				  ret.rcaCSpecified = false;
			 }
			 else
			 {
				  ret.rcaC = (bool)rdr["rcaC"];
			 }
          // The relevant directive is plain text and has no flag; a null column simply leaves it
          // null.
          ret.rcaCRelevantDirective=rdr["rcaCRelevantDirective"] as string;
			 ret.rcaMorphologySpecified = true;
			 if (rdr["rcaMorphology"] is System.DBNull)
			 {
				  ret.rcaMorphologySpecified = false;
			 }
			 else
			 {
				  ret.rcaMorphology = (bool)rdr["rcaMorphology"];
			 }
			 ret.rcaHydrologieSpecified = true;
			 if (rdr["rcaHydrologie"] is System.DBNull)
			 {
				  ret.rcaHydrologieSpecified = false;
			 }
			 else
			 {
				  ret.rcaHydrologie = (bool)rdr["rcaHydrologie"];
			 }
			 ret.rcaHydraulicSpecified = true;
			 if (rdr["rcaHydraulic"] is System.DBNull)
			 {
				  ret.rcaHydraulicSpecified = false;
			 }
			 else
			 {
				  ret.rcaHydraulic = (bool)rdr["rcaHydraulic"];
			 }
			 ret.rcaAbsenceRiskSpecified = true;
			 if (rdr["rcaAbsenceRisk"] is System.DBNull)
			 {
				  ret.rcaAbsenceRiskSpecified = false;
			 }
			 else
			 {
				  ret.rcaAbsenceRisk = (bool)rdr["rcaAbsenceRisk"];
			 }
			 ret.rcaDateArt54Specified = true;
			 if (rdr["rcaDateArt54"] is System.DBNull)
			 {
				  ret.rcaDateArt54Specified = false;
			 }
			 else
			 {
				  ret.rcaDateArt54 = (DateTime)rdr["rcaDateArt54"];
			 }
			 ret.rcaPlantsSpecified = true;
			 if (rdr["rcaPlants"] is System.DBNull)
			 {
				  ret.rcaPlantsSpecified = false;
			 }
			 else
			 {
				  // Plant counts and capacities are whole numbers parsed from text. The loads
				  // below go through convertDecimal instead.
				  ret.rcaPlants = Int64.Parse(rdr["rcaPlants"].ToString());
			 }
			 ret.rcaPlantsCapacitySpecified = true;
			 if (rdr["rcaPlantsCapacity"] is System.DBNull)
			 {
				  ret.rcaPlantsCapacitySpecified = false;
			 }
			 else
			 {
				  ret.rcaPlantsCapacity = Int64.Parse(rdr["rcaPlantsCapacity"].ToString());
			 }
			 ret.rcaNIncomingMeasuredSpecified = true;
			 if (rdr["rcaNIncomingMeasured"] is System.DBNull)
			 {
				  ret.rcaNIncomingMeasuredSpecified = false;
			 }
			 else
			 {
				  // Nitrogen and phosphorus loads, incoming and discharged, each come as measured,
				  // estimated and calculated values. Each is flagged on its own, so any subset may
				  // be present.
				  ret.rcaNIncomingMeasured = convertDecimal(rdr["rcaNIncomingMeasured"]);
			 }
			 ret.rcaNIncomingEstimatedSpecified = true;
			 if (rdr["rcaNIncomingEstimated"] is System.DBNull)
			 {
				  ret.rcaNIncomingEstimatedSpecified = false;
			 }
			 else
			 {
				  ret.rcaNIncomingEstimated = convertDecimal(rdr["rcaNIncomingEstimated"]);
			 }
			 ret.rcaNIncomingCalculatedSpecified = true;
			 if (rdr["rcaNIncomingCalculated"] is System.DBNull)
			 {
				  ret.rcaNIncomingCalculatedSpecified = false;
			 }
			 else
			 {
				  ret.rcaNIncomingCalculated = convertDecimal(rdr["rcaNIncomingCalculated"]);
			 }
			 ret.rcaPIncomingMeasuredSpecified = true;
			 if (rdr["rcaPIncomingMeasured"] is System.DBNull)
			 {
				  ret.rcaPIncomingMeasuredSpecified = false;
			 }
			 else
			 {
				  ret.rcaPIncomingMeasured = convertDecimal(rdr["rcaPIncomingMeasured"]);
			 }
			 ret.rcaPIncomingEstimatedSpecified = true;
			 if (rdr["rcaPIncomingEstimated"] is System.DBNull)
			 {
				  ret.rcaPIncomingEstimatedSpecified = false;
			 }
			 else
			 {
				  ret.rcaPIncomingEstimated = convertDecimal(rdr["rcaPIncomingEstimated"]);
			 }
			 ret.rcaPIncomingCalculatedSpecified = true;
			 if (rdr["rcaPIncomingCalculated"] is System.DBNull)
			 {
				  ret.rcaPIncomingCalculatedSpecified = false;
			 }
			 else
			 {
				  ret.rcaPIncomingCalculated = convertDecimal(rdr["rcaPIncomingCalculated"]);
			 }
			 ret.rcaNDischargedMeasuredSpecified = true;
			 if (rdr["rcaNDischargedMeasured"] is System.DBNull)
			 {
				  ret.rcaNDischargedMeasuredSpecified = false;
			 }
			 else
			 {
				  ret.rcaNDischargedMeasured = convertDecimal(rdr["rcaNDischargedMeasured"]);
			 }
			 ret.rcaNDischargedEstimatedSpecified = true;
			 if (rdr["rcaNDischargedEstimated"] is System.DBNull)
			 {
				  ret.rcaNDischargedEstimatedSpecified = false;
			 }
			 else
			 {
				  ret.rcaNDischargedEstimated = convertDecimal(rdr["rcaNDischargedEstimated"]);
			 }
			 ret.rcaNDischargedCalculatedSpecified = true;
			 if (rdr["rcaNDischargedCalculated"] is System.DBNull)
			 {
				  ret.rcaNDischargedCalculatedSpecified = false;
			 }
			 else
			 {
				  ret.rcaNDischargedCalculated = convertDecimal(rdr["rcaNDischargedCalculated"]);
			 }
			 ret.rcaPDischargedMeasuredSpecified = true;
			 if (rdr["rcaPDischargedMeasured"] is System.DBNull)
			 {
				  ret.rcaPDischargedMeasuredSpecified = false;
			 }
			 else
			 {
				  ret.rcaPDischargedMeasured = convertDecimal(rdr["rcaPDischargedMeasured"]);
			 }
			 ret.rcaPDischargedEstimatedSpecified = true;
			 if (rdr["rcaPDischargedEstimated"] is System.DBNull)
			 {
				  ret.rcaPDischargedEstimatedSpecified = false;
			 }
			 else
			 {
				  ret.rcaPDischargedEstimated = convertDecimal(rdr["rcaPDischargedEstimated"]);
			 }
			 ret.rcaPDischargedCalculatedSpecified = true;
			 if (rdr["rcaPDischargedCalculated"] is System.DBNull)
			 {
				  ret.rcaPDischargedCalculatedSpecified = false;
			 }
			 else
			 {
				  ret.rcaPDischargedCalculated = convertDecimal(rdr["rcaPDischargedCalculated"]);
			 }
			 // GIS reference, other directive id and remarks are plain text; a non-text column
			 // value turns into null through as string.
			 ret.rcaGIS=rdr["rcaGIS"] as string;
          ret.rcaCIDOtherDirective=rdr["rcaCIDOtherDirective"] as string;
			 ret.rcaCDateOtherDirectiveSpecified = true;
			 if (rdr["rcaCDateOtherDirective"] is System.DBNull)
			 {
				  ret.rcaCDateOtherDirectiveSpecified = false;
			 }
			 else
			 {
				  ret.rcaCDateOtherDirective = (DateTime)rdr["rcaCDateOtherDirective"];
			 }
			 ret.rcaRemarks=rdr["rcaRemarks"] as string;
       
      		ret.rcaArt54AppliedSpecified = true;
			 if (rdr["rcaArt54Applied"] is System.DBNull)
			 {
				  ret.rcaArt54AppliedSpecified = false;
			 }
			 else
			 {
				  ret.rcaArt54Applied = (bool)rdr["rcaArt54Applied"];
			 }         

          return ret;
        }
        /// <summary>
        /// Maps one row that links an agglomeration to a treatment plant. Codes and names are
        /// copied as text from the row, so no query on conn runs, and only the method for the
        /// entering percentage is looked up in T_LOV. Both percentages go through convertDecimal.
        /// </summary>
        public static UWWTD_DataUWWTD_ReportUwwtpAgglo readUwwtpAgglo(IDataReader rdr, DataSet dataSet, IDbConnection conn)
        {
          UWWTD_DataUWWTD_ReportUwwtpAgglo ret =new UWWTD_DataUWWTD_ReportUwwtpAgglo();
          ret.aucAggCode=rdr["aucAggCode"] as string;
          ret.aucAggName=rdr["aucAggName"] as string;
          ret.aucUwwCode=rdr["aucUwwCode"] as string;
          ret.aucUwwName=rdr["aucUwwName"] as string;
          if (rdr["aucMethodPercEnteringUWWTP"] is DBNull)
          {
              ret.aucMethodPercEnteringUWWTP = null;
          }
          else
          {
              ret.aucMethodPercEnteringUWWTP = dataSet.Tables["T_LOV"].Rows.Find(rdr["aucMethodPercEnteringUWWTP"])["lovKey"] as string;
          }
          // The percentage flags use the same preset-and-reset form as in readReceivingAreas.
          ret.aucPercEnteringUWWTPSpecified = true;
			 if (rdr["aucPercEnteringUWWTP"] is System.DBNull)
			 {
				  ret.aucPercEnteringUWWTPSpecified = false;
			 }
			 else
			 {
				  ret.aucPercEnteringUWWTP = convertDecimal(rdr["aucPercEnteringUWWTP"]);
			 }
			 ret.aucPercC2TSpecified = true;
			 if (rdr["aucPercC2T"] is System.DBNull)
			 {
				  ret.aucPercC2TSpecified = false;
			 }
			 else
			 {
				  ret.aucPercC2T = convertDecimal(rdr["aucPercC2T"]);
			 }

          return ret;
        }
        /// <summary>
        /// Maps one treatment plant row, and uwwState must reference a T_LOV row. The agglomeration
        /// is resolved from its aggID to its aggCode through a query on conn. Treatment and
        /// disinfection options are yes/no values and performance ratings are T_LOV keys. Incoming
        /// and discharged loads use the double-based parse seen for aggC1.
        /// </summary>
        public static UWWTD_DataUWWTD_ReportUWWTP readUWWTP(IDataReader rdr, DataSet dataSet, IDbConnection conn)
        {
          UWWTD_DataUWWTD_ReportUWWTP ret =new UWWTD_DataUWWTD_ReportUWWTP();
          ret.uwwState = dataSet.Tables["T_LOV"].Rows.Find(rdr["uwwState"])["lovKey"] as string;
          ret.uwwCode = rdr["uwwCode"] as string;
          ret.uwwName = rdr["uwwName"] as string;
          if (!(rdr["aggID"] is DBNull))
          {
              // With aggID null, no command is created and ret.aggID stays null.
              IDbCommand cmd = dataFactory.CreateCommand("SELECT aggCode FROM T_Agglomerations WHERE aggID = ?", conn);
              cmd.Parameters.Add(dataFactory.CreateParameter("@aggID", DbType.Int32, 0, "aggID", rdr["aggID"]));
              ret.aggID = cmd.ExecuteScalar() as string;
              cmd.Dispose();
          }
          
          if (rdr["uwwCollectingSystem"] is DBNull)
          {
              ret.uwwCollectingSystem = null;
          }
          else
          {
              ret.uwwCollectingSystem = dataSet.Tables["T_LOV"].Rows.Find(rdr["uwwCollectingSystem"])["lovKey"] as string;
          }
          // The closing date is read as text, so it only carries a value when the column delivers
          // a string. A DateTime value would become null here.
          ret.uwwDateClosing=rdr["uwwDateClosing"] as string;
          ret.uwwHistorie=rdr["uwwHistorie"] as string;
          ret.uwwLatitudeSpecified = !(rdr["uwwLatitude"] is System.DBNull);
			 if (ret.uwwLatitudeSpecified)
			 {
				  ret.uwwLatitude = convertDecimal(rdr["uwwLatitude"]);
			 }
			 ret.uwwLongitudeSpecified = !(rdr["uwwLongitude"] is System.DBNull);
			 if (ret.uwwLongitudeSpecified)
			 {
				  ret.uwwLongitude = convertDecimal(rdr["uwwLongitude"]);
			 }
        
          if (rdr["uwwNUTS"] is DBNull)
          {
              ret.uwwNUTS=null;
          }else
          {
              // NUTS codes come from T_NUTS's nutNUTS column, as for agglomerations and discharge
              // points.
              ret.uwwNUTS = dataSet.Tables["T_NUTS"].Rows.Find(rdr["uwwNUTS"])["nutNUTS"] as string;
          }
        
          ret.uwwLoadEnteringUWWTPSpecified = true;
			 if (rdr["uwwLoadEnteringUWWTP"] is System.DBNull)
			 {
				  ret.uwwLoadEnteringUWWTPSpecified = false;
			 }
			 else
			 {
				  // Incoming load and capacity are whole numbers, following the parsing rule noted
				  // in readAgglomeration.
				  ret.uwwLoadEnteringUWWTP = Int64.Parse(rdr["uwwLoadEnteringUWWTP"].ToString());
			 }
			 ret.uwwCapacitySpecified = true;
			 if (rdr["uwwCapacity"] is System.DBNull)
			 {
				  ret.uwwCapacitySpecified = false;
			 }
			 else
			 {
				  ret.uwwCapacity = Int64.Parse(rdr["uwwCapacity"].ToString());
			 }
			 // Each treatment and disinfection option is an optional yes/no value with its own
			 // flag, so a row can leave any of them unreported.
			 ret.uwwPrimaryTreatmentSpecified = true;
			 if (rdr["uwwPrimaryTreatment"] is System.DBNull)
			 {
				  ret.uwwPrimaryTreatmentSpecified = false;
			 }
			 else
			 {
				  ret.uwwPrimaryTreatment = (bool)rdr["uwwPrimaryTreatment"];
			 }
			 ret.uwwSecondaryTreatmentSpecified = true;
			 if (rdr["uwwSecondaryTreatment"] is System.DBNull)
			 {
				  ret.uwwSecondaryTreatmentSpecified = false;
			 }
			 else
			 {
				  ret.uwwSecondaryTreatment = (bool)rdr["uwwSecondaryTreatment"];
			 }
			 ret.uwwOtherTreatmentSpecified = true;
			 if (rdr["uwwOtherTreatment"] is System.DBNull)
			 {
				  ret.uwwOtherTreatmentSpecified = false;
			 }
			 else
			 {
				  ret.uwwOtherTreatment = (bool)rdr["uwwOtherTreatment"];
			 }
			 ret.uwwNRemovalSpecified = true;
			 if (rdr["uwwNRemoval"] is System.DBNull)
			 {
				  ret.uwwNRemovalSpecified = false;
			 }
			 else
			 {
				  ret.uwwNRemoval = (bool)rdr["uwwNRemoval"];
			 }
			 ret.uwwPRemovalSpecified = true;
			 if (rdr["uwwPRemoval"] is System.DBNull)
			 {
				  ret.uwwPRemovalSpecified = false;
			 }
			 else
			 {
				  ret.uwwPRemoval = (bool)rdr["uwwPRemoval"];
			 }
			 ret.uwwUVSpecified = true;
			 if (rdr["uwwUV"] is System.DBNull)
			 {
				  ret.uwwUVSpecified = false;
			 }
			 else
			 {
				  ret.uwwUV = (bool)rdr["uwwUV"];
			 }
			 ret.uwwChlorinationSpecified = true;
			 if (rdr["uwwChlorination"] is System.DBNull)
			 {
				  ret.uwwChlorinationSpecified = false;
			 }
			 else
			 {
				  ret.uwwChlorination = (bool)rdr["uwwChlorination"];
			 }
			 ret.uwwOzonationSpecified = true;
			 if (rdr["uwwOzonation"] is System.DBNull)
			 {
				  ret.uwwOzonationSpecified = false;
			 }
			 else
			 {
				  ret.uwwOzonation = (bool)rdr["uwwOzonation"];
			 }
			 ret.uwwSandFiltrationSpecified = true;
			 if (rdr["uwwSandFiltration"] is System.DBNull)
			 {
				  ret.uwwSandFiltrationSpecified = false;
			 }
			 else
			 {
				  ret.uwwSandFiltration = (bool)rdr["uwwSandFiltration"];
			 }
			 ret.uwwMicroFiltrationSpecified = true;
			 if (rdr["uwwMicroFiltration"] is System.DBNull)
			 {
				  ret.uwwMicroFiltrationSpecified = false;
			 }
			 else
			 {
				  ret.uwwMicroFiltration = (bool)rdr["uwwMicroFiltration"];
			 }
			 ret.uwwOtherSpecified = true;
			 if (rdr["uwwOther"] is System.DBNull)
			 {
				  ret.uwwOtherSpecified = false;
			 }
			 else
			 {
				  ret.uwwOther = (bool)rdr["uwwOther"];
			 }
		  
          ret.uwwSpecification=rdr["uwwSpecification"] as string;
          
          // Each performance rating is an optional T_LOV reference. Null stays null; otherwise the
          // row's lovKey text is used.
          if(rdr["uwwBOD5Perf"] is DBNull)
          {
              ret.uwwBOD5Perf=null;
          }else
          {
              ret.uwwBOD5Perf = dataSet.Tables["T_LOV"].Rows.Find(rdr["uwwBOD5Perf"])["lovKey"] as string;
          }
          if(rdr["uwwCODPerf"] is DBNull)
          {
              ret.uwwCODPerf=null;
          }else
          {
              ret.uwwCODPerf = dataSet.Tables["T_LOV"].Rows.Find(rdr["uwwCODPerf"])["lovKey"] as string;
          }
          if(rdr["uwwTSSPerf"] is DBNull)
          {
              ret.uwwTSSPerf=null;
          }else
          {
              ret.uwwTSSPerf = dataSet.Tables["T_LOV"].Rows.Find(rdr["uwwTSSPerf"])["lovKey"] as string;
          }
          if(rdr["uwwNTotPerf"] is DBNull)
          {
              ret.uwwNTotPerf=null;
          }else
          {
              ret.uwwNTotPerf = dataSet.Tables["T_LOV"].Rows.Find(rdr["uwwNTotPerf"])["lovKey"] as string;
          }
          if(rdr["uwwPTotPerf"] is DBNull)
          {
              ret.uwwPTotPerf=null;
          }else
          {
              ret.uwwPTotPerf = dataSet.Tables["T_LOV"].Rows.Find(rdr["uwwPTotPerf"])["lovKey"] as string;
          }
          if(rdr["uwwOtherPerf"] is DBNull)
          {
              ret.uwwOtherPerf=null;
          }else
          {
              ret.uwwOtherPerf = dataSet.Tables["T_LOV"].Rows.Find(rdr["uwwOtherPerf"])["lovKey"] as string;
          }
          
          // The three reasons for failure are optional yes/no values, each flagged separately.
          ret.uwwBadPerformanceSpecified = true;
			 if (rdr["uwwBadPerformance"] is System.DBNull)
			 {
				  ret.uwwBadPerformanceSpecified = false;
			 }
			 else
			 {
				  ret.uwwBadPerformance = (bool)rdr["uwwBadPerformance"];
			 }
			 ret.uwwAccidentsSpecified = true;
			 if (rdr["uwwAccidents"] is System.DBNull)
			 {
				  ret.uwwAccidentsSpecified = false;
			 }
			 else
			 {
				  ret.uwwAccidents = (bool)rdr["uwwAccidents"];
			 }
			 ret.uwwBadDesignSpecified = true;
			 if (rdr["uwwBadDesign"] is System.DBNull)
			 {
				  ret.uwwBadDesignSpecified = false;
			 }
			 else
			 {
				  ret.uwwBadDesign = (bool)rdr["uwwBadDesign"];
			 }
          ret.uwwInformation=rdr["uwwInformation"] as string;
          
          ret.uwwBODIncomingMeasuredSpecified = true;
			 if (rdr["uwwBODIncomingMeasured"] is System.DBNull)
			 {
				  ret.uwwBODIncomingMeasuredSpecified = false;
			 }
			 else
			 {
				  // These loads use the culture-sensitive double parse rather than convertDecimal.
				  // The separator rule and the double precision limit noted for aggC1 apply to
				  // each of them.
				  ret.uwwBODIncomingMeasured = (decimal)double.Parse(rdr["uwwBODIncomingMeasured"].ToString());
			 }
			 ret.uwwBODIncomingEstimatedSpecified = true;
			 if (rdr["uwwBODIncomingEstimated"] is System.DBNull)
			 {
				  ret.uwwBODIncomingEstimatedSpecified = false;
			 }
			 else
			 {
				  ret.uwwBODIncomingEstimated = (decimal)double.Parse(rdr["uwwBODIncomingEstimated"].ToString());
			 }
			 ret.uwwBODIncomingCalculatedSpecified = true;
			 if (rdr["uwwBODIncomingCalculated"] is System.DBNull)
			 {
				  ret.uwwBODIncomingCalculatedSpecified = false;
			 }
			 else
			 {
				  ret.uwwBODIncomingCalculated = (decimal)double.Parse(rdr["uwwBODIncomingCalculated"].ToString());
			 }
			 ret.uwwCODIncomingMeasuredSpecified = true;
			 if (rdr["uwwCODIncomingMeasured"] is System.DBNull)
			 {
				  ret.uwwCODIncomingMeasuredSpecified = false;
			 }
			 else
			 {
				  ret.uwwCODIncomingMeasured = (decimal)double.Parse(rdr["uwwCODIncomingMeasured"].ToString());
			 }
			 ret.uwwCODIncomingEstimatedSpecified = true;
			 if (rdr["uwwCODIncomingEstimated"] is System.DBNull)
			 {
				  ret.uwwCODIncomingEstimatedSpecified = false;
			 }
			 else
			 {
				  ret.uwwCODIncomingEstimated = (decimal)double.Parse(rdr["uwwCODIncomingEstimated"].ToString());
			 }
			 ret.uwwCODIncomingCalculatedSpecified = true;
			 if (rdr["uwwCODIncomingCalculated"] is System.DBNull)
			 {
				  ret.uwwCODIncomingCalculatedSpecified = false;
			 }
			 else
			 {
				  ret.uwwCODIncomingCalculated = (decimal)double.Parse(rdr["uwwCODIncomingCalculated"].ToString());
			 }
			 ret.uwwNIncomingMeasuredSpecified = true;
			 if (rdr["uwwNIncomingMeasured"] is System.DBNull)
			 {
				  ret.uwwNIncomingMeasuredSpecified = false;
			 }
			 else
			 {
				  ret.uwwNIncomingMeasured = (decimal)double.Parse(rdr["uwwNIncomingMeasured"].ToString());
			 }
			 ret.uwwNIncomingEstimatedSpecified = true;
			 if (rdr["uwwNIncomingEstimated"] is System.DBNull)
			 {
				  ret.uwwNIncomingEstimatedSpecified = false;
			 }
			 else
			 {
				  ret.uwwNIncomingEstimated = (decimal)double.Parse(rdr["uwwNIncomingEstimated"].ToString());
			 }
			 ret.uwwNIncomingCalculatedSpecified = true;
			 if (rdr["uwwNIncomingCalculated"] is System.DBNull)
			 {
				  ret.uwwNIncomingCalculatedSpecified = false;
			 }
			 else
			 {
				  ret.uwwNIncomingCalculated = (decimal)double.Parse(rdr["uwwNIncomingCalculated"].ToString());
			 }
          
			 ret.uwwPIncomingMeasuredSpecified = true;
			 if (rdr["uwwPIncomingMeasured"] is System.DBNull)
			 {
				  ret.uwwPIncomingMeasuredSpecified = false;
			 }
			 else
			 {
				  ret.uwwPIncomingMeasured = (decimal)double.Parse(rdr["uwwPIncomingMeasured"].ToString());
			 }
			 ret.uwwPIncomingEstimatedSpecified = true;
			 if (rdr["uwwPIncomingEstimated"] is System.DBNull)
			 {
				  ret.uwwPIncomingEstimatedSpecified = false;
			 }
			 else
			 {
				  ret.uwwPIncomingEstimated = (decimal)double.Parse(rdr["uwwPIncomingEstimated"].ToString());
			 }
			 ret.uwwPIncomingCalculatedSpecified = true;
			 if (rdr["uwwPIncomingCalculated"] is System.DBNull)
			 {
				  ret.uwwPIncomingCalculatedSpecified = false;
			 }
			 else
			 {
				  ret.uwwPIncomingCalculated = (decimal)double.Parse(rdr["uwwPIncomingCalculated"].ToString());
			 }
          
			 ret.uwwBODDischargeMeasuredSpecified = true;
			 // The reader columns are spelled Discharged while the report properties are spelled
			 // Discharge. A rename on either side must be matched separately on the other.
			 if (rdr["uwwBODDischargedMeasured"] is System.DBNull)
			 {
				  ret.uwwBODDischargeMeasuredSpecified = false;
			 }
			 else
			 {
				  ret.uwwBODDischargeMeasured = (decimal)double.Parse(rdr["uwwBODDischargedMeasured"].ToString());
			 }
			 ret.uwwBODDischargeEstimatedSpecified = true;
			 if (rdr["uwwBODDischargedEstimated"] is System.DBNull)
			 {
				  ret.uwwBODDischargeEstimatedSpecified = false;
			 }
			 else
			 {
				  ret.uwwBODDischargeEstimated = (decimal)double.Parse(rdr["uwwBODDischargedEstimated"].ToString());
			 }
			 ret.uwwBODDischargeCalculatedSpecified = true;
			 if (rdr["uwwBODDischargedCalculated"] is System.DBNull)
			 {
				  ret.uwwBODDischargeCalculatedSpecified = false;
			 }
			 else
			 {
				  ret.uwwBODDischargeCalculated = (decimal)double.Parse(rdr["uwwBODDischargedCalculated"].ToString());
			 }
			 ret.uwwCODDischargeMeasuredSpecified = true;
			 if (rdr["uwwCODDischargedMeasured"] is System.DBNull)
			 {
				  ret.uwwCODDischargeMeasuredSpecified = false;
			 }
			 else
			 {
				  ret.uwwCODDischargeMeasured = (decimal)double.Parse(rdr["uwwCODDischargedMeasured"].ToString());
			 }
			 ret.uwwCODDischargeEstimatedSpecified = true;
			 if (rdr["uwwCODDischargedEstimated"] is System.DBNull)
			 {
				  ret.uwwCODDischargeEstimatedSpecified = false;
			 }
			 else
			 {
				  ret.uwwCODDischargeEstimated = (decimal)double.Parse(rdr["uwwCODDischargedEstimated"].ToString());
			 }
			 ret.uwwCODDischargeCalculatedSpecified = true;
			 if (rdr["uwwCODDischargedCalculated"] is System.DBNull)
			 {
				  ret.uwwCODDischargeCalculatedSpecified = false;
			 }
			 else
			 {
				  ret.uwwCODDischargeCalculated = (decimal)double.Parse(rdr["uwwCODDischargedCalculated"].ToString());
			 }
			 ret.uwwNDischargeMeasuredSpecified = true;
			 if (rdr["uwwNDischargedMeasured"] is System.DBNull)
			 {
				  ret.uwwNDischargeMeasuredSpecified = false;
			 }
			 else
			 {
				  ret.uwwNDischargeMeasured = (decimal)double.Parse(rdr["uwwNDischargedMeasured"].ToString());
			 }
			 ret.uwwNDischargeEstimatedSpecified = true;
			 if (rdr["uwwNDischargedEstimated"] is System.DBNull)
			 {
				  ret.uwwNDischargeEstimatedSpecified = false;
			 }
			 else
			 {
				  ret.uwwNDischargeEstimated = (decimal)double.Parse(rdr["uwwNDischargedEstimated"].ToString());
			 }
			 ret.uwwNDischargeCalculatedSpecified = true;
			 if (rdr["uwwNDischargedCalculated"] is System.DBNull)
			 {
				  ret.uwwNDischargeCalculatedSpecified = false;
			 }
			 else
			 {
				  ret.uwwNDischargeCalculated = (decimal)double.Parse(rdr["uwwNDischargedCalculated"].ToString());
			 }
          
			 ret.uwwPDischargeMeasuredSpecified = true;
			 if (rdr["uwwPDischargedMeasured"] is System.DBNull)
			 {
				  ret.uwwPDischargeMeasuredSpecified = false;
			 }
			 else
			 {
				  ret.uwwPDischargeMeasured = (decimal)double.Parse(rdr["uwwPDischargedMeasured"].ToString());
			 }
			 ret.uwwPDischargeEstimatedSpecified = true;
			 if (rdr["uwwPDischargedEstimated"] is System.DBNull)
			 {
				  ret.uwwPDischargeEstimatedSpecified = false;
			 }
			 else
			 {
				  ret.uwwPDischargeEstimated = (decimal)double.Parse(rdr["uwwPDischargedEstimated"].ToString());
			 }
			 ret.uwwPDischargeCalculatedSpecified = true;
			 if (rdr["uwwPDischargedCalculated"] is System.DBNull)
			 {
				  ret.uwwPDischargeCalculatedSpecified = false;
			 }
			 else
			 {
				  ret.uwwPDischargeCalculated = (decimal)double.Parse(rdr["uwwPDischargedCalculated"].ToString());
			 }
          
			 ret.uwwWasteWaterTreatedSpecified = true;
			 if (rdr["uwwWasteWaterTreated"] is System.DBNull)
			 {
				  ret.uwwWasteWaterTreatedSpecified = false;
			 }
			 else
			 {
				  // The treated waste water volume follows the same double-based parse as the
				  // loads.
				  ret.uwwWasteWaterTreated = (decimal)double.Parse(rdr["uwwWasteWaterTreated"].ToString());
			 }
        
          if (rdr["uwwMethodWasteWaterTreated"] is DBNull)
          {
              ret.uwwMethodWasteWaterTreated=null;
          }else
          {
              // The method behind the treated volume is an optional T_LOV reference, resolved like
              // the performance ratings.
              ret.uwwMethodWasteWaterTreated = dataSet.Tables["T_LOV"].Rows.Find(rdr["uwwMethodWasteWaterTreated"])["lovKey"] as string;
          }
          ret.uwwRemarks=rdr["uwwRemarks"] as string;
          
          return ret;
        }
        #endregion

        #region Helper methods

        /// <summary>
        /// Converts a column value of a common numeric type to decimal. Null and DBNull map to the
        /// sentinel Decimal.MinValue rather than throwing. Float and double are cast directly,
        /// which throws OverflowException for NaN, infinity or values beyond the decimal range.
        /// Decimal passes through unchanged. Any other value, such as an Int32 42, is converted
        /// through its text, so "42" gives 42m.
        /// </summary>
        public static Decimal convertDecimal(object obj)
        {
            // Null is tested first, because the ToString call at the end would otherwise throw on
            // it.
            if (obj == null) return Decimal.MinValue;
            if (obj is DBNull) return Decimal.MinValue;
            if (obj is Single) return (decimal)(Single)obj;
            if (obj is Double) return (decimal)(Double)obj;
            if (obj is Decimal) return (decimal)obj;
            // This fallback parse uses the current culture's number format, so the text must use
            // that culture's decimal separator.
            return Decimal.Parse(obj.ToString());
        }
        /// <summary>
        /// Converts a column value to Int64, with Int64.MinValue as the sentinel for null and
        /// DBNull. Float and double casts truncate toward zero, so 3.9 gives 3 and -3.9 gives -3.
        /// Decimal casts truncate the same way and throw OverflowException beyond the Int64 range.
        /// </summary>
        public static Int64 convertInt64(object obj)
        {
            if (obj == null) return Int64.MinValue;
            if (obj is DBNull) return Int64.MinValue;
            if (obj is Single) return (Int64)(Single)obj;
            if (obj is Double) return (Int64)(Double)obj;
            if (obj is Decimal) return (Int64)(Decimal)obj;
            // Int32 is widened without a string round trip. Int64 itself and other integer types
            // fall through to the text parse below, which accepts a plain integer string only.
            if (obj is Int32) return (Int32)obj;
            return Int64.Parse(obj.ToString());
        }

        #endregion
        }
}
