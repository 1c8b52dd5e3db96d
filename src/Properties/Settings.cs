namespace at.zenterix.uwwtd2008.Properties
{
    /// <summary>
    /// User settings of the program, kept between runs.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// The report period that was current when the program was last used; -1 for none.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public long LastReportPeriod
        {
            get { return ((long)(this["LastReportPeriod"])); }
            set { this["LastReportPeriod"] = value; }
        }
    }
}
