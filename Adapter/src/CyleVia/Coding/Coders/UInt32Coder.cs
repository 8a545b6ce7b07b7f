/*
 * Unsigned integers go through IntCoder.Encode and IntCoder.Decode. Encode casts the stream to
 * MemoryStream, so any other stream type throws, and Decode casts the value it reads to uint.
 */
using System.IO;

namespace CyleVia.Coding.Coders
{
    public class UInt32Coder : ICoder
    {
        public int Encode(FastTemplateItem item, Stream ost)
        {
            IntCoder.Encode((MemoryStream)ost, System.Convert.ToUInt64(item.Current));
            return 0;
        }

        public int Decode(byte[] encoded, int offset, FastTemplateItem item)
        {
            var ms = new MemoryStream(encoded, offset, encoded.Length - offset);
            item.Current = (uint)IntCoder.Decode(ms);
            return offset + (int)ms.Position;
        }
    }
}
