namespace MArcImportExport.Properties
{
    /// <summary>
    /// Application settings; the values come from the application's config file, else from the
    /// defaults given here.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Product key name, used in the registry paths of the import service.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("MAR12")]
        public string Product
        {
            get { return (string)this["Product"]; }
        }

        /// <summary>
        /// Online help address; {language} and {section} are replaced by the help language and topic.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("https://help.example.com/{language}/importexport/{section}.htm")]
        public string OnlineHelpURL
        {
            get { return (string)this["OnlineHelpURL"]; }
        }

        /// <summary>
        /// Whether the user picker lists all users when it opens without a query.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("True")]
        public bool ReadAllUsers
        {
            get { return (bool)this["ReadAllUsers"]; }
        }
    }
}
