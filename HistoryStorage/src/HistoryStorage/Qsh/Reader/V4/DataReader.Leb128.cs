using System;
using System.IO;

namespace HistoryStorage.Qsh.Reader.V4
{
	internal sealed partial class DataReader
	{
		/// <summary>
		/// An unsigned offset equal to this value is followed by the full offset as signed LEB128.
		/// </summary>
		private const uint MaxGrowingOffset = 268435455;

		/// <summary>
		/// A growing value is stored as its unsigned LEB128 offset from lastValue; a negative or
		/// large offset is stored as MaxGrowingOffset and then as signed LEB128.
		/// </summary>
		public Int64 ReadGrowing(Int64 lastValue)
		{
			int shift = 0;
			UInt64 offset = 0;
			byte b;
			do
			{
				b = base.ReadByte();
				offset |= (UInt64)(b & 127) << shift;
				shift += 7;
			}
			while ((b & 128) != 0);
			if (offset == MaxGrowingOffset)
			{
				return lastValue + ReadLeb128();
			}
			return lastValue + (Int64)offset;
		}

		public Int64 ReadLeb128()
		{
			int shift = 0;
			Int64 value = 0L;
			byte b;
			do
			{
				b = base.ReadByte();
				value |= (Int64)((UInt64)((Byte)(b & 127))) << shift;
				shift += 7;
			}
			while ((b & 128) != 0);
			// Bit 6 of the last byte is the sign, so fill the upper bits with ones; 0x7F alone
			// gives -1. The shift < 64 guard avoids a shift of 64, which C# reduces to 0.
			if ((b & 64) != 0 && shift < 64)
			{
				value |= -1L << shift;
			}
			return value;
		}
	}
}
