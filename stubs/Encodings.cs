// Stand-in for the maker's tag-encoding libraries (not available here): NorthernApex.RFID.EPCglobal.TDS
// (EPCEncoding, EPCIdentifier, EPCMemory), NorthernApex.RFID.EPCglobal.EPCTypes (the encoding types that
// EPCIdentifier can return: here only AWCEncoding) and NorthernApex.CabineTRACK.AWC (IAWCTag, TagMode,
// ProcessCodes, FilterValues). Only the members that src/ calls.
//
// AWC data layout (user memory, exactly 12 words = 24 bytes = 48 hex digits, big-endian):
//   byte  0-1   header 0x4157 ("AW" in ASCII): marks AWC data
//   byte  2     tag mode: 0x53 ('S') = shipping write; any other value is another mode
//   byte  3     plant ID, 0-255
//   byte  4-13  item number, 10 ASCII characters, padded on the right with spaces (0x20)
//   byte 14-15  colour code, 2 ASCII characters, padded with spaces
//   byte 16-17  process code (ProcessCodes value), 0-65535
//   byte 18-21  consecutive number, 0-2147483647
//   byte 22-23  quantity length, 0-65535
// Example: item 12A3456789, shipping mode, plant 1, colour "WH", process code 0, consecutive number 1,
// quantity length 1:
//   4157 5301 3132 4133 3435 3637 3839 5748 0000 0000 0001 0001
// Data of any other length or header is not AWC data and is identified as a plain EPCEncoding.

using System;
using System.Linq;
using System.Text;
using NorthernApex.CabineTRACK.AWC;
using NorthernApex.RFID.EPCglobal.EPCTypes;

namespace NorthernApex.RFID.EPCglobal.TDS
{
    /// <summary>Tag data as 16-bit words; equal when the words are equal, whatever the encoding type.</summary>
    public class EPCEncoding
    {
        protected readonly ushort[] Words;

        public EPCEncoding(string hex) : this(EPCMemory.ParseHex(hex)) { }

        protected internal EPCEncoding(ushort[] words) { Words = (ushort[])words.Clone(); }

        public string ValueHex { get { return string.Concat(Words.Select(w => w.ToString("X4"))); } }

        public ushort[] ToUShortArray() { return (ushort[])Words.Clone(); }

        public virtual EPCEncoding Clone() { return new EPCEncoding(Words); }

        public override string ToString() { return ValueHex; }

        public override bool Equals(object obj)
        {
            EPCEncoding other = obj as EPCEncoding;
            return other != null && Words.SequenceEqual(other.Words);
        }

        public override int GetHashCode() { return ValueHex.GetHashCode(); }
    }

    /// <summary>The contents of a tag's memory bank, as read from the tag.</summary>
    public class EPCMemory
    {
        internal readonly ushort[] Words;

        public EPCMemory(ushort[] words) { Words = (ushort[])words.Clone(); }

        public EPCMemory(string hex) { Words = ParseHex(hex); }

        /// <summary>Hex digits, a whole number of 16-bit words (whitespace ignored).</summary>
        internal static ushort[] ParseHex(string hex)
        {
            string digits = new string((hex ?? "").Where(c => !char.IsWhiteSpace(c)).ToArray());
            if (digits.Length % 4 != 0)
                throw new FormatException("Tag data must be a whole number of 16-bit words: " + hex);
            return Enumerable.Range(0, digits.Length / 4)
                .Select(i => Convert.ToUInt16(digits.Substring(i * 4, 4), 16)).ToArray();
        }
    }

    public static class EPCIdentifier
    {
        /// <summary>True for well-formed tag memory: present and at least one word.</summary>
        public static bool IsEPCEncoding(ushort[] words) { return words != null && words.Length > 0; }

        /// <summary>The AWC encoding for AWC data, else a plain EPCEncoding.</summary>
        public static EPCEncoding Identify(EPCMemory memory)
        {
            if (AWCEncoding.IsAWCData(memory.Words))
                return new AWCEncoding(memory.Words);
            return new EPCEncoding(memory.Words);
        }
    }
}

namespace NorthernApex.RFID.EPCglobal.EPCTypes
{
    using NorthernApex.RFID.EPCglobal.TDS;

    /// <summary>AWC data (layout at the top of this file). Setting a field re-encodes the words.</summary>
    public class AWCEncoding : EPCEncoding, IAWCTag
    {
        internal const int LengthWords = 12;
        private const ushort Header = 0x4157;
        internal const byte ShippingWriteMode = 0x53;

        public AWCEncoding(string hex) : this(EPCMemory.ParseHex(hex)) { }

        internal AWCEncoding(ushort[] words) : base(words)
        {
            if (!IsAWCData(words))
                throw new ArgumentException("Not AWC data.");
        }

        internal static bool IsAWCData(ushort[] words) { return words.Length == LengthWords && words[0] == Header; }

        public override EPCEncoding Clone() { return new AWCEncoding(Words); }

        public EPCEncoding TagId { get { return this; } }

        public byte TagMode { get { return (byte)Get(2, 1); } }

        public int PlantID { get { return (int)Get(3, 1); } set { Set(3, 1, value); } }

        public string ItemNumber { get { return GetText(4, 10); } set { SetText(4, 10, value); } }

        public string ColorCode { get { return GetText(14, 2); } set { SetText(14, 2, value); } }

        public ProcessCodes ProcessCode { get { return (ProcessCodes)Get(16, 2); } set { Set(16, 2, (long)value); } }

        public int ConsecutiveNumber { get { return (int)Get(18, 4); } set { Set(18, 4, value, int.MaxValue); } }

        public int QuantityLength { get { return (int)Get(22, 2); } set { Set(22, 2, value); } }

        private byte GetByte(int i) { return (byte)(i % 2 == 0 ? Words[i / 2] >> 8 : Words[i / 2] & 0xFF); }

        private void SetByte(int i, byte b)
        {
            Words[i / 2] = (ushort)(i % 2 == 0 ? (Words[i / 2] & 0x00FF) | (b << 8) : (Words[i / 2] & 0xFF00) | b);
        }

        private long Get(int first, int count)
        {
            long value = 0;
            for (int i = first; i < first + count; i++)
                value = (value << 8) | GetByte(i);
            return value;
        }

        private void Set(int first, int count, long value, long max = -1)
        {
            if (max < 0) max = (1L << (8 * count)) - 1;
            if (value < 0 || value > max)
                throw new ArgumentOutOfRangeException("value", value, "AWC field holds 0 to " + max);
            for (int i = first + count - 1; i >= first; i--, value >>= 8)
                SetByte(i, (byte)(value & 0xFF));
        }

        private string GetText(int first, int count)
        {
            return Encoding.ASCII.GetString(Enumerable.Range(first, count).Select(GetByte).ToArray()).TrimEnd(' ');
        }

        private void SetText(int first, int count, string text)
        {
            text = text ?? "";
            if (text.Length > count || text.Any(c => c < 0x20 || c > 0x7E))
                throw new ArgumentException(string.Format("AWC field holds up to {0} printable ASCII characters: \"{1}\"", count, text));
            for (int i = 0; i < count; i++)
                SetByte(first + i, (byte)(i < text.Length ? text[i] : ' '));
        }
    }
}

namespace NorthernApex.CabineTRACK.AWC
{
    using NorthernApex.RFID.EPCglobal.EPCTypes;
    using NorthernApex.RFID.EPCglobal.TDS;

    /// <summary>The fields of an AWC tag.</summary>
    public interface IAWCTag
    {
        EPCEncoding TagId { get; }
        byte TagMode { get; }
        int PlantID { get; set; }
        string ItemNumber { get; set; }
        string ColorCode { get; set; }
        ProcessCodes ProcessCode { get; set; }
        int ConsecutiveNumber { get; set; }
        int QuantityLength { get; set; }
    }

    public static class TagMode
    {
        /// <summary>True for the shipping-write mode (0x53).</summary>
        public static bool IsShippingWrite(byte mode) { return mode == AWCEncoding.ShippingWriteMode; }
    }

    /// <summary>Process codes of AWC tags. The code names none, so none is given here.</summary>
    public enum ProcessCodes { }

    /// <summary>Filter values of AWC tags. The code names none, so none is given here.</summary>
    public enum FilterValues { }
}
