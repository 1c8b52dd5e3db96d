using System;
using System.Windows.Forms;
using at.zenterix.uwwtd2008.Items;
using at.zenterix.uwwtd2008.DataAccess;
using at.zenterix.uwwtd2008.components;
using System.Data;
using at.zenterix.uwwtd2008.Properties;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace at.zenterix.uwwtd2008
{
    /// <summary>
    /// This is the main application for the UWWD2008 tool. 
    /// </summary>
    public static class UWWTD2008
    {
        public static Color ColNorm = SystemColors.Window;
        public static Color ColError = Color.Red;
        public static Color ColMandatory = Color.Yellow;

        public static DateTime MIN_VALID_DATE = new DateTime(1991, 1, 1, 0, 0, 0);
        public static DateTime MIN_VALID_DATE_REP = new DateTime(2006, 12, 31, 0, 0, 0);
        public static DateTime MAX_VALID_DATE = new DateTime(2020, 12, 31, 0, 0, 0);
        public static DataTable iniDataTable = null;

        /// <summary>
        /// Windows Forms requires a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Form mainForm = null;
            // Any exception from startup or from the message loop ends here and is shown in the
            // fatal error dialog instead of an unhandled crash.
            try
            {
                // Called before any form exists, so OLE Automation variant conversions use this
                // setting for the whole run; flag 1 is passed as is.
                UWWTD2008.SetVarConversionLocaleSetting(1);
                // Mono hands an exception of an event handler to Application.ThreadException and,
                // with no handler there, prints it and ends the program: thrown on from here, it
                // leaves the message loop.
                Application.ThreadException += delegate(object sender, ThreadExceptionEventArgs e)
                {
                    ExceptionDispatchInfo.Capture(e.Exception).Throw();
                };
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);

                    InitializeDBConnection();
                    
                    mainForm = new UWWTD2008MainForm();
                    Application.Run(mainForm);
            }
            catch (Exception ex)
            {
                FatalErrorDialog dlg = new FatalErrorDialog();
                dlg.setErrorMessage(ex.ToString());
                dlg.ShowDialog();
                // A window left by the message loop is closed now, not by the finalizer at exit.
                if (mainForm != null) mainForm.Dispose();
            }
        }

        [DllImport("oleaut32.dll")]
        public static extern int SetVarConversionLocaleSetting(UInt32 flags);

        private static void InitializeDBConnection()
        {
            DataAccessFactory factory = DataAccessFactory.Instance;
            IDbConnection conn = factory.GetConnection();
            try
            {
                long repId = Settings.Default.LastReportPeriod;
                // A negative stored ID means no period was chosen, so the factory is told there is
                // no current period.
                if (repId < 0)
                {
                    factory.setCurrentReportPeriod(null);
                    return;
                }

                // An unknown ID raises ArgumentOutOfRangeException; the stored setting is reset to
                // -1 so later startups take the negative branch.
                try
                {
                    UWWTDBaseCtrl.CurrentRep = ReportPeriod.LoadReportPeriod(repId);
                }
                catch (ArgumentOutOfRangeException)
                {
                    // Reportperiod not found. Invalid ID.
                    // Resetting it to -1
                    Settings.Default.LastReportPeriod = -1;
                }
            }
            finally
            {
                conn.Close();
            }
        }
    }
}
