/*
 * A FAST presence map is a bit string stored seven bits per byte, with each byte's top bit kept
 * for the stop bit that marks the map's last byte. To write, call InitiateWriting, then one
 * SetNextBit or ResetNextBit per field, then Write. To read, call Init or InitiateReading, then
 * IsNextBitSet. _offset and _currentBitPosition form one cursor, used in both directions, that
 * moves from bit 6 down to bit 0 of each byte. Parse separately pulls raw map bytes from a stream.
 */
using System.Runtime.CompilerServices;
using System;
using System.Collections.Generic;
using System.IO;

namespace CyleVia.Coding
{
    /* Empty fields does not required to take a space in PMAP,
     * but needs at least 1 byte to keep PMAP*/

    public class PresenseMap
    {
        /// <summary>
        /// Used only as 8 - 2 = 6, the last data bit position before the cursor moves to the next
        /// byte.
        /// </summary>
        public const int NUMBER_BITS_IN_BYTE = 8;

        /// <summary>
        /// The stop bit is only present here after Init; while writing, it is added to a copy by
        /// Write.
        /// </summary>
        private List<byte> _data;
        private int _offset;
        /// <summary>
        /// Ranges from 0 to 6, where 0 means bit 6 (0x40) and 6 means bit 0.
        /// </summary>
        private int _currentBitPosition;



        public List<byte> Data
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _data; }
        }

        public int Offset
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _offset; }
        }

        public int CurrentBitPosition
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _currentBitPosition; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean IsEmpty()
        {
            // True before any Init or Initiate call, and after InitiateReading with an empty
            // array.
            return ((_data == null) || (_data.Count == 0));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InitiateReading(Byte[] data)
        {
            // The bytes are copied, so later changes to the array do not reach the map.
            _data = new List<Byte>(data);
            _offset = 0;
            _currentBitPosition = 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean IsNextBitSet()
        {
            Boolean result = IsBitOnPositionSet(_data[_offset], _currentBitPosition);
            AdvanceOnReading();
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AdvanceOnReading()
        {
            _currentBitPosition++;
            // After position 6 the cursor wraps to position 0 of the next byte, giving seven bits
            // per byte.
            if (_currentBitPosition > (NUMBER_BITS_IN_BYTE - 2))
            {
                _currentBitPosition = 0;
                _offset++;
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InitiateWriting()
        {
            // Starts with one zero byte, so a map with no bits still writes one byte, 0x80.
            _data = new List<Byte>(1);
            _data.Add(0);
            _offset = 0;
            _currentBitPosition = 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetNextBit()
        {
            _data[_offset] = SetBitOnPosition(_data[_offset], _currentBitPosition);
            AdvanceOnWriting();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ResetNextBit()
        {
            _data[_offset] = ResetBitOnPosition(_data[_offset], _currentBitPosition);
            AdvanceOnWriting();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AdvanceOnWriting()
        {
            _currentBitPosition++;
            if (_currentBitPosition > (NUMBER_BITS_IN_BYTE - 2))
            {
                _currentBitPosition = 0;
                _offset++;
                // A new zero byte is added as soon as the current one is full. After exactly 7
                // bits, Write therefore emits the full byte and then a lone 0x80.
                _data.Add(0);
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Boolean IsBitOnPositionSet(Byte byteToCheck, Int32 bitPosition)
        {
            // Subtraction binds tighter than the shift, so this is byteToCheck >> (6 -
            // bitPosition).
            Int32 current = byteToCheck >> 6 - bitPosition;
            current &= 0x01;
            if (current != 0)
            {
                return true;
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Byte SetBitOnPosition(Byte byteToSet, Int32 bitPosition)
        {
            // For example, setting positions 0 and 2 of a zero byte gives 0x40 | 0x10 = 0x50,
            // which Write turns into 0xD0.
            Int32 bitToOr = 1 << (6 - bitPosition);
            return (Byte)(bitToOr | byteToSet);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Byte ResetBitOnPosition(Byte byteToReset, Int32 bitPosition)
        {
            Int32 bitToReset = 1 << (6 - bitPosition);
            bitToReset = ~bitToReset;
            return (Byte)(bitToReset & byteToReset);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Byte[] Parse(Stream ist)
        {
            List<byte> buffer = new List<byte>();
            var result = true;
            Byte currentbyte = 0x00;
            while (result)
            {
                // The stop byte is kept in the result. An empty stream gives an empty array, and a
                // stream ending before any stop byte gives the bytes read so far.
                Int32 cur = ist.ReadByte();
                if (cur < 0)
                {
                    result = false;
                    continue;
                }
                currentbyte = (Byte)cur;
                buffer.Add(currentbyte);
                // Only a byte with the stop bit set ends the map.
                if ((currentbyte & 0x80) != 0x00)
                {
                    result = false;
                }
            }

            return buffer.ToArray();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Init(Byte[] encoded, int offset)
        {
            _data = new List<Byte>();
            var localOffset = 0;

            // Scans forward from offset to the first byte with the stop bit; there must be one
            // before the array ends.
            while ((encoded[localOffset + offset] & 0x80) == 0x00)
            {
                _data.Add(encoded[localOffset + offset]);
                localOffset++;
            }
            _data.Add(encoded[localOffset + offset]);
            InitiateReading((_data).ToArray());
            // Returns the offset just past the stop byte; for example, map bytes 0x10 0xC0 at
            // offset 3 give 5.
            return offset + localOffset + 1;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Write(Stream ost)
        {
            var bytesArray = (_data).ToArray();
            // The stop bit is set on a copy, so _data stays without it and Write can be called
            // again.
            bytesArray[bytesArray.Length - 1] |= 0x80;
            ost.Write(bytesArray, 0, bytesArray.Length);
        }
    }
}
