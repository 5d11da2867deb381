/*
 * Holds the application's settings: logging, window placement, installed resource codes, reader
 * antenna settings, endpoint, warehouse, inactivity timeout, access names and passwords, and SQL
 * connection parts. The constructor runs SetDefaults, so every new instance already has a value in
 * each property it assigns. OnCreateDefaultProvider overrides the base configuration class's hook
 * and returns a provider that stores these settings as JSON in the application data folder.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Westwind.Utilities.Configuration;

namespace CabineTrack.Talvonia.WarehouseRFIDVerification
{
    public partial class AppConfig : AppConfiguration
    {
        internal const string RootNamespace =
            "CabineTrack.Talvonia.WarehouseRFIDVerification";

        const bool _verboseLoggingEnabled_Default = false;
        const string RG900_SerialNumber_Default = "VszE3PyWU0sG/AwIowG+JPE7SRSE1dmElTzA26m7uJo=";
        const string RG900_RFIDAntenna_Default = "IuRt0b0Wzqjnj3dIbqMTrD+K8PVMfD9WvHN7IAE8ktQ=";
        const string RG900_Antenna_Default = "pEGxX+mjz1ZmEZCguTud7H0EEnKIzIclCWfPO1KJTRE=";
        const string CoreEndpointName_Default = "";

        /// <summary>
        /// Assigned to the byte property RG900_Antenna. A constant int converts to byte implicitly
        /// only when it lies within 0 to 255, so a value outside that range would not compile.
        /// </summary>
        const int RG900_AntennaPort_Default = 1;
        const double RG900_AntennaPowerDbm_Default = 21;

        const string InstalledResourceCode1_default = "CWSSnapshot";
        const string InstalledResourceCode2_default = "";
        const string InstalledResourceCode3_default = "";


        const bool _verifyRemovedPalletConfirmationDialog_Default = false;

        const string SQLDataSource_default = "E1";
        const string SQLInitialCatalog_default = "netTcp_Core_eerfid";
        const string SQLTableName_default = "sqlserver.example\\SQLExpress";
        const string SQLUser_default = "eerfid";
        const string SQLPassword_default = "<sql-password>";
        const string SQLCWSTableName_default = "RFIDP1L1E";

        public AppConfig()
        {
            // Runs before any stored values are read, so settings missing from the file keep these
            // defaults.
            SetDefaults();
        }

        public bool VerboseLoggingEnabled { set; get; }

        public Point Location { set; get; }

        public FormWindowState WindowState { set; get; }

        /// <summary>
        /// Three resource code slots: the first defaults to a code, and the other two default to
        /// empty strings.
        /// </summary>
        public string InstalledResourceCode { get; set; }
        public string InstalledResourceCode2 { get; set; }
        public string InstalledResourceCode3 { get; set; }

        public string RG900_SerialNumber { get; set; }
        /// <summary>
        /// A byte, so the antenna number is limited to 0 to 255.
        /// </summary>
        public byte RG900_Antenna { get; set; }
        public double RG900_TxPower_dBm { get; set; }

        public string CoreEndpointName { get; set; }
        public string Warehouse { get; set; }
        /// <summary>
        /// The default is 3000 ms, which is 3 seconds.
        /// </summary>
        public TimeSpan InactivityTimeout { get; set; }

        // Access
        public string AllowedAdminBadges { get; set; }
        public string AdminName { get; set; }
        public string AdminPassword { get; set; }
        public string SupervisorName { get; set; }
        public string SupervisorPassword { get; set; }
        public string SupervisorRole { get; set; }
        public string OperatorName { get; set; }


        // SQL server
        public string SQLDataSource { set; get; }

        public string SQLInitialCatalog { set; get; }

        /// <summary>
        /// SetDefaults does not assign this, so it starts as false, the default for bool.
        /// </summary>
        public bool SQLIntegratedSecurity { set; get; }

        public string SQLUser { set; get; }

        public string SQLPassword { set; get; }

        public string SQLTableName { set; get; }

        /// <summary>
        /// Example for setting default configuration
        /// </summary>
        public void SetDefaults()
        {
            VerboseLoggingEnabled = _verboseLoggingEnabled_Default;
            // The window's default screen position is 20 pixels from the left and 24 from the top.
            Location = new Point(20, 24);
            WindowState = FormWindowState.Normal;


            InstalledResourceCode = InstalledResourceCode1_default;
            InstalledResourceCode2 = InstalledResourceCode2_default;
            InstalledResourceCode3 = InstalledResourceCode3_default;



            RG900_SerialNumber = "";
            RG900_Antenna = RG900_AntennaPort_Default;
            RG900_TxPower_dBm = RG900_AntennaPowerDbm_Default;

            CoreEndpointName = CoreEndpointName_Default;
            // Stores the enum member's integer value as text, so the setting holds digits rather
            // than the name E1.
            Warehouse = ((int)ModelEnums.Warehouse.E1).ToString();
            InactivityTimeout = TimeSpan.FromMilliseconds(3000);

            // An empty list lets no badge in until one is configured.
            AllowedAdminBadges = "";
            // Every name, password and role starts empty and must be configured.
            AdminName = "";
            AdminPassword = "";
            SupervisorName = "";
            SupervisorPassword = "";
            SupervisorRole = "";
            OperatorName = "";

            // The SQL connection parts come from the constants declared above.
            SQLDataSource = SQLDataSource_default;
            SQLInitialCatalog = SQLInitialCatalog_default;
            SQLTableName = SQLTableName_default;
            SQLUser = SQLUser_default;
            SQLPassword = SQLPassword_default;
        }
        /// <summary>
        /// Makes sure the application's data folder exists
        /// and uses a JSON configuration file in it
        /// </summary>
        protected override IConfigurationProvider OnCreateDefaultProvider(string sectionName, object configData)
        {
            // The folder must exist before the JSON provider can create or write its file there.
            if (!Directory.Exists(App.GetDataFolder()))
            {
                Directory.CreateDirectory(App.GetDataFolder());
            }

            // Settings are read from and written to the app's config file in the data folder. Only
            // SQLPassword is encrypted with the key; all other properties are stored as plain
            // text.
            var prov = new JsonFileConfigurationProvider<AppConfig>()
            {
                ConfigurationSection = sectionName,
                JsonConfigurationFile = Path.Combine(App.GetDataFolder(), App.ApplicationConfigFileName),
                EncryptionKey = "<encryption-key>",
                PropertiesToEncrypt = "SQLPassword"
            };

            return prov;

        }
    }
}
