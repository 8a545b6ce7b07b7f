using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace CyleVia.Coding
{
    /// <summary>
    /// Variable-length unsigned integers: seven data bits per byte, least significant group first,
    /// with the high bit marking the last byte.
    /// </summary>
    public class IntCoder
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Encode(MemoryStream ms, UInt64 value)
        {
            // The loop below writes nothing for zero, so zero is written on its own as one byte
            // holding just the stop bit.
            if (value == 0)
            {
                ms.Write(new byte[] { 0x80 }, 0, 1);
                return;
            }

            UInt64 tmpValue = value;
            while (tmpValue > 0)
            {
                // For example 300 is written as 0x2C then 0x82: 300 & 0x7f is 44 and 300 >> 7 is
                // 2, which goes last with the stop bit.
                byte bytes2write = (byte)(tmpValue & 0x7f); // take 7 bits to write on the current step

                tmpValue >>= 7;

                if (tmpValue == 0)
                {
                    bytes2write |= 0x80; // stop bit on the last byte
                }

                ms.Write(new byte[] { bytes2write }, 0, 1);
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static UInt64 Decode(Stream ms)
        {
            UInt64 value = 0;

            int byteBuffer;
            int shiftCounter = 0;
            bool stop;
            do
            {
                byteBuffer = ms.ReadByte();
                // End of stream ends the value early and returns whatever has been read so far.
                if (byteBuffer < 0)
                {
                    break;
                }

                stop = byteBuffer > 0x7f;
                if (stop)
                {
                    byteBuffer -= 0x80;
                }

                // Groups are placed from the low end up, matching the write order in Encode; a
                // value wider than 64 bits loses its top bits.
                value |= ((UInt64)byteBuffer << shiftCounter);
                shiftCounter += 7;

            } while (!stop);

            return value;
        }

        /// <summary>
        /// Signed value in the same seven-bit groups: writing stops when the rest holds only the
        /// sign, and bit 6 of the last group carries the sign.
        /// </summary>
        public static void EncodeSigned(Stream ms, Int64 value)
        {
            while (true)
            {
                byte bytes2write = (byte)(value & 0x7f);
                value >>= 7;
                bool last = (value == 0 && (bytes2write & 0x40) == 0) || (value == -1 && (bytes2write & 0x40) != 0);
                if (last)
                    bytes2write |= 0x80;
                ms.WriteByte(bytes2write);
                if (last)
                    return;
            }
        }

        /// <summary>
        /// Reads a signed value written by EncodeSigned: the groups are read as in Decode, then the
        /// sign bit of the last group is extended.
        /// </summary>
        public static Int64 DecodeSigned(Stream ms)
        {
            long start = ms.Position;
            UInt64 value = Decode(ms);
            int bits = 7 * (int)(ms.Position - start);
            if (bits < 64 && (value & (1UL << (bits - 1))) != 0)
                value |= UInt64.MaxValue << bits;
            return (Int64)value;
        }
    }
}
