using NorthernApex.Logger;
using NorthernApex.RFID.EPCglobal.TDS;

using System;
using System.Collections.Generic;

namespace CabineTrack.Talvonia.WarehouseRFIDVerification
{
    public class TagRecord
    {
        /// <summary>
        /// The number of milliseconds to wait when recording unique tags before allowing
        /// duplicate tags to be recorded as unique again.
        /// </summary>
        const int EXPIRATION_MS = 2500;

        public TagRecord()
        {
            EPCData = null;
            FirstSeen = DateTime.Now;
            LastSeen = DateTime.Now;
            Status = TagStatus.New;
        }

        public TagRecord(EPCEncoding EPCTag)
            : this()
        {
            EPCData = EPCTag;
            // Overrides the New status set by the chained constructor.
            Status = TagStatus.None;
        }

        public enum TagStatus
        {
            None,
            New,
            Duplicate,
            Expired,
        }

        public EPCEncoding EPCData { get; private set; }

        public DateTime FirstSeen { get; private set; }

        public DateTime LastSeen { get; set; }

        public string LastError { get; set; }

        public TagStatus Status { get; set; }

        /// <summary>
        /// Updates Last seen property to current time.
        /// Takes a status as a parameter to update as well.
        /// </summary>
        public void Update(TagStatus NewStatus)
        {
            LastSeen = DateTime.Now;
            Status = NewStatus;
        }

        /// <summary>
        /// Returns true if more than EXPIRATION_MS have passed
        /// since this tag was last seen.
        /// </summary>
        public bool IsExpired
        {
            get
            {
                TimeSpan t = DateTime.Now.Subtract(LastSeen);
                // Strictly greater: a tag last seen exactly 2500 ms ago is not expired, but one
                // seen 2501 ms ago is.
                return t.TotalMilliseconds > EXPIRATION_MS;
            }
        }
    }
}

namespace Singletons
{
    using CabineTrack.Talvonia.WarehouseRFIDVerification;

    /// <summary>
    /// Keeps one record per EPC, updating the record of a tag that was already seen.
    /// </summary>
    internal sealed class TagDictionary : SortedDictionary<string, TagRecord>
    {
        public void AddOrUpdateTag(TagRecord Data)
        {
            try
            {
                // The EPC data is used as the identity.  Don't bother to check for expiration.
                string epc = Data.EPCData.ToString();

                // If we already recorded this epc, update it; if it's new, record it.
                if (ContainsKey(epc))
                {
                    // Only the stored record changes: it keeps its original FirstSeen and takes
                    // the incoming status with a fresh LastSeen. The passed record is dropped.
                    this[epc].Update(Data.Status);
                }
                else
                {
                    // The passed object itself becomes the stored record, so later changes to it
                    // show up in the dictionary.
                    this[epc] = Data;
                }
            }
            catch (Exception ex)
            {
                // A null record or null EPCData throws above and is only logged, so that tag is
                // not recorded. Records from the parameterless constructor always end up here.
                Log.Write(LogLevel.Error, ex.ToString());
            }
        }
    }
}
