namespace Valnezo.Properties
{
    /// <summary>
    /// The terminal's user settings that the register's screens read and write.
    /// </summary>
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public uint companyId
        {
            get { return ((uint)(this["companyId"])); }
            set { this["companyId"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string companyPassword
        {
            get { return ((string)(this["companyPassword"])); }
            set { this["companyPassword"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string companyName
        {
            get { return ((string)(this["companyName"])); }
            set { this["companyName"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string terminalName
        {
            get { return ((string)(this["terminalName"])); }
            set { this["terminalName"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int terminalId
        {
            get { return ((int)(this["terminalId"])); }
            set { this["terminalId"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public uint modelId
        {
            get { return ((uint)(this["modelId"])); }
            set { this["modelId"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public ushort standortnummer
        {
            get { return ((ushort)(this["standortnummer"])); }
            set { this["standortnummer"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public uint orderNumberOffset
        {
            get { return ((uint)(this["orderNumberOffset"])); }
            set { this["orderNumberOffset"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool forceVersion1Code
        {
            get { return ((bool)(this["forceVersion1Code"])); }
            set { this["forceVersion1Code"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int lastKnownVersion
        {
            get { return ((int)(this["lastKnownVersion"])); }
            set { this["lastKnownVersion"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte[] keyFile
        {
            get { return ((byte[])(this["keyFile"])); }
            set { this["keyFile"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string logo
        {
            get { return ((string)(this["logo"])); }
            set { this["logo"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string kopftext
        {
            get { return ((string)(this["kopftext"])); }
            set { this["kopftext"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string fusstext
        {
            get { return ((string)(this["fusstext"])); }
            set { this["fusstext"] = value; }
        }
    }
}
