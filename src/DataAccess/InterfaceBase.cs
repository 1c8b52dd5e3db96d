/*
 * Provides the shared base for the classes that import and export data as tab-separated text and
 * as XML. A subclass receives the open connection, the transaction it must run under and a format
 * converter, and implements the four abstract import/export methods. Helpers here turn database
 * values into export text (getReaderValueString) and turn text or typed values into command
 * parameter values according to each parameter's DbType (setParameterValue). The validation
 * helpers write an error or info text through a ref argument and return false when there is a
 * problem; subclasses combine them in an override of checkQAACRule. The Logger property must be
 * assigned before any logging or reportSuccess/reportFail call, because every one of them
 * dereferences logger.
 */
using System;
using System.Data;
using System.IO;

namespace at.zenterix.uwwtd2008.DataAccess {
     abstract class InterfaceBase {



        protected IDbConnection conn;
        protected IDbTransaction trans;
        protected DataFormatConverter conv;
        /// <summary>
        /// Null until the Logger property is set; logInfo, logError, logSpecial, reportFail and
        /// reportSuccess all dereference it.
        /// </summary>
        protected at.zenterix.uwwtd2008.Items.LoggingClass logger;
        /// <summary>
        /// Holds the class name minus its first nine characters, set in the constructor and passed
        /// to the logger with every entry.
        /// </summary>
        protected string logPrefix;
        /// <summary>
        /// Shared factory for commands, parameters and LOV lookups, taken from the singleton when
        /// the instance is created.
        /// </summary>
        protected DataAccessFactory dataFactory = DataAccessFactory.Instance;



        public InterfaceBase(IDbConnection conn, IDbTransaction trans, DataFormatConverter conv) {
            this.conn = conn;
            this.trans = trans;
            this.conv = conv;
            // Cuts the first nine characters from the runtime class name, so InterfaceUwwAgglo
            // gives UwwAgglo; a subclass name shorter than nine characters makes Substring throw
            // ArgumentOutOfRangeException.
            logPrefix = this.GetType().Name.Substring(9);

        }

        public at.zenterix.uwwtd2008.Items.LoggingClass Logger {
            set { logger = value; }
            get { return logger; }
        }

        /// <summary>
        /// Implementations read or write the rows of the report period given by repPeriod;
        /// importXML receives the deserialized items as object and must cast them itself.
        /// </summary>
        public abstract void importData(StreamReader rdr, DataRow repPeriod);
        public abstract void exportData(StreamWriter wr, DataRow repPeriod);
        public abstract void exportXML(at.zenterix.uwwtd2008.xml.UWWTD_DataUWWTD_Report report, DataRow repPeriod);
        public abstract void importXML(object collection, DataRow repPeriod);

        public void reportFail() {
            logger.reportFail(logPrefix);
        }

        public void reportSuccess() {
            logger.reportSuccess(logPrefix);
        }

        /// <summary>
        /// Turns a column value into export text: null and DBNull give an empty string, strings
        /// pass unchanged, dates and the listed numeric types go through the converter, booleans
        /// become Y or N, and any other type falls back to ToString.
        /// </summary>
        protected string getReaderValueString(Object value) {
            if (value is DBNull || value == null) return "";
            if (value is String) return value as String;

            if (value is DateTime) return conv.formatDateLong((DateTime)value);
            if (value is double) return conv.format((double)value);
            if (value is float) return conv.format((float)value);
            if (value is decimal) return conv.format((decimal)value);
            if (value is Int64) return conv.format((Int64)value);
            if (value is Int32) return conv.format((Int32)value);
            if (value is Boolean) return ((Boolean)value) ? "Y" : "N";

            return value.ToString();
        }

        /// <summary>
        /// Finds the parameter's position by its name and delegates to the index overload, so name
        /// must match a ParameterName already added to cmd.
        /// </summary>
        protected void setParameterValue(IDbCommand cmd, String name, Object value) {
            setParameterValue(cmd, cmd.Parameters.IndexOf(name), value);
        }



        /// <summary>
        /// Assigns a value to the parameter at position idx. null becomes DBNull, and an existing
        /// DBNull is kept. Outside latitude/longitude columns, any value that is not a string
        /// passes through unchanged.
        /// </summary>
        protected void setParameterValue(IDbCommand cmd, int idx, Object value) {
            IDbDataParameter param = (IDbDataParameter)cmd.Parameters[idx];
            String tmp = null;

            if (value == null) {
                param.Value = DBNull.Value;
                return;
            } else if (value is DBNull) {
                param.Value = value;
                return;
            }

            // Parameters bound to a column ending in Latitude or Longitude are always stored as
            // decimal: a decimal goes through toDBDecimal, a string is parsed with importDecimal,
            // and any other type, or a parse result that is neither decimal nor DBNull, becomes
            // NULL, so a double 47.5 is stored as NULL.
            if (param.SourceColumn.EndsWith("Latitude")
                || param.SourceColumn.EndsWith("Longitude")) {
                //always use decimal for lat/Lon - specific Database Type
                if (value is decimal) {
                    param.Value = DataAccessFactory.toDBDecimal(value);
                    return;
                }
                tmp = value as String;
                if (tmp == null) {
                    param.Value = DBNull.Value;
                    return;
                }
                Object decimalValue = conv.importDecimal(tmp);
                if (decimalValue is decimal) {
                    param.Value = DataAccessFactory.toDBDecimal(decimalValue);
                    return;
                }
                if (decimalValue is System.DBNull) {
                    param.Value = decimalValue;
                    return;
                }
                param.Value = DBNull.Value;
                return;
            }



            // From here only strings are converted, chosen by the parameter's DbType: for example
            // "12" on an Int64 parameter becomes the importInt64 result, while "12" on a String
            // parameter stays text.
            tmp = value as String;
            if (tmp == null) {
                param.Value = value;
                return;
            }
            if (param.DbType == System.Data.DbType.Int32) {
                param.Value = conv.importInt32(tmp);
                return;
            }
            if (param.DbType == System.Data.DbType.Int64) {
                param.Value = conv.importInt64(tmp);
                return;
            }
            if (param.DbType == System.Data.DbType.Decimal) {
                param.Value = conv.importDecimal(tmp);
                return;
            }
            if (param.DbType == System.Data.DbType.Double) {
                param.Value = conv.importDouble(tmp);
                return;
            }
            if (param.DbType == System.Data.DbType.Single) {
                param.Value = (float)conv.importDouble(tmp);
                return;
            }
            if (param.DbType == System.Data.DbType.Time
                || param.DbType == System.Data.DbType.Date
                || param.DbType == System.Data.DbType.DateTime) {
                param.Value = conv.parseDate(tmp);
                return;
            }
            if (param.DbType == System.Data.DbType.String) {
                param.Value = tmp;
                return;
            }
            if (param.DbType == System.Data.DbType.Boolean) {
                // Y and N are accepted in any case; any other text goes to Boolean.Parse, which
                // accepts True/False and throws FormatException otherwise.
                if (tmp.ToUpper().Equals("Y") || tmp.ToUpper().Equals("N")) {
                    param.Value = tmp.ToUpper().Equals("Y");
                    return;
                }
                param.Value = Boolean.Parse(tmp);
                return;
            }
            // For a DbType not handled above, the parameter's Value is left as it was and only a
            // console message is written.
            System.Console.WriteLine("Found invalid Parameter " + param.ParameterName);
        }

        /// <summary>
        /// Returns Decimal.MinValue as a marker for null or DBNull, so callers must test for it;
        /// other types are cast, or parsed from their ToString text.
        /// </summary>
        public static decimal convertDecimal(object obj) {
            if (obj == null || obj is DBNull) return Decimal.MinValue;
            if (obj is float) return (decimal)(float)(obj);
            if (obj is double) return (decimal)(double)(obj);
            if (obj is decimal) return (decimal)(obj);
            return Decimal.Parse(obj.ToString());
        }

        /// <summary>
        /// Uses the same scheme with Int64.MinValue as the null marker; float, double and decimal
        /// are truncated toward zero, so 2.9 becomes 2.
        /// </summary>
        public static Int64 convertInt64(object obj) {
            if (obj == null || obj is DBNull) return Int64.MinValue;
            if (obj is float) return (Int64)(float)(obj);
            if (obj is double) return (Int64)(double)(obj);
            if (obj is decimal) return (Int64)(decimal)(obj);
            if (obj is Int32) return (Int32)(obj);
            return Int64.Parse(obj.ToString());
        }







        protected void logInfo(String message) {
            logger.log(at.zenterix.uwwtd2008.Items.LoggingLevel.INFO, logPrefix, message);
        }

        protected void logError(String message) {
            logger.log(at.zenterix.uwwtd2008.Items.LoggingLevel.ERROR, logPrefix, message);
        }

        /// <summary>
        /// Lets a subclass log at a level given as a string; like the other helpers, it tags the
        /// entry with logPrefix.
        /// </summary>
        protected void logSpecial(string logLevel, String message) {
            logger.log(logLevel, logPrefix, message);
        }


        /// <summary>
        /// checkQAACRule does the FieldValidation
        /// </summary>
        /// <param name="value">the value to check</param>
        /// <param name="fieldName">the Name of the field</param>
        /// <param name="repPeriod">the reportPeriod of the report - some checks need the period-specific lovs.</param>
        public virtual bool checkQAACRule(Object value, String fieldName, DataRow repPeriod, bool isImport, string lineInfo) {
            // The base accepts every value; subclasses override this method to log and reject
            // invalid fields.
            return true;
        }

        public bool checkFieldMandatoryPresence(Object value, String fieldName, ref String errorText) {
            return checkFieldMandatoryPresence(value, fieldName, ref errorText, null);
        }

        /// <summary>
        /// A value counts as missing when it is null, DBNull or an empty string; whitespace still
        /// counts as present. When the value is missing, errorText becomes "&lt;field&gt; is Master
        /// Data", plus " - additionalText" when that is given; otherwise errorText is left
        /// untouched.
        /// </summary>
        public bool checkFieldMandatoryPresence(Object value, String fieldName, ref String errorText, String additionalText) {
            bool errorSet = true;
            if (value == null || (value is DBNull)) {
                errorSet = false;
            } else {
                if (value is String) {
                    if (((String)value).Length < 1) errorSet = false;
                }
            }
            if (!errorSet) {
                errorText = fieldName + " is Master Data";
                if (additionalText != null) {
                    errorText += " - " + additionalText;
                }
            }
            return errorSet;

        }

        public bool checkOptionalPresence(Object value, String fieldName, ref String infoText) {
            return checkOptionalPresence(value, fieldName, ref infoText, null);
        }


        /// <summary>
        /// Applies the same test as checkFieldMandatoryPresence, but the text reads "&lt;field&gt;
        /// is not set"; InterfaceUwwAgglo uses a false result to skip further checks, not as an
        /// error.
        /// </summary>
        public bool checkOptionalPresence(Object value, String fieldName, ref String infoText, String additionalText) {
            bool errorSet = true;
            if (value == null || (value is DBNull)) {
                errorSet = false;
            } else {
                if (value is String) {
                    if (((String)value).Length < 1) errorSet = false;
                }
            }
            if (!errorSet) {
                infoText = fieldName + " is not set";
                if (additionalText != null) {
                    infoText += " - " + additionalText;
                }
            }
            return errorSet;
        }



        /// <summary>
        /// Validates a value against the list of values named lovName, and missing values pass. On
        /// import the value is a key text looked up with getLovRowByKey, and a row whose lovID is
        /// DBNull means no match. On export the value is an ID, and the row found by getLovRowByID
        /// must belong to lovName.
        /// </summary>
        public bool checkLOVValue(Object value, String fieldName, String lovName, ref String infoText, bool isImport, String additionalText) {

            bool errorSet = true;
            String errorText = "";

            if (value == null || (value is DBNull)) {
                return true;
            } else {
                if (value is String) {
                    if (((String)value).Length < 1) return true;
                }
            }



            if (isImport) {
                if (!(value is String)) {
                    errorText = fieldName + " error in program execution - on import this item should be Text";
                    errorSet = false;
                } else {
                    DataRow row = dataFactory.getLovRowByKey(lovName, value as String);
                    if (row["lovID"] is DBNull) {
                        errorSet = false;
                        errorText = fieldName + " has incorrect value for '" + lovName + "' (" + value + ")";
                        DataView view = dataFactory.getLovViewByKey(lovName);
                        // Allowed keys are appended only for short lists of up to four entries,
                        // giving for example "; Allowed: A, B, C".
                        if (view.Count < 5) {
                            errorText += "; Allowed: ";
                            bool firstrun = true;
                            foreach (DataRowView dr in view) {
                                if (!firstrun) errorText += ", ";
                                firstrun = false;
                                errorText += dr["lovKey"];
                            }
                        }
                    }
                }
            } else {
                DataRow row = dataFactory.getLovRowByID(value);
                if (!row["lovName"].Equals(lovName)) {
                    errorSet = false;
                    errorText = fieldName + " has incorrect value for '" + lovName + "' (" + value + ")";
                }
            }
            // infoText is written only on failure, in the same format as the presence checks.
            if (!errorSet) {
                infoText = errorText;
                if (additionalText != null) {
                    infoText += " - " + additionalText;
                }
            }
            return errorSet;
        }

    }

    
    
}
