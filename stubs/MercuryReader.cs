// Stand-in for the ThingMagic Mercury reader library (NorthernApex.RFID.ThingMagic and .C1G2, not available
// here): MercuryComm simulates one RFID reader and the tags in its antenna field. Only the members that src/
// calls.
//
// The field file (path in the environment variable MXE_FIELD_FILE) is plain text; blank lines and lines
// starting with '#' are ignored. The first other line is "reader <serial-number-or-COM-port>": the reader is
// attached only there (a serial number is reached through NorthernApex.FTDI, a port name like COM3 or /dev/...
// through Connect(port)). Every following line is one tag in the field: "<TID hex> <user memory hex>", each a
// whole number of 16-bit words (see Encodings.cs for the AWC data layout). The file is read again at every
// inventory, write, kill and heartbeat, so tags can be put in and taken out while the program runs; a file that
// is gone or names another reader means the reader is lost (IsConnected turns false).
// A write to the user memory replaces that tag's data in the file; a kill removes its line. The reserved memory
// (kill and access password) is kept in memory only; the access password is not checked.
// Tags are selected as a Gen2 select on the EPC word does: bits 0-31 are CRC and PC, the tag's identity starts
// at bit 32. This reader reports the TID as the identity (RFIDTag.TagData is the TID unless ReadTagMultiple
// reads another bank), so a mask of the TID bytes at bit 32 selects that tag.
// Error codes of GetLastErrorCode: 0 none, 0x105 value out of range / unsupported, 0x400 no tags found,
// 0x406 memory access refused (wrong or zero kill password, read-only bank), 0x7F00 no reader attached.

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using NorthernApex.Logger;
using NorthernApex.RFID.EPCglobal.TDS;

namespace NorthernApex.RFID.ThingMagic
{
    public enum Antennas { AntMultiplex = 0 }
    public enum AntennaSelection { Auto }
    public enum RegionCodes { NA }
    public enum ReaderConfigCode { RigolTemperature, UARTPinControl }
    public enum ProtocolValue { Gen2 = 0x05 }
    public enum MetaDataFlags { TagData = 0x01 }
    public enum SelectContents { UseEpcWordForSelect }
    /// <summary>Gen2 memory banks, with their Gen2 numbers.</summary>
    public enum MemoryBank { Reserved = 0, TID = 2, User = 3 }

    /// <summary>Select mask: the tags whose identity bits [BitPointer-32, +BitLength) equal the mask.</summary>
    public class SelectFilter
    {
        private uint _bitPointer;
        private ushort _bitLength;
        private byte[] _mask;
        private bool _invert;

        public static SelectFilter CreateSpecific(SelectContents contents, bool invert, bool extendedLength, uint bitPointer, ushort bitLength, byte[] mask)
        {
            if (mask == null || mask.Length * 8 < bitLength)
                throw new ArgumentException("The mask is shorter than the bit length.");
            return new SelectFilter { _bitPointer = bitPointer, _bitLength = bitLength, _mask = (byte[])mask.Clone(), _invert = invert };
        }

        internal bool Matches(byte[] identity)
        {
            bool match = _bitPointer >= 32 && _bitPointer - 32 + _bitLength <= identity.Length * 8;
            for (int i = 0; match && i < _bitLength; i++)
            {
                int bit = (int)_bitPointer - 32 + i;
                match = ((_mask[i / 8] >> (7 - i % 8)) & 1) == ((identity[bit / 8] >> (7 - bit % 8)) & 1);
            }
            return match != _invert;
        }
    }

    /// <summary>One tag seen by an inventory.</summary>
    public class RFIDTag
    {
        private readonly ushort[] _tid;
        private readonly ushort[] _data;

        internal RFIDTag(ushort[] tid, ushort[] data, ushort[] user)
        {
            _tid = tid;
            _data = data;
            EPCData = EPCIdentifier.Identify(new EPCMemory(user));
        }

        /// <summary>The user memory, identified (AWC encoding or plain EPCEncoding).</summary>
        public EPCEncoding EPCData { get; private set; }

        /// <summary>The words of the bank read (the TID).</summary>
        public ushort[] TagData { get { return _data; } }

        public string TagDataAsString { get { return FieldFile.Hex(_data); } }

        /// <summary>Length of TagData in bits.</summary>
        public ushort TagDataLength { get { return (ushort)(_data.Length * 16); } }

        /// <summary>TagData as bytes, high byte of each word first.</summary>
        public byte[] TagDataBytes { get { return FieldFile.Bytes(_data); } }

        /// <summary>The TID as text: one physical tag.</summary>
        public string SerialNumber { get { return FieldFile.Hex(_tid); } }
    }

    public class ReaderInformation
    {
        public string SerialNumber;
        public RegionCodes Region;
        public double RFTransmitPowerRange_Minimum;
        public double RFTransmitPowerRange_Maximum;
        public double ReadPower_dBm, WritePower_dBm;
        public Antennas TxAntenna, RxAntenna;
        public int TagOpBaudRate;
        public byte TemperatureC;

        public override string ToString()
        {
            return string.Format("Reader {0}, region {1}, power {2}/{3} dBm (range {4}-{5}), antennas {6}/{7}, {8} baud, {9} C",
                SerialNumber, Region, ReadPower_dBm, WritePower_dBm, RFTransmitPowerRange_Minimum, RFTransmitPowerRange_Maximum,
                TxAntenna, RxAntenna, TagOpBaudRate, TemperatureC);
        }
    }

    public class MercuryComm
    {
        private const int NoError = 0, ErrInvalidValue = 0x105, ErrNoTagsFound = 0x400, ErrAccessRefused = 0x406, ErrNoReader = 0x7F00;
        private const int AntennaPorts = 4;
        private const int DefaultSearchMs = 200;
        private const int OpenMs = 200, StartMs = 800;
        private const int TagsPerResponse = 8;
        private const byte AmbientTemperatureC = 35;
        private const RegionCodes SupportedRegion = RegionCodes.NA;

        /// <summary>Reserved memory (kill password, access password) of each tag by TID: it lives on the tag.</summary>
        private static readonly Dictionary<string, ushort[]> ReservedMemory = new Dictionary<string, ushort[]>();

        private string _name;
        private int _lastError;
        private readonly List<RFIDTag> _tagBuffer = new List<RFIDTag>();
        private ushort _readPower_cdBm = 3000, _writePower_cdBm = 3000;
        private ushort _protocol;
        private RegionCodes _region = SupportedRegion;
        private Antennas _txAntenna, _rxAntenna;
        private int _tagOpBaudRate;
        private readonly Dictionary<ReaderConfigCode, byte> _config = new Dictionary<ReaderConfigCode, byte>();
        private readonly Dictionary<Tuple<byte, byte?>, byte?> _gen2Params = new Dictionary<Tuple<byte, byte?>, byte?>();

        public bool IsConnected { get { return _name != null; } }

        public double RFTransmitPowerRange_Minimum { get { return 5.0; } }

        public double RFTransmitPowerRange_Maximum { get { return 30.0; } }

        #region Connection

        public bool Connect(global::NorthernApex.FTDI.FTDIUSBConnection connection)
        {
            return Attach(connection.SerialNumber, connection.BaudRate, false);
        }

        public bool Connect(string comPort)
        {
            return Connect(comPort, 115200);
        }

        public bool Connect(string comPort, int baudRate)
        {
            return Attach(comPort, baudRate, true);
        }

        private bool Attach(string name, int baudRate, bool byPort)
        {
            Close();
            // Opening the line and waiting for the reader's answer take time, as on a real serial line;
            // a reader that answers then needs a moment more to start.
            Thread.Sleep(OpenMs);
            FieldFile field = FieldFile.Read();
            if (field != null && field.Names(name) && FieldFile.IsPortName(name) == byPort && baudRate > 0)
            {
                Thread.Sleep(StartMs);
                _name = field.ReaderName;
                _tagOpBaudRate = baudRate;
                Log.Write(LogLevel.Info, "Simulated reader {0} connected at {1} baud.", _name, baudRate);
                return Done(NoError);
            }
            return Done(ErrNoReader);
        }

        public void Close()
        {
            _name = null;
            _tagBuffer.Clear();
        }

        /// <summary>The field, if the file still names this reader; otherwise the reader is lost.</summary>
        private FieldFile Field()
        {
            if (_name == null)
                return null;
            FieldFile field = FieldFile.Read();
            if (field == null || !field.Names(_name))
            {
                Log.Write(LogLevel.Error, "Simulated reader {0} lost: the field file is gone or names another reader.", _name);
                Close();
                return null;
            }
            return field;
        }

        #endregion

        #region Settings

        public int GetLastErrorCode() { return _lastError; }

        private bool Done(int error)
        {
            _lastError = error;
            return error == NoError;
        }

        private bool Setting(bool valid, Action store)
        {
            if (!IsConnected) return Done(ErrNoReader);
            if (!valid) return Done(ErrInvalidValue);
            store();
            return Done(NoError);
        }

        public bool GetTemperature(ref byte degreesC)
        {
            if (Field() == null) return Done(ErrNoReader);
            degreesC = AmbientTemperatureC;
            return Done(NoError);
        }

        public bool GetSupportedRegion(out RegionCodes region)
        {
            region = SupportedRegion;
            return Setting(true, () => { });
        }

        public bool SetRegion(RegionCodes region)
        {
            return Setting(region == SupportedRegion, () => _region = region);
        }

        public bool SetCurrentTagProtocol(ushort protocol)
        {
            return Setting(protocol == (ushort)ProtocolValue.Gen2, () => _protocol = protocol);
        }

        public bool SetReaderConfig(ReaderConfigCode code, byte value)
        {
            return Setting(Enum.IsDefined(typeof(ReaderConfigCode), code), () => _config[code] = value);
        }

        public bool SetTagOpBaudRate(int baudRate)
        {
            return Setting(baudRate > 0, () => _tagOpBaudRate = baudRate);
        }

        private bool InPowerRange(ushort power_cdBm)
        {
            return power_cdBm >= RFTransmitPowerRange_Minimum * 100 && power_cdBm <= RFTransmitPowerRange_Maximum * 100;
        }

        /// <summary>Read power in hundredths of a dBm.</summary>
        public bool SetTransmitPower(ushort power_cdBm)
        {
            return Setting(InPowerRange(power_cdBm), () => _readPower_cdBm = power_cdBm);
        }

        /// <summary>Write power in hundredths of a dBm.</summary>
        public bool SetWriteTransmitPower(ushort power_cdBm)
        {
            return Setting(InPowerRange(power_cdBm), () => _writePower_cdBm = power_cdBm);
        }

        /// <summary>Antenna ports 1-4, or AntMultiplex (0) for all of them.</summary>
        public bool SetTxRxAntennas(Antennas tx, Antennas rx)
        {
            return Setting((int)tx >= 0 && (int)tx <= AntennaPorts && (int)rx >= 0 && (int)rx <= AntennaPorts,
                () => { _txAntenna = tx; _rxAntenna = rx; });
        }

        /// <summary>Stores a Gen2 parameter of the current protocol; session (0x00) and target (0x01) take 0-3.</summary>
        public bool SetGen2ProtocolParam(ProtocolValue protocol, byte parameter, byte? option, byte? value)
        {
            bool valid = (ushort)protocol == _protocol && !(parameter <= 0x01 && value > 3);
            return Setting(valid, () => _gen2Params[Tuple.Create(parameter, option)] = value);
        }

        public ReaderInformation GetReaderInfo()
        {
            byte temperature = 0;
            GetTemperature(ref temperature);
            return new ReaderInformation
            {
                SerialNumber = _name, Region = _region, TemperatureC = temperature, TagOpBaudRate = _tagOpBaudRate,
                ReadPower_dBm = _readPower_cdBm / 100.0, WritePower_dBm = _writePower_cdBm / 100.0, TxAntenna = _txAntenna, RxAntenna = _rxAntenna,
                RFTransmitPowerRange_Minimum = RFTransmitPowerRange_Minimum,
                RFTransmitPowerRange_Maximum = RFTransmitPowerRange_Maximum
            };
        }

        #endregion

        #region Inventory

        public bool ClearTagBuffer()
        {
            _tagBuffer.Clear();
            return Done(IsConnected ? NoError : ErrNoReader);
        }

        /// <summary>Searches the field for Timeout_ms (a default round for 0) and buffers every tag, reporting its TID.</summary>
        public bool Gen2TagInventory(ushort Timeout_ms, out byte TotalTagsFound)
        {
            return Inventory(Timeout_ms, tag => tag.Tid, out TotalTagsFound);
        }

        /// <summary>As Gen2TagInventory, reporting the given bank (TID or User) from the given word.</summary>
        public bool ReadTagMultiple(AntennaSelection selection, MemoryBank bank, uint wordAddress, byte antenna, ushort Timeout_ms, out byte TotalTagsFound)
        {
            TotalTagsFound = 0;
            if (antenna > AntennaPorts || (bank != MemoryBank.TID && bank != MemoryBank.User))
                return Done(IsConnected ? ErrInvalidValue : ErrNoReader);
            return Inventory(Timeout_ms, tag => (bank == MemoryBank.TID ? tag.Tid : tag.User).Skip((int)wordAddress).ToArray(), out TotalTagsFound);
        }

        private bool Inventory(ushort timeout_ms, Func<FieldTag, ushort[]> bankData, out byte found)
        {
            found = 0;
            if (!IsConnected) return Done(ErrNoReader);
            Thread.Sleep(timeout_ms == 0 ? DefaultSearchMs : timeout_ms);
            FieldFile field = Field();
            if (field == null) return Done(ErrNoReader);
            foreach (FieldTag tag in field.Tags)
                _tagBuffer.Add(new RFIDTag(tag.Tid, bankData(tag), tag.User));
            found = (byte)Math.Min(byte.MaxValue, field.Tags.Count);
            return Done(NoError);
        }

        public bool GetNextTag(MetaDataFlags flags, out List<RFIDTag> tags)
        {
            tags = _tagBuffer.Take(TagsPerResponse).ToList();
            _tagBuffer.RemoveRange(0, tags.Count);
            return Done(!IsConnected ? ErrNoReader : tags.Count == 0 ? ErrNoTagsFound : NoError);
        }

        public bool GetTagsRemaining(out int remaining)
        {
            remaining = _tagBuffer.Count;
            return Done(IsConnected ? NoError : ErrNoReader);
        }

        #endregion

        #region Tag memory

        private static ushort[] Reserved(string tid)
        {
            ushort[] words;
            if (!ReservedMemory.TryGetValue(tid, out words))
                ReservedMemory[tid] = words = new ushort[4];
            return words;
        }

        /// <summary>Writes data from wordPtr into the bank of every selected tag; user memory ends after the data written.</summary>
        public bool WriteTagData(uint wordPtr, MemoryBank bank, uint accessPassword, SelectFilter filter, ushort[] data, ushort Timeout_ms)
        {
            lock (FieldFile.Sync)
            {
                FieldFile field = Field();
                if (field == null) return Done(ErrNoReader);
                List<FieldTag> selected = field.Tags.Where(t => filter.Matches(FieldFile.Bytes(t.Tid))).ToList();
                if (selected.Count == 0) return Done(ErrNoTagsFound);
                if (bank == MemoryBank.TID) return Done(ErrAccessRefused);
                if (bank == MemoryBank.Reserved && wordPtr + data.Length > 4) return Done(ErrInvalidValue);
                foreach (FieldTag tag in selected)
                {
                    if (bank == MemoryBank.Reserved)
                        Array.Copy(data, 0, Reserved(FieldFile.Hex(tag.Tid)), wordPtr, data.Length);
                    else
                        field.SetUserMemory(tag, tag.User.Concat(new ushort[Math.Max(0, (int)wordPtr - tag.User.Length)]).Take((int)wordPtr).Concat(data).ToArray());
                }
                if (bank == MemoryBank.User)
                    field.Save();
                Log.Write(LogLevel.Info, "Simulated reader wrote {0} word(s) to {1} memory of {2} tag(s).", data.Length, bank, selected.Count);
                return Done(NoError);
            }
        }

        /// <summary>Kills every selected tag whose kill password matches and is not zero (a Gen2 tag ignores a kill with a zero password): it leaves the field file.</summary>
        public bool KillTag(uint killPassword, SelectFilter filter)
        {
            lock (FieldFile.Sync)
            {
                FieldFile field = Field();
                if (field == null) return Done(ErrNoReader);
                List<FieldTag> selected = field.Tags.Where(t => filter.Matches(FieldFile.Bytes(t.Tid))).ToList();
                if (selected.Count == 0) return Done(ErrNoTagsFound);
                foreach (FieldTag tag in selected)
                {
                    ushort[] reserved = Reserved(FieldFile.Hex(tag.Tid));
                    if (killPassword == 0 || ((uint)reserved[0] << 16 | reserved[1]) != killPassword) return Done(ErrAccessRefused);
                }
                field.Remove(selected);
                field.Save();
                foreach (FieldTag tag in selected)
                    ReservedMemory.Remove(FieldFile.Hex(tag.Tid));
                Log.Write(LogLevel.Info, "Simulated reader killed {0} tag(s).", selected.Count);
                return Done(NoError);
            }
        }

        #endregion
    }

    /// <summary>One tag line of the field file.</summary>
    internal sealed class FieldTag
    {
        internal int Line;
        internal ushort[] Tid;
        internal ushort[] User;
    }

    /// <summary>The field file of the simulated reader (format at the top of this file).</summary>
    internal sealed class FieldFile
    {
        internal const string Variable = "MXE_FIELD_FILE";
        internal static readonly object Sync = new object();
        private static string _lastBadLine;

        private readonly string _path;
        private readonly List<string> _lines;
        internal string ReaderName { get; private set; }
        internal readonly List<FieldTag> Tags = new List<FieldTag>();

        internal static string Hex(ushort[] words) { return string.Concat(words.Select(w => w.ToString("X4"))); }

        internal static byte[] Bytes(ushort[] words) { return words.SelectMany(w => new[] { (byte)(w >> 8), (byte)w }).ToArray(); }

        internal static bool IsPortName(string name) { return Regex.IsMatch(name, @"^(COM\d+|/dev/.+)$", RegexOptions.IgnoreCase); }

        internal bool Names(string name) { return string.Equals(ReaderName, name, StringComparison.OrdinalIgnoreCase); }

        /// <summary>The field file, or null when the variable names no readable file.</summary>
        internal static FieldFile Read()
        {
            string path = Environment.GetEnvironmentVariable(Variable);
            for (int attempt = 0; attempt < 3 && !string.IsNullOrEmpty(path) && File.Exists(path); attempt++)
            {
                try { return new FieldFile(path, File.ReadAllLines(path)); }
                catch (IOException) { Thread.Sleep(20); }   // being written by someone else
            }
            return null;
        }

        private FieldFile(string path, string[] lines)
        {
            _path = path;
            _lines = lines.ToList();
            for (int i = 0; i < _lines.Count; i++)
            {
                string line = _lines[i].Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (ReaderName == null)
                {
                    if (parts.Length != 2 || parts[0] != "reader")
                    {
                        ReportBadLine(line);
                        return;
                    }
                    ReaderName = parts[1];
                    continue;
                }
                try
                {
                    ushort[] tid = EPCMemory.ParseHex(parts[0]);
                    if (parts.Length != 2 || tid.Length == 0)
                        throw new FormatException();
                    Tags.Add(new FieldTag { Line = i, Tid = tid, User = EPCMemory.ParseHex(parts[1]) });
                }
                catch (FormatException) { ReportBadLine(line); }
                catch (OverflowException) { ReportBadLine(line); }
            }
        }

        private static void ReportBadLine(string line)
        {
            if (line != _lastBadLine)
                Log.Write(LogLevel.Error, "Field file line ignored (expected \"reader <name>\" first, then \"<TID hex> <user memory hex>\"): {0}", line);
            _lastBadLine = line;
        }

        internal void SetUserMemory(FieldTag tag, ushort[] user)
        {
            tag.User = user;
            _lines[tag.Line] = Hex(tag.Tid) + " " + Hex(user);
        }

        internal void Remove(IEnumerable<FieldTag> tags)
        {
            foreach (int line in tags.Select(t => t.Line).OrderByDescending(l => l))
                _lines.RemoveAt(line);
        }

        internal void Save() { File.WriteAllLines(_path, _lines); }
    }
}

namespace NorthernApex.RFID.ThingMagic.C1G2
{
    // Gen2 access results of a tag read; the code names no member, so none is given here.
    public enum AccessStatus { }
    public enum ErrorCodes { }
    public enum WriteResult { }

    // Gen2 inventory session and target; the code names no member (it casts numbers), so none is given here.
    public enum Session { }
    public enum Target { }
}
