/*
 * Converts between culture-specific text and typed values for file import and export. The
 * constructor fixes one CultureInfo and the matching ANSI code-page encoding, and every parse and
 * format method reads that shared culture. The import methods turn null or empty text into
 * DBNull.Value, so their results can go straight into database parameters.
 */
using System;
using System.Globalization;
using System.Text;


namespace at.zenterix.uwwtd2008.DataAccess
{
	class DataFormatConverter
	{
		private Encoding fileEncoding = null;
		private CultureInfo cultureInfo = System.Globalization.CultureInfo.CurrentCulture;



		/// <summary>
		/// A null culture name falls back to the current culture's name; the FileEncoding property
		/// returns the code-page encoding chosen here.
		/// </summary>
		public DataFormatConverter( string culture )
		{
			if ( culture == null )
				culture = System.Globalization.CultureInfo.CurrentCulture.Name;
			cultureInfo = new System.Globalization.CultureInfo( culture );
			fileEncoding = Encoding.GetEncoding( cultureInfo.TextInfo.ANSICodePage );
		}

		public Encoding FileEncoding { get { return this.fileEncoding; } }

		public Object parseDate( string str )
		{
			if ( str == null || str.Length < 1 )
			{
				return DBNull.Value;
			}
			// A trailing " ?." marker is cut off before parsing, so "01.02.2008 ?." is parsed as
			// "01.02.2008".
			if ( str.EndsWith( " ?." ) )
			{
				str = str.Substring( 0, str.Length - 3 );
			}
			return DateTime.Parse( str, cultureInfo.DateTimeFormat );
		}

		public String formatDateLong( DateTime dt )
		{
			return dt.ToString( cultureInfo.DateTimeFormat );
		}

		public String formatDateShort( DateTime dt )
		{
			return dt.ToString( cultureInfo.DateTimeFormat );
		}

		public string format( double d )
		{
			return d.ToString( cultureInfo.NumberFormat );
		}

		public string format( long l )
		{
			return l.ToString( cultureInfo.NumberFormat );
		}

		public string format( decimal d )
		{
			return d.ToString( cultureInfo.NumberFormat );
		}

		/// <summary>
		/// Returns DBNull.Value when the row has fewer than index + 1 columns, so short tab-split
		/// rows give nulls instead of an IndexOutOfRangeException.
		/// </summary>
		public Object importStringFieldNullable( string[] parts, int index )
		{
			if ( index >= parts.Length )
			{
				return DBNull.Value;
			}
			return parts[ index ];
		}

		public Object importInt32( string str )
		{
			if ( str == null || str.Length < 1 )
			{
				return DBNull.Value;
			}
			return Int32.Parse( str, cultureInfo.NumberFormat );
		}

		public Object importInt64( string str )
		{
			if ( str == null || str.Length < 1 )
			{
				return DBNull.Value;
			}
			return Int64.Parse( str, cultureInfo.NumberFormat );
		}

		public Object importDouble( string str )
		{
			if ( str == null || str.Length < 1 )
			{
				return DBNull.Value;
			}
			var dbl = Double.Parse( str, cultureInfo.NumberFormat );
			return dbl;
		}

		public Object importDecimal( string str )
		{
			if ( str == null || str.Length < 1 )
			{
				return DBNull.Value;
			}
			try
			{
				var ret = decimal.Parse( str, cultureInfo.NumberFormat );
				return ret;
			}
			catch ( FormatException )
			{
				// decimal.Parse rejects exponent notation such as "1E-5", but Double.Parse accepts
				// it, giving 1E-05, which the cast turns into 0.00001m; OverflowException is not
				// caught here.
				var d = importDouble( str );
				if ( d is Double )
				{
					double dd = (Double)d;
					var ret = (decimal)dd;
					return ret;
				}
				return d;
			}
			
		}

	}
}
