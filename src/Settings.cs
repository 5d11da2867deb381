namespace CabineTrack.Talvonia.WarehouseRFIDVerification
{
    /// <summary>
    /// Fixed settings of the station. The MXE_* members are the keys of app settings whose values
    /// are in App.config.
    /// </summary>
    public static class Settings
    {
        public const bool DEBUG_MODE = false;

        /// <summary>
        /// COM port of the badge reader; empty when badges are typed in.
        /// </summary>
        public const string BADGE_READER_NAME = "";
        public const string CWS_CLIENT_NAME = "WarehouseRFIDVerification";
        public const string CWS_BASE_URL = "file:///tmp/cws-core";

        public const bool LOG_DATAGRAMS = false;
        public const bool LOG_STATISTICS = false;
        public const bool LOG_MEASUREMENTS = false;

        public const string MXE_USE_ANTENNA_ONE = "MXE_USE_ANTENNA_ONE";
        public const string MXE_VERIFY_USING_ANTENNA = "MXE_VERIFY_USING_ANTENNA";
        public const string MXE_RFID_POWER_LEVEL = "MXE_RFID_POWER_LEVEL";
        public const string MXE_READ_FOR_MS = "MXE_READ_FOR_MS";
    }
}
