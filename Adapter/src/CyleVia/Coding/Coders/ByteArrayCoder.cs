/*
 * Byte vectors are written as an unsigned length prefix followed by the raw bytes. They are read
 * back by decoding that prefix with the shared UInt64Coder and copying that many bytes out of the
 * buffer.
 */
using System.IO;
using CyleVia.Model;

namespace CyleVia.Coding.Coders
{
    public class ByteArrayCoder : ICoder
    {
        private UInt64Coder _ui64coder = new UInt64Coder();

        public int Encode(FastTemplateItem item, Stream ost)
        {
            var binary = (byte[])item.Current;
            int length = binary.Length;

            // lenght is prepended
            _ui64coder.Encode(new FastTemplateItem { Current = (ulong)length }, ost);
            ost.Write(binary, 0, length);
            return 0;
        }

        public int Decode(byte[] encoded, int offset, FastTemplateItem item)
        {
            int length = 0;
            var lengthItem = new FastTemplateItem();

            // lenght is prepended
            offset = _ui64coder.Decode(encoded, offset, lengthItem);
            // The check below rejects a length that would run past the end of the buffer, for
            // example a prefix of 10 with only 4 bytes left after it.
            length = (int)(ulong)lengthItem.Current;

            if (length < 0 || offset < 0 || offset > encoded.Length ||
                length > encoded.Length - offset)
                throw new InvalidDataException("Byte vector length exceeds the encoded message.");

            var binary = new byte[length];
            System.Buffer.BlockCopy(encoded, offset, binary, 0, length);
            item.Current = binary;
            return offset + length;
        }
    }
}
