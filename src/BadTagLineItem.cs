/*
 * Record for a rejected tag, pairing its hex tag id with the error text that turned it away.
 */
using System;

namespace CabineTrack.Talvonia.WarehouseRFIDVerification
{
    public class BadTagLineItem
    {
        private String _TagId;
        private String _ErrorMessage;

        public String TagId { get { return this._TagId; } set { this._TagId = value; } }
        public String ErrorMessage { get { return this._ErrorMessage; } set { this._ErrorMessage = value; } }
       
    }

}
