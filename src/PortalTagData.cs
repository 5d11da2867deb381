using System;
using NorthernApex.RFID.EPCglobal.TDS;
using NorthernApex.CabineTRACK.AWC;

namespace CabineTrack.Talvonia.WarehouseRFIDVerification
{
    public class PortalTagData
    {
        EPCEncoding _EPCData;
        int _ErrorCode;
        IAWCTag _AWCTag;

        public PortalTagData(String EPCHexData)
        {
            EPCData = EPCIdentifier.Identify(new EPCMemory(EPCHexData));
            ErrorCode = 0;
            // The identified encoding is the AWC one for AWC data; for any other data as yields
            // null, and ValidateTag then rejects the tag with error code 2.
            AWCTag = EPCData as IAWCTag;
        }

        public EPCEncoding EPCData { get { return this._EPCData; } set { this._EPCData = value; } }
        public int ErrorCode { get { return this._ErrorCode; } set { this._ErrorCode = value; } }
        public IAWCTag AWCTag { get { return this._AWCTag; } set { this._AWCTag = value; } }
    }
}
