/*
 * Sorts scanned RFID tags for one pallet report into good tags, bad tags and per-item quantities.
 * AddTag wraps the raw encoding in a PortalTagData and runs ValidateTag on it. It then either
 * records the hex id as good and bumps that item's line, or stores a bad-tag entry with the
 * looked-up error text. The count and lookup members read these same collections, so they reflect
 * every AddTag since construction or the last Clear.
 */
using System;
using System.Collections.Generic;
using NorthernApex.CabineTRACK.AWC;
using NorthernApex.RFID.EPCglobal.TDS;

namespace CabineTrack.Talvonia.WarehouseRFIDVerification
{
    public class PalletGroup
    {
        private int _TotalPalletQty;
        private DateTime _StartTime;
        private string _PalletReportID;
        private string _UserId;
        /// <summary>
        /// Hex ids of accepted tags; _BadTags is keyed by the hex id of rejected ones, and
        /// _PalletItems maps item number to running quantity.
        /// </summary>
        private List<string> _GoodTags           = new List<string>();
        private SortedList<string, BadTagLineItem> _BadTags = new SortedList<string, BadTagLineItem>();
        private SortedList<String, PalletLineItem> _PalletItems = new SortedList<string, PalletLineItem>();

        public PalletGroup()
        {
            StartTime = DateTime.Now;
            // The id is the date as yyyyMMdd, a dash, then ticks since midnight; one second past
            // midnight gives the suffix 10000000.
            PalletReportID = String.Format("{0:yyyyMMdd}-{1}", StartTime, StartTime.TimeOfDay.Ticks);
        }

        public int TotalPalletQty { get { return this._TotalPalletQty; } set { this._TotalPalletQty = value; } }
        public DateTime StartTime { get { return this._StartTime; } set { this._StartTime = value; } }
        public string PalletReportID { get { return this._PalletReportID; } set { this._PalletReportID = value; } }
        public string UserId { get { return this._UserId; } set { this._UserId = value; } }

        public int PalletLineItemsTotalCount
        {
            get 
            {
                int retVal = 0;

                if(_PalletItems != null)
                {
                    // Each accepted tag adds 1 to its item's Qty, so three tags of one item and
                    // two of another sum to 5.
                    foreach (PalletLineItem item in _PalletItems.Values)
                        retVal += item.Qty;
                }

                return retVal;
            }
        }

        public int GoodTagCount { get { return _GoodTags.Count; } }

        public int BadTagCount { get { return _BadTags.Count; } }

        /// <summary>
        /// Adds rejected tags to the line-item quantities, so two good tags and one bad tag give 3.
        /// </summary>
        public int TotalQty { get { return this.PalletLineItemsTotalCount + this.BadTagCount; } }

        public bool ContainsTag(IAWCTag AWCTag)
        {
            return this.ContainsTag(AWCTag.TagId.ValueHex);
        }

        public bool ContainsTag(string TagIdStr)
        {
            return _GoodTags.Contains(TagIdStr) || _BadTags.ContainsKey(TagIdStr);
        }

        public bool IsBadTag(string TagIdStr)
        {
            return _BadTags.ContainsKey(TagIdStr);
        }

        public bool IsGoodTag(string TagIdstr)
        {
            return _GoodTags.Contains(TagIdstr);
        }

        public PalletLineItem GetPalletLineItem(string ItemCode)
        {
            if (_PalletItems.ContainsKey(ItemCode))
                return _PalletItems[ItemCode];

            return null;
        }



        public static String ErrorCodeLookUp(int ErrorCode)
        {
            switch(ErrorCode)
            {
                case 0:
                    return "Tag was good";
                case 1:
                    return "Tag was already scanned";
                case 2:
                    return "Tag was not designated as Shipping";
                case 3:
                    return "Duplicate Item Code with different production date";
                case 4:
                    return "Tag was good, but had the wrong userbanksize";
                default:
                    return "Internal Error";
            }
        }

        public bool ValidateTag(ref PortalTagData NewTag, bool CheckForDuplicates)
        {
            // ErrorCode on the passed wrapper is the output: 0 on success, 1 for a repeat, and 2
            // when the tag is not AWC data or is not a shipping write.
            bool retVal;

            // set the error code to the default and see if we can upgrade the error
            NewTag.ErrorCode = 0;

            // First we need to check for duplicates            
            if(CheckForDuplicates)
            {
                // A tag seen before, whether good or bad, is turned away here with error code 1
                // before its mode is checked.
                if (ContainsTag(NewTag.EPCData.ValueHex))
                {
                    NewTag.ErrorCode = 1;
                    return false;
                }
            }

            // Second we need to check the TagMode of the tag
            if (NewTag.AWCTag != null)
            {
                // Only tags whose mode passes the shipping-write test are accepted; every other
                // mode gets code 2.
                if(!TagMode.IsShippingWrite(NewTag.AWCTag.TagMode))
                {
                    NewTag.ErrorCode = 2;
                    retVal = false;
                }
                else
                {
                    NewTag.ErrorCode = 0;
                    retVal = true;
                }
            }
            else
            {
                NewTag.ErrorCode = 2;
                retVal = false;
            }

            return retVal;
        }

        public bool AddTag(EPCEncoding NewTag, ref string TagStatus, ref string ItemCode)
        {
            bool retVal = false;
            // ItemCode is cleared first, so a rejected tag hands back null through it; TagStatus
            // is written only on rejection.
            PortalTagData wrappedTag = new PortalTagData(NewTag.ValueHex);
            ItemCode = null;

            if (ValidateTag(ref wrappedTag, true))
            {
                this._GoodTags.Add(NewTag.ValueHex);

                // ValidateTag returned true only with a non-null AWCTag, so reading ItemNumber
                // here cannot hit a null.
                ItemCode = wrappedTag.AWCTag.ItemNumber;
                // An item's first tag creates its line with quantity 1, and later tags increment
                // it.
                if(_PalletItems.ContainsKey(ItemCode))
                {
                    PalletLineItem lineItem = _PalletItems[ItemCode];

                    lineItem.Qty = lineItem.Qty + 1;

                }
                else
                {
                    _PalletItems.Add(ItemCode, new PalletLineItem(ItemCode, 1));
                }

                retVal = true;
            }
            else
            {
                // Repeats were stopped with code 1, so the bad-tag key cannot already exist when
                // Add runs below.
                TagStatus = ErrorCodeLookUp(wrappedTag.ErrorCode);
                // A tag the group already holds (error code 1) leaves both lists as they were.
                if (wrappedTag.ErrorCode != 1)
                    _BadTags.Add(NewTag.ValueHex, new BadTagLineItem() { TagId = NewTag.ValueHex, ErrorMessage = ErrorCodeLookUp(wrappedTag.ErrorCode) });
            }

            return retVal;

        }

        public void Clear()
        {
            // Empties the tag lists and line items but leaves StartTime, PalletReportID, UserId
            // and TotalPalletQty unchanged.
            this._GoodTags.Clear();
            this._BadTags.Clear();
            this._PalletItems.Clear();
        }
    }
}
