using System;
using System.IO;

namespace HistoryStorage.Qsh.Reader.V4
{
	internal sealed class DataReader : BinaryReader
	{
		public DataReader(Stream input)
			: base(input)
		{
		}

		public Int64 ReadGrowing(Int64 lastValue)
		{
			return 0L;
		}

		public Int64 ReadLeb128()
		{
			int num = 0;
			Int64 num2 = 0L;
			byte b;
			do
			{
				b = base.ReadByte();
				num2 |= (Int64)((Int64)((UInt64)((Byte)(b & 127))) << num);
				num += 7;
			}
			while ((b & 128) != 0);
			// Bit 6 of the last byte is the sign, so fill the upper bits with ones; 0x7F alone
			// gives -1. The num < 64 guard avoids a shift of 64, which C# reduces to 0.
			if ((b & 64) != 0 && num < 64)
			{
				num2 |= -1L << num;
			}
			return num2;
		}
	}
}
