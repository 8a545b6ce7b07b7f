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
    }
}
