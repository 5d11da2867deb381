// Stand-in for the maker's NorthernApex.Utility library (not available here): Formatter, ArrayEx and
// ByteWriter, with only the members that src/ calls.

using System;
using System.Collections.Generic;
using System.Linq;

namespace NorthernApex.Utility
{
    public static class Formatter
    {
        public static string Format(string format, params object[] args)
        {
            return string.Format(format, args);
        }
    }

    public static class ArrayEx
    {
        /// <summary>Each element put through the format (e.g. "{0:X4}"), joined by the separator.</summary>
        public static string AsString<T>(T[] array, string format, string separator)
        {
            return string.Join(separator, array.Select(item => string.Format(format, item)));
        }

        /// <summary>A shallow copy of the array (null stays null).</summary>
        public static T[] Clone<T>(T[] array)
        {
            return array == null ? null : (T[])array.Clone();
        }
    }

    /// <summary>Collects 16-bit words as bytes, most significant byte first.</summary>
    public class ByteWriter
    {
        private readonly List<byte> _bytes = new List<byte>();

        public void Write(ushort[] words)
        {
            foreach (ushort word in words)
            {
                _bytes.Add((byte)(word >> 8));
                _bytes.Add((byte)word);
            }
        }

        public byte[] GetBytes()
        {
            return _bytes.ToArray();
        }
    }
}
