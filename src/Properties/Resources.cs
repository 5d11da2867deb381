namespace CabineTrack.Talvonia.WarehouseRFIDVerification.Properties
{
    /// <summary>
    /// Texts and formats of the program.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Format of one TID word; the words joined give the TID text that RFIDTag.TagDataAsString gives.
        /// </summary>
        internal const string TID_WORD_FORMAT = "{0:X4}";
        internal const string UPSERT_TAG_RECORD_FAILED = "UpsertTagRecord has failed e={0}";
        internal const string NOT_CONNECTED = "Error, reader not connected";

        internal const string frmMain_CCC_ConnectionStatusChanged_ = "CCC ConnectionStatusChanged: ";
        internal const string frmMain_CCC_TagObservationSent = "CCC TagObservationSent: ";
        internal const string frmMain_CCC_TagObservationStored_ = "CCC TagObservationStored: ";
        internal const string frmMain_AccessDenied = "Access denied: this badge may not change the settings.";
        internal const string frmMain_AccessDeniedCaption = "Access Denied";
        internal const string frmMain_UpdateCoreStatus_ = ", Pending: ";
    }
}
