/*
 * Runs MXeControl against a simulated reader whose tags and connection are described by the field
 * file that Station manages. Each test writes a field with Station.Field or File.WriteAllLines,
 * makes a reader through Start or by hand, and subscribes to its events with handlers that push
 * into ConcurrentQueues. The test thread then waits with Station.PumpUntil until an expected item
 * arrives or a timeout passes. FieldTags reads the file back to check what actually reached tag
 * memory, beyond what the events report. Dispose destroys the reader and restores the sample
 * field, so each test starts from the same file.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CabineTrack.Talvonia.WarehouseRFIDVerification;
using NorthernApex.CabineTRACK.AWC;
using NorthernApex.RFID.EPCglobal.EPCTypes;
using NorthernApex.RFID.ThingMagic;
using Xunit;
using Record = CabineTrack.Talvonia.WarehouseRFIDVerification.MXeControl.WriteTagRecord;

namespace WarehouseRFIDVerification.Tests
{
    /// <summary>
    /// MXeControl as the main window makes it (GetDefaultMXeControl, Initialize),
    /// against the simulated reader of the field file.
    /// </summary>
    public class ReaderTests : IDisposable
    {
        /// <summary>
        /// TIDs for one- or two-tag fields built with Blank user memory; tests compare them with
        /// RFIDTag.SerialNumber and Record.TIDAsString.
        /// </summary>
        private const string Tid6 = "E2801160200074C1A2B30006";
        private const string Tid7 = "E2801160200074C1A2B30007";
        /// <summary>12 words of user memory that are not AWC data: a tag not yet written.</summary>
        private const string Blank = "000000000000000000000000000000000000000000000000";

        /// <summary>
        /// Every ConnectionStatusChanged value in arrival order; a ConcurrentQueue so event
        /// handlers can enqueue while the test thread polls it.
        /// </summary>
        private readonly ConcurrentQueue<bool> connections = new ConcurrentQueue<bool>();
        /// <summary>
        /// Set by Start or by the COM-port test so Dispose can destroy whichever instance was made;
        /// it stays null if none was made, hence the null-conditional call there.
        /// </summary>
        private MXeControl reader;

        public ReaderTests()
        {
            // xUnit builds a new instance for each test, so this runs before every test.
            Station.Ensure();
        }

        public void Dispose()
        {
            reader?.Destroy();
            // Reset after Destroy so the next test sees the sample tags even if this test deleted
            // the file or rewrote or killed tags.
            Station.Field(Station.SampleTags);
        }

        private MXeControl Start(params string[] tagLines)
        {
            // The field is written before the reader exists, so its first connection already sees
            // these tags.
            Station.Field(tagLines);
            reader = MXeControl.GetDefaultMXeControl();
            // Subscribed before Initialize so the first connect event is not missed; the reader
            // test checks that a true value arrived.
            reader.ConnectionStatusChanged += connected => connections.Enqueue(connected);
            reader.Initialize();
            Assert.True(Station.PumpUntil(() => reader.IsConnected, 5000), "the reader did not connect");
            return reader;
        }

        /// <summary>
        /// A tag line is "TID userhex", so index 1 is the user memory; a line without a space
        /// throws here.
        /// </summary>
        private static string UserData(string tagLine) => tagLine.Split(' ')[1];

        private static AWCEncoding Awc(string tagLine) => new AWCEncoding(UserData(tagLine));

        /// <summary>The user memory of each tag now in the field file, by TID.</summary>
        private static Dictionary<string, string> FieldTags()
        {
            // Skip(1) drops the reader line at the top of the file and blank lines are filtered
            // out; a duplicate TID would make ToDictionary throw, and a killed tag no longer
            // appears at all.
            return File.ReadAllLines(Station.FieldFile).Skip(1).Where(l => l.Trim().Length > 0)
                .Select(l => l.Split(' ')).ToDictionary(p => p[0], p => p[1]);
        }

        private static T Next<T>(ConcurrentQueue<T> queue, int timeoutMs = 5000)
        {
            // Declared outside the lambda so the out argument of a successful TryDequeue survives;
            // PumpUntil stops at the first true, so item holds exactly that element, and a timeout
            // fails with a message such as "no Record came".
            T item = default(T);
            Assert.True(Station.PumpUntil(() => queue.TryDequeue(out item), timeoutMs), "no " + typeof(T).Name + " came");
            return item;
        }

        private ConcurrentQueue<Record> WriteResponses()
        {
            // Each call adds another handler and a fresh queue, so a test calls this once and then
            // keeps it.
            var responses = new ConcurrentQueue<Record>();
            reader.TagWriteResponse += (sender, record) => responses.Enqueue(record);
            return responses;
        }

        [Fact]
        public void Reader_ConnectsBySerialNumber_ReadsOnce_PollsUntilStopped_AndTimesOut()
        {
            Start(Station.SampleTags);
            Assert.Contains(true, connections);

            var reads = new ConcurrentQueue<List<RFIDTag>>();
            var timeouts = new ConcurrentQueue<MXeControl>();
            reader.RFIDTagsRead += (sender, tags) => reads.Enqueue(tags);
            reader.RFIDProcessTimeout += sender => timeouts.Enqueue(sender);

            reader.ReadTag();
            List<RFIDTag> once = Next(reads, 8000);
            // Assert.Equal compares sequences in order, so the single read must list the tags in
            // field-file order.
            Assert.Equal(Station.SampleTags.Select(l => l.Split(' ')[0]), once.Select(t => t.SerialNumber));
            Assert.Equal("12A3456790", ((IAWCTag)once[2].EPCData).ItemNumber);

            // Polling raises one five-tag read per cycle; the reader stays busy until stopped.
            reader.StartReadTag(10000);
            Assert.Equal(5, Next(reads).Count);
            Assert.Equal(5, Next(reads).Count);
            Assert.False(reader.IsIdle);
            Assert.True(reader.StopReadTagWithWait(3000));
            Assert.True(reader.IsIdle);
            // Reads raised before the stop are drained, so 700 ms of silence afterwards shows the
            // polling really ended.
            while (reads.TryDequeue(out once)) { }
            Assert.False(Station.PumpUntil(() => !reads.IsEmpty, 700), "polling went on after the stop");

            // With 600 ms and no stop, the timeout event carries the reader itself as sender and
            // leaves it Idle.
            reader.StartReadTag(600);
            Assert.Same(reader, Next(timeouts, 4000));
            Assert.True(reader.IsIdle);
            Assert.Equal(MXeControl.CtrlState.Idle, reader.Status);
        }

        [Fact]
        public void WriteTag_WritesAndVerifiesANewTag_AndRefusesAnAwcTagAVerifiedTagAndSeveralTags()
        {
            // One tag with non-AWC user memory, written with the data of sample tag 1.
            Start(Tid6 + " " + Blank);
            var responses = WriteResponses();
            AWCEncoding data = Awc(Station.SampleTags[0]);

            reader.StartWriteTag(8000, data);
            Record written = Next(responses);
            Assert.Equal(Record.TagStatus.Verified, written.Status);
            Assert.Equal(Record.TagError.Success, written.ErrorCode);
            Assert.Equal(Tid6, written.TIDAsString);
            // The file must hold exactly the encoded value, not only a verified record.
            Assert.Equal(data.ValueHex, FieldTags()[Tid6]);

            // The same tag again, with the write buffer kept: already verified.
            reader.StartWriteTag(8000, data);
            Record again = Next(responses);
            Assert.Equal(Record.TagError.AlreadyVerified, again.ErrorCode);
            Assert.Equal("Error, Tag has already been verified.", again.LastError);

            // With the buffer cleared the tag is new again, but it already holds AWC data.
            reader.ClearWriteTagBuffer();
            // Tid6 now holds the AWC data from the first write, so this write of sample tag 3's
            // data is refused and the next assertion shows the memory was left unchanged.
            reader.StartWriteTag(8000, Awc(Station.SampleTags[2]));
            Record awc = Next(responses);
            Assert.Equal(Record.TagStatus.AlreadyAWCTag, awc.Status);
            Assert.Equal("Error, Tag is already an AWC tag.", awc.LastError);
            Assert.Equal(data.ValueHex, FieldTags()[Tid6]);

            // Two tags in the field: the write is refused before either is touched, and both keep
            // Blank.
            Station.Field(Tid6 + " " + Blank, Tid7 + " " + Blank);
            reader.ClearWriteTagBuffer();
            reader.StartWriteTag(8000, data);
            Record several = Next(responses);
            Assert.Equal(Record.TagError.MultiTagError, several.ErrorCode);
            Assert.Equal("Error, 2 tags visible.  Present one tag at a time.", several.LastError);
            Assert.Equal(new[] { Blank, Blank }, FieldTags().Values);
        }

        [Fact]
        public void ReWriteTag_WritesTheNewDataUnderTheTagsOwnHeader_AndRefusesATagWithoutAwcData()
        {
            // Sample tag 5: item 12A3456789, consecutive number 3, tag mode 00.
            string notShipping = Station.SampleTags[4];
            // Its TID is taken from the line so the file can be read back for this tag.
            string tid5 = notShipping.Split(' ')[0];
            Start(notShipping);
            var responses = WriteResponses();

            // Rewritten with shipping-mode data of the same item, number 1: the number changes, the mode stays.
            reader.StartReWriteTag(8000, Awc(Station.SampleTags[0]));
            Assert.Equal(Record.TagStatus.Verified, Next(responses).Status);
            // Decoding the file rather than the record checks what was stored in tag memory.
            var now = new AWCEncoding(FieldTags()[tid5]);
            Assert.False(TagMode.IsShippingWrite(now.TagMode));
            Assert.Equal("12A3456789", now.ItemNumber);
            Assert.Equal(1, now.ConsecutiveNumber);

            // A tag with non-AWC memory cannot be rewritten; its memory stays Blank.
            Station.Field(Tid6 + " " + Blank);
            reader.ClearWriteTagBuffer();
            reader.StartReWriteTag(8000, Awc(Station.SampleTags[0]));
            Record plain = Next(responses);
            Assert.Equal(Record.TagStatus.NotAWCTag, plain.Status);
            Assert.Equal("Error, Tag is not an AWC tag.  Can't re-write.", plain.LastError);
            Assert.Equal(Blank, FieldTags()[Tid6]);
        }

        /// <summary>
        /// HandleTagWriteNewTag marks the record WrongItemNumber, but ProcessTagWrite's switch reports only
        /// AlreadyAWCTag and NotAWCTag, so this refusal is never reported and the write runs into its timeout.
        /// </summary>
        [Fact]
        public void ReWriteTag_RefusesDataOfAnotherItemNumber()
        {
            // Sample tag 1 is of item 12A3456789, while the data come from sample tag 3, of item
            // 12A3456790.
            string tid1 = Station.SampleTags[0].Split(' ')[0];
            Start(Station.SampleTags[0]);
            var responses = WriteResponses();

            reader.StartReWriteTag(3000, Awc(Station.SampleTags[2]));
            Record wrongItem = Next(responses);
            Assert.Equal(Record.TagStatus.WrongItemNumber, wrongItem.Status);
            Assert.Equal("Error, Tag item numbers don't match.", wrongItem.LastError);
            // The refused rewrite must leave the tag's user memory exactly as the sample line
            // gives it.
            Assert.Equal(UserData(Station.SampleTags[0]), FieldTags()[tid1]);
        }

        [Fact]
        public void KillTag_RemovesTheOnlyVisibleTag_AndRefusesWhenOthersOrNoneAreVisible()
        {
            // Two blank tags, so a kill aimed at one of them sees another tag as well.
            Start(Tid6 + " " + Blank, Tid7 + " " + Blank);
            var reads = new ConcurrentQueue<List<RFIDTag>>();
            var kills = new ConcurrentQueue<Tuple<bool, string, string>>();
            reader.RFIDTagsRead += (sender, tags) => reads.Enqueue(tags);
            // On refusal the killed tag is null, so killed?.ValueHex yields null and the tuple
            // holds only ok and the error.
            reader.KillTagResponse += (sender, killed, ok, error) => kills.Enqueue(Tuple.Create(ok, killed?.ValueHex, error));
            reader.ReadTag(300);
            // A single read supplies the RFIDTag object that all three kill calls target.
            RFIDTag tag6 = Next(reads).Single(t => t.SerialNumber == Tid6);

            reader.StartKillTag(3000, tag6);
            Assert.Equal(Tuple.Create(false, (string)null, "Error, Too many tags visible.  Remove all but the tag being killed."), Next(kills));

            Station.Field(Tid7 + " " + Blank);
            reader.StartKillTag(3000, tag6);
            Assert.Equal(Tuple.Create(false, (string)null, "Error, The tag to kill is not visible."), Next(kills));
            // After the not-visible refusal the kill is stopped before the next start.
            Assert.True(reader.StopKillTagWithWait(2000));

            Station.Field(Tid6 + " " + Blank);
            reader.StartKillTag(3000, tag6);
            // A successful kill reports the killed tag's user memory and no error, and the tag
            // leaves the field file.
            Assert.Equal(Tuple.Create(true, Blank, (string)null), Next(kills));
            Assert.Empty(FieldTags());
        }

        [Fact]
        public void Reader_IsDetectedAndConnectedOnItsComPort_AndOnlyThere()
        {
            // Written directly, with "reader COM7" as its first line, so the simulated reader
            // answers only on that port.
            File.WriteAllLines(Station.FieldFile, new[] { "reader COM7" }.Concat(Station.SampleTags));
            Assert.True(MXeControl.DetectReader("COM7"));
            Assert.False(MXeControl.DetectReader("COM8"));

            reader = MXeControl.GetDefaultMXeControl();
            reader.ComPort = "COM7";
            // A reader made with GetDefaultMXeControl has no serial number before Initialize; it
            // connects here through ComPort.
            Assert.Null(reader.SerialNumber);
            reader.ConnectionStatusChanged += connected => connections.Enqueue(connected);
            reader.Initialize();
            Assert.True(Station.PumpUntil(() => reader.IsConnected, 5000));

            // The file now names the reader by its serial number: nothing answers on COM7 any more.
            Station.Field(Station.SampleTags);
            Assert.False(MXeControl.DetectReader("COM7"));
            Assert.True(Station.PumpUntil(() => !reader.IsConnected, 5000));
        }

        [Fact]
        public void TxPower_IsClampedToTheReadersRange_AndReachesTheReaderAtTheNextStart()
        {
            Start(Station.SampleTags);
            // The starting power comes from App.Configuration.
            Assert.Equal(App.Configuration.RG900_TxPower_dBm, reader.TxPower);
            // Out-of-range values are clamped: 1 becomes MinTxPower_dBm, 99 becomes
            // MaxTxPower_dBm, and 22.5, inside the range as checked below, is kept.
            reader.TxPower = 1;
            Assert.Equal(reader.MinTxPower_dBm, reader.TxPower);
            reader.TxPower = 22.5;
            Assert.Equal(22.5, reader.TxPower);
            reader.TxPower = 99;
            Assert.Equal(reader.MaxTxPower_dBm, reader.TxPower);
            Assert.True(reader.MinTxPower_dBm < 22.5 && 22.5 < reader.MaxTxPower_dBm);

            var info = new ConcurrentQueue<ReaderInformation>();
            reader.ReaderInformationChange += (sender, readerInfo) => info.Enqueue(readerInfo);
            // The last value set, 99 clamped to the maximum, must reach the reader through a start
            // and stop of reading before Refresh reports it.
            reader.StartReadTag(5000);
            Assert.True(reader.StopReadTagWithWait(3000));
            reader.Refresh();
            ReaderInformation current = Next(info);
            Assert.Equal(reader.MaxTxPower_dBm, current.ReadPower_dBm);
            Assert.Equal(Station.ReaderSerial, current.SerialNumber);
        }

        [Fact]
        public void Reader_ReconnectsWhenTheFieldFileComesBack()
        {
            Start(Station.SampleTags);
            // Connection events from Start are drained so the checks below see only this test's
            // events.
            while (connections.TryDequeue(out bool _)) { }

            File.Delete(Station.FieldFile);
            Assert.True(Station.PumpUntil(() => !reader.IsConnected && connections.Contains(false), 5000));

            Station.Field(Station.SampleTags);
            // Last() is the newest event, so the reader must end connected and the final event
            // must be true.
            Assert.True(Station.PumpUntil(() => reader.IsConnected && connections.Last(), 5000));
        }

        [Fact]
        public void RecodeTag_RecodesTheAskedNumberOfTagsOfTheItem_AndRefusesOtherItems()
        {
            // Tags 1, 2 and 5 are of item 12A3456789, tags 3 and 4 of 12A3456790.
            Start(Station.SampleTags);
            var responses = new ConcurrentQueue<Tuple<bool, string, string>>();
            // The handler keeps success, the record's TID and the error text of each recode
            // response.
            reader.RecodeResponse += (sender, ok, record, error) => responses.Enqueue(Tuple.Create(ok, record.TIDAsString, error));
            var states = new ConcurrentQueue<MXeControl.CtrlState>();
            reader.StatusChange += (sender, state) => states.Enqueue(state);
            string[] tids = Station.SampleTags.Select(l => l.Split(' ')[0]).ToArray();

            // From item 12A3456789 to 12A3456799, with process code (ProcessCodes)7, stopping
            // after 2 recoded tags.
            reader.StartRecodeTag("12A3456789", "12A3456799", (ProcessCodes)7, 2);
            Assert.True(Station.PumpUntil(() => responses.Count(r => r.Item1) == 2, 10000));
            Assert.True(Station.PumpUntil(() => reader.IsIdle, 3000), "the recode did not stop at its count");
            Assert.Contains(MXeControl.CtrlState.Idle, states);
            // With a count of 2, at most four responses come: tags 1 and 2 recoded and tags 3 and
            // 4 refused; tag 5, also of 12A3456789, is never reached.
            Assert.False(Station.PumpUntil(() => responses.Count > 4, 1000));

            Assert.Equal(new[] { tids[0], tids[1] }, responses.Where(r => r.Item1).Select(r => r.Item2).OrderBy(t => t));
            Assert.Equal(new[] { tids[2], tids[3] }, responses.Where(r => !r.Item1).Select(r => r.Item2).OrderBy(t => t));
            Assert.All(responses.Where(r => !r.Item1), r => Assert.Equal("Error, Tag item numbers don't match.", r.Item3));

            Dictionary<string, string> field = FieldTags();
            foreach (string tid in new[] { tids[0], tids[1] })
            {
                var recoded = new AWCEncoding(field[tid]);
                Assert.Equal("12A3456799", recoded.ItemNumber);
                Assert.Equal((ProcessCodes)7, recoded.ProcessCode);
            }
            // Refused tag 3 and unreached tag 5 keep their original user memory.
            Assert.Equal(UserData(Station.SampleTags[2]), field[tids[2]]);
            Assert.Equal(UserData(Station.SampleTags[4]), field[tids[4]]);
        }
    }
}
