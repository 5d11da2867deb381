/*
 * Tests the pallet group's rules for taking and refusing tags, the session's tag dictionary and
 * the tag record's expiry, without the window or any device. Tags are built the way the simulated
 * reader identifies them: the hex user memory from a sample tag line is wrapped in EPCMemory and
 * identified into an EPCEncoding. Add seeds the status and item code with "unchanged", so each
 * check can tell whether AddTag wrote them. The refusal texts AddTag gives are the same ones
 * ErrorCodeLookUp returns for codes 1 and 2.
 */
using System;
using CabineTrack.Talvonia.WarehouseRFIDVerification;
using NorthernApex.CabineTRACK.AWC;
using NorthernApex.RFID.EPCglobal.TDS;
using Singletons;
using Xunit;

namespace WarehouseRFIDVerification.Tests
{
    /// <summary>The pallet group, the session's tag dictionary and the tag record's expiry.</summary>
    public class PalletGroupTests
    {
        public PalletGroupTests()
        {
            Station.Ensure();
        }

        /// <summary>The user memory of sample tag i, identified as the simulated reader does.</summary>
        private static EPCEncoding Sample(int i)
        {
            // In a sample tag line, the second space-separated field is the tag's hex data.
            return Data(Station.SampleTags[i].Split(' ')[1]);
        }

        private static EPCEncoding Data(string hex)
        {
            return EPCIdentifier.Identify(new EPCMemory(hex));
        }

        private static bool Add(PalletGroup group, EPCEncoding tag, out string status, out string itemCode)
        {
            // These sentinels reveal whether AddTag left an argument untouched.
            status = "unchanged";
            itemCode = "unchanged";
            return group.AddTag(tag, ref status, ref itemCode);
        }

        [Fact]
        public void PalletGroup_CountsShippingTagsPerItem_AndRefusesTheOthers()
        {
            var group = new PalletGroup();
            string status, item;

            Assert.True(Add(group, Sample(0), out status, out item));
            Assert.Equal("12A3456789", item);
            // A good tag sets the item code and leaves the status alone.
            Assert.Equal("unchanged", status);
            Assert.True(Add(group, Sample(1), out status, out item));
            Assert.True(Add(group, Sample(2), out status, out item));
            Assert.Equal("12A3456790", item);

            // Tag mode 00: an AWC tag, but not in shipping mode.
            Assert.False(Add(group, Sample(4), out status, out item));
            Assert.Equal("Tag was not designated as Shipping", status);
            // A refused tag's item code is set to null.
            Assert.Null(item);

            Assert.Equal(2, group.GetPalletLineItem("12A3456789").Qty);
            Assert.Equal(1, group.GetPalletLineItem("12A3456790").Qty);
            Assert.Null(group.GetPalletLineItem("12A3456799"));
            Assert.Equal(3, group.GoodTagCount);
            Assert.Equal(1, group.BadTagCount);
            // Line items sum only the good tags (2 + 1 = 3), while TotalQty also counts the
            // refused tag, giving 4.
            Assert.Equal(3, group.PalletLineItemsTotalCount);
            Assert.Equal(4, group.TotalQty);
            Assert.True(group.IsGoodTag(Sample(0).ValueHex));
            Assert.True(group.IsBadTag(Sample(4).ValueHex));
            // ContainsTag accepts the tag itself as well as its hex value.
            Assert.True(group.ContainsTag((IAWCTag)Sample(2)));

            group.Clear();
            Assert.Equal(0, group.TotalQty);
            Assert.Equal(0, group.GoodTagCount);
            Assert.Null(group.GetPalletLineItem("12A3456789"));
            // Clear forgets refused tags as well as good ones.
            Assert.False(group.ContainsTag(Sample(4).ValueHex));
            // After Clear a tag counts as new again.
            Assert.True(Add(group, Sample(0), out status, out item));
            Assert.Equal(1, group.GetPalletLineItem("12A3456789").Qty);
        }

        [Fact]
        public void PalletGroup_RefusesANonAwcTag_AndADuplicateWithItsOwnErrorCode()
        {
            var group = new PalletGroup();
            string status, item;

            // A tag that is not an AWC tag is refused with the same shipping message.
            Assert.False(Add(group, Data("1234ABCD5678"), out status, out item));
            Assert.Equal("Tag was not designated as Shipping", status);
            Assert.True(group.IsBadTag("1234ABCD5678"));

            Assert.True(Add(group, Sample(0), out status, out item));
            // A second read of a tag the group holds is turned away as already scanned, and changes nothing.
            Assert.False(Add(group, Sample(0), out status, out item));
            Assert.Equal("Tag was already scanned", status);
            Assert.Null(item);
            // A duplicate is not recorded as a bad tag, so BadTagCount stays at 1.
            Assert.False(group.IsBadTag(Sample(0).ValueHex));
            // A refused tag read again is also turned away as already scanned.
            Assert.False(Add(group, Data("1234ABCD5678"), out status, out item));
            Assert.Equal("Tag was already scanned", status);
            Assert.Equal(1, group.GetPalletLineItem("12A3456789").Qty);
            Assert.Equal(1, group.BadTagCount);
            Assert.Equal(2, group.TotalQty);

            // ValidateTag checks duplicates only when asked to, and the mode after that.
            var seen = new PortalTagData(Sample(0).ValueHex);
            // Code 1 means already scanned and code 2 means not shipping, as ErrorCodeLookUp names
            // them.
            Assert.False(group.ValidateTag(ref seen, true));
            Assert.Equal(1, seen.ErrorCode);
            Assert.True(group.ValidateTag(ref seen, false));
            Assert.Equal(0, seen.ErrorCode);
            var notShipping = new PortalTagData(Sample(4).ValueHex);
            Assert.False(group.ValidateTag(ref notShipping, false));
            Assert.Equal(2, notShipping.ErrorCode);
        }

        [Fact]
        public void ErrorCodeLookUp_NamesEachCode_AndAnyOtherIsAnInternalError()
        {
            Assert.Equal("Tag was good", PalletGroup.ErrorCodeLookUp(0));
            Assert.Equal("Tag was already scanned", PalletGroup.ErrorCodeLookUp(1));
            Assert.Equal("Tag was not designated as Shipping", PalletGroup.ErrorCodeLookUp(2));
            Assert.Equal("Duplicate Item Code with different production date", PalletGroup.ErrorCodeLookUp(3));
            Assert.Equal("Tag was good, but had the wrong userbanksize", PalletGroup.ErrorCodeLookUp(4));
            // Any code outside 0 to 4 is named an internal error.
            Assert.Equal("Internal Error", PalletGroup.ErrorCodeLookUp(5));
            Assert.Equal("Internal Error", PalletGroup.ErrorCodeLookUp(-1));
        }

        [Fact]
        public void TagDictionary_UpdatesTheStoredRecord_AndSkipsARecordWithoutData()
        {
            var session = new TagDictionary();
            var first = new TagRecord(Sample(0));
            // The first record is backdated 10 s, so only an update of its last-seen time can make
            // it unexpired.
            first.LastSeen = DateTime.Now.AddSeconds(-10);
            DateTime firstSeen = first.FirstSeen;
            session.AddOrUpdateTag(first);

            var again = new TagRecord(Sample(0)) { Status = TagRecord.TagStatus.Duplicate };
            session.AddOrUpdateTag(again);
            Assert.Single(session);
            // The dictionary is keyed by the encoding's string form, and it keeps the first record
            // object while taking the new status.
            Assert.Same(first, session[Sample(0).ToString()]);
            Assert.Equal(TagRecord.TagStatus.Duplicate, first.Status);
            Assert.Equal(firstSeen, first.FirstSeen);
            Assert.False(first.IsExpired);

            // A record without data is only logged.
            session.AddOrUpdateTag(new TagRecord());
            Assert.Single(session);
        }

        [Fact]
        public void TagRecord_ExpiresWhenNotSeenFor2500Ms()
        {
            var record = new TagRecord(Sample(0));
            Assert.False(record.IsExpired);
            // 2400 ms lies within the 2500 ms limit, while 2600 ms is past it.
            record.LastSeen = DateTime.Now.AddMilliseconds(-2400);
            Assert.False(record.IsExpired);
            record.LastSeen = DateTime.Now.AddMilliseconds(-2600);
            Assert.True(record.IsExpired);
            // Update sets the status and also refreshes the last-seen time.
            record.Update(TagRecord.TagStatus.Duplicate);
            Assert.False(record.IsExpired);
            Assert.Equal(TagRecord.TagStatus.Duplicate, record.Status);
        }
    }
}
