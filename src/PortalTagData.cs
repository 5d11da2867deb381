using System;
using NorthernApex.RFID.EPCglobal.TDS;
using NorthernApex.CabineTRACK.AWC;

namespace CabineTrack.Talvonia.WarehouseRFIDVerification
{
    public class PortalTagData
    {
        EPCEncoding _EPCData;
        int _ErrorCode;
        IAWCTag AWCTag_;

        public PortalTagData(String EPCHexData)
        {
            EPCData = new EPCEncoding(EPCHexData);
            ErrorCode = 0;
            // as yields null when the encoding does not implement IAWCTag, and ValidateTag then
            // rejects the tag with error code 2.
            AWCTag = EPCData as IAWCTag;
        }

        public EPCEncoding EPCData { get { return this._EPCData; } set { this._EPCData = value; } }
        public int ErrorCode { get { return this._ErrorCode; } set { this._ErrorCode = value; } }
        public IAWCTag AWCTag { get { return this.AWCTag_; } set { this.AWCTag_ = value; } }
    }
}
